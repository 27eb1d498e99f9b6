/*
 * Swaps in Image only when the showId entry at numId is 0.
 */
using UnityEngine;

public class CIntroEnemy : MonoBehaviour
{
	public Sprite Image;	
	public int numId = 0;
	
	void Start () 
	{
		if (CGameMain.Instance.showId[numId]==0)
		{
			GetComponent<SpriteRenderer>().sprite = Image;
		}
	}
	
}
