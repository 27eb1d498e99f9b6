using UnityEngine;

public class CPlayerTowerCtrl : MonoBehaviour {


	public Sprite[] sprites;
	SpriteRenderer mySprite;
	// Use this for initialization
	void Awake () {
	
		mySprite=GetComponent<SpriteRenderer>();
	
	}
	
	/// <summary>
	/// buff indexes sprites directly and must be within its length.
	/// </summary>
	public void SetImage(int buff)
	{
		mySprite.sprite=sprites[buff];
		
	}
	
	
}
