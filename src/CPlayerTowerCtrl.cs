using UnityEngine;

public class CPlayerTowerCtrl : MonoBehaviour {


	public Sprite[] sprites;
	SpriteRenderer mySprite;
	// Use this for initialization
	void Awake () {
	
		mySprite=GetComponent<SpriteRenderer>();
	
	}
	
	/// <summary>
	/// index picks from sprites directly and must be within its length.
	/// </summary>
	public void SetImage(int index)
	{
		mySprite.sprite=sprites[index];
		
	}
	
	
}
