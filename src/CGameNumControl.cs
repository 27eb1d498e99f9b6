/*
 * Shows a game value as sprites picked from a sheet loaded from Resources, chosen by NumProperty.
 * Start reads the matching CGameMain field once; later changes come from CGameMain's SetGuiText
 * and SetProgessText.
 */
using UnityEngine;

public class CGameNumControl : MonoBehaviour
{
	public bool FirstNum=false;
	public string resourceName;
	public int NumProperty=0;
	private Sprite[] numImage;

	
	// Use this for initialization
	void Start () {
		switch (NumProperty)
		{
		case 0:
			UpdateNum(CGameMain.Instance.PlayerNum);
			break;
		case 1:
			break;
		case 2:
			UpdateNum(CGameMain.Instance.LevelNum);
			break;
		case 3:
			UpdateNum(CGameMain.Instance.MineNum);
			break;
		case 4:
			UpdateNum(CGameMain.Instance.SplashNum);
			break;
		case 5:
			UpdateNum(CGameMain.Instance.FlyNum);
			break;
		case 6:
			UpdateNum(CGameMain.Instance.TurnNum);
			break;
		case 7:
			UpdateNum(CGameMain.Instance.LaseNum);
			break;	
		case 8:
			UpdateNum(CGameMain.Instance.FriendNum);
			break;	
		case 9:
			UpdateNum(CGameMain.Instance.AirBoomNum);
			break;	
		case 10: //炮管
			UpdateNum(CGameMain.Instance.PlayerAp-1,NumProperty);
			break;	
		case 11://血药
			UpdateNum(CGameMain.Instance.HpLife,NumProperty);
			break;	
		case 12://移动速度
			UpdateNum((int)(CGameMain.Instance.MoveSpeed*5.0f-5.0f),NumProperty);
			break;	
		case 13://打击范围
			UpdateNum((int)(CGameMain.Instance.ShootDist*2.5f-2.0f),NumProperty);
			break;		
		default:
			break;
		}
	}
	/// <summary>
	/// Only the last two digits are kept: 147 becomes 47, so the ones digit is 7 and the tens digit
	/// is 4. FirstNum picks the ones digit; otherwise the tens digit is shown, clamped to the last
	/// sprite.
	/// </summary>
	public  void UpdateNum(int num)
	{	
		num%=100;
		int i=num%10;
		int n=num/10;
		if (i<0)
			return;
		
		if (resourceName!=string.Empty)
		{		
			numImage = Resources.LoadAll<Sprite>(resourceName);  
			if (n>=numImage.Length)
				n=numImage.Length-1;
			if (FirstNum==true)
				GetComponent<SpriteRenderer>().sprite=numImage[i];
			else
				GetComponent<SpriteRenderer>().sprite=numImage[n];
		} 
		
	}
	/// <summary>
	/// The value is used directly as a sprite index and clamped, so 5 with four sprites shows index
	/// 3.
	/// </summary>
	public void UpdateNum(int num, int proporty)
	{		
		if  (num<0)
			return;
		
		if (proporty==NumProperty)
		{
			numImage = Resources.LoadAll<Sprite>(resourceName);  
			if (num>=numImage.Length)
				num=numImage.Length-1;
			GetComponent<SpriteRenderer>().sprite=numImage[num]; 
		}
	}
}
