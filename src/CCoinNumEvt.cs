/*
 * Shows the CGameMain coin count, capped at 9999, as four digit sprites loaded from resourceName.
 */
using UnityEngine;

public class CCoinNumEvt : MonoBehaviour 
{
	public string resourceName;
	
	Sprite[] cs;
	int num = 0;
	int n;
	int nn;
	int nnn;
	int nnnn;
	SpriteRenderer sro;
	SpriteRenderer srt;
	SpriteRenderer srth;
	SpriteRenderer srf;
	
	void Start () 
	{
		num = CGameMain.Instance.Icons;
		if(num >= 9999)
		{
			num = 9999;
		}
		sro = transform.FindChild("CoinNum0").GetComponent<SpriteRenderer>();
		srt = transform.FindChild("CoinNum1").GetComponent<SpriteRenderer>();
		srth = transform.FindChild("CoinNum2").GetComponent<SpriteRenderer>();
		srf = transform.FindChild("CoinNum3").GetComponent<SpriteRenderer>();
		
		cs = Resources.LoadAll<Sprite>(resourceName);
		
		// Splits by place value: 1234 gives 4, 3, 2 and 1 for CoinNum0..3. Digit d shows cs[d], so
		// cs needs at least ten sprites.
		n = num %10;
		nn = num %100 /10;
		nnn = num %1000/100;
		nnnn = num /1000;
		sro.sprite = cs[n];
		srt.sprite = cs[nn];
		srth.sprite = cs[nnn];
		srf.sprite = cs[nnnn];
	}
	
}
