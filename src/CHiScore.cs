/*
 * Shows CGameMain.oldScroe with seven child sprites, named CoinNum0 to CoinNum6, from the lowest
 * digit to the highest. Each digit's value is used as an index into the sprite sheet, so the sheet
 * is read in 0 to 9 order.
 */
using UnityEngine;
using System.Collections;

public class CHiScore : MonoBehaviour {

	public string resourceName;
	private Sprite[] numImage ;
	int num0 = 0;
	int num1 = 0;
	int num2 = 0;
	int num3 = 0;
	int num4 = 0;
	int num5 = 0;
	int num6 = 0;
	SpriteRenderer cent0;
	SpriteRenderer cent1;
	SpriteRenderer cent2;
	SpriteRenderer cent3;
	SpriteRenderer cent4;
	SpriteRenderer cent5;
	SpriteRenderer cent6;
	// Use this for initialization
	void Start () {
		StartCoroutine (ShowScore());
	}
	IEnumerator ShowScore(){
		cent0 = transform.FindChild ("CoinNum0").gameObject.GetComponent<SpriteRenderer>();
		cent1 = transform.FindChild ("CoinNum1").gameObject.GetComponent<SpriteRenderer>();
		cent2 = transform.FindChild ("CoinNum2").gameObject.GetComponent<SpriteRenderer>();
		cent3 = transform.FindChild ("CoinNum3").gameObject.GetComponent<SpriteRenderer>();
		cent4 = transform.FindChild ("CoinNum4").gameObject.GetComponent<SpriteRenderer>();
		cent5 = transform.FindChild ("CoinNum5").gameObject.GetComponent<SpriteRenderer>();
		cent6 = transform.FindChild ("CoinNum6").gameObject.GetComponent<SpriteRenderer>();
		numImage = Resources.LoadAll<Sprite>(resourceName);  
		donum (CGameMain.Instance.oldScroe);
		cent0.sprite = numImage [num0];
		cent1.sprite = numImage[num1];
		cent2.sprite =numImage [num2];
		cent3.sprite =numImage [num3];
		cent4.sprite =numImage [num4];
		cent5.sprite =numImage [num5];
		cent6.sprite =numImage [num6];
		yield return new WaitForSeconds (0.7f);		
	}
	/// <summary>
	/// For 1234567, num0 is 7, num1 is 6 and so on up to num6, which is 1.
	/// </summary>
	private void donum( int num)
	{
		num0 = num % 10;
		num1 = num %100/10;
		num2 = num % 1000 / 100;
		num3 = num %10000/1000;
		num4 = num %100000/10000;
		num5 = num %1000000 /100000;
		num6 = num/1000000;
	}
}
