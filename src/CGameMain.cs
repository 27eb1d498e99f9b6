/*
 * Keeps one persistent game state object for the player's stats, ammo counts, options and level
 * unlocks, and drives respawn and game over for the normal, endless and network modes. Awake
 * publishes it as Instance and keeps it across scene loads, so other scripts read and write these
 * fields directly. Start loads the unlock flags from PlayerPrefs and, if a web request succeeds,
 * fetches shared data with Bmob. ReDate, ReEndData and NetReDate each spend a life and start a
 * delayed coroutine that either respawns the player or ends the game once. FindNumObj must run
 * before SetGuiText or SetProgessText, which push values to the tagged number displays.
 */
using UnityEngine;
using cn.bmob.api;
using System.Collections;

public class CGameMain : MonoBehaviour
{
	public int HpLife = 0;
	public static CGameMain Instance;
	public BmobUnity bmt;
	public CShareddate tdate;
	public string bmbobjid="";
	public float MoveSpeed = 1.0f;
	public float ShootDist = 0.8f;
	public int PlayerAp = 1;
	public int PlayerNum = 9;
	public int LevelNum = 1;
	public int Scroe = 0;
	public int oldScroe = 0;
	public int MineNum = 0;
	public int SplashNum = 0;
	public int FlyNum = 0;
	public int TurnNum = 0;
	public int LaseNum = 0;
	public int FriendNum = 6;
	public int AirBoomNum = 2;
	public int CurrentNum = 0;
	public int Icons = 0;
	public int modevelu = 0;
	public string PlayerName = "";
	public  bool Isover = false;
	public int[] Option;
	public int[] enemyId;
	public int[] showId;
	public int[] openLev;
	public int[] faceLevId;

	private GameObject[] NumTxt;
	private float scale;
	private float designWidth = 800f;
	
	void Awake()
	{
		Instance =this;
		DontDestroyOnLoad(this);
	}
	// Use this for initialization
	void Start () 
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		Screen.orientation=ScreenOrientation.LandscapeLeft;
		// The ratio of the real screen width to an 800-pixel design width; a 1600-pixel-wide
		// screen gives 2.0, which InitGUI returns.
		scale = Screen.width/designWidth;
		
		// openLev must hold at least 36 entries; PlayerPrefs.GetInt returns 0 for a key that was
		// never saved, so a missing level reads as 0.
		for (int i=0;i<36;i++)
		{
			Instance.openLev[i]=PlayerPrefs.GetInt("UGIfs001"+i);
		}
		Icons=PlayerPrefs.GetInt("Icons001");
		bmt = GetComponent<BmobUnity>();
		StartCoroutine (Loaded());
	}
	/// <summary>
	/// The shared data is fetched only when the request to a fixed address finishes with no error.
	/// On a Bmob error the callback returns and tdate keeps its current value.
	/// </summary>
	IEnumerator Loaded(){
		WWW check =new WWW("https://www.baidu.com");
		yield return check;
		yield return new  WaitForSeconds(0.3f);
		if (string.IsNullOrEmpty (check.error)) {
			bmt.Get<CShareddate>("shardApp",bmbobjid,(CShareddate shared, cn.bmob.exception.BmobException e)=>{
				if(e != null){
					return;
				}
				tdate=shared;
			
			});
		}
	}
	
	public float InitGUI()
	{
		return scale;
	}
	
	public void FindNumObj()
	{
		NumTxt = GameObject.FindGameObjectsWithTag("NumTxtTag");
	}
	
	/// <summary>
	/// Sets every display whose NumProperty matches to the value, drawn as digit sprites by
	/// CGameNumControl.
	/// </summary>
	public void SetGuiText(int numproperty,int setNum)
	{
		foreach (GameObject obj in NumTxt)
		{
			if (obj.GetComponent<CGameNumControl>().NumProperty==numproperty)
			{
				obj.GetComponent<CGameNumControl>().UpdateNum(setNum);
			}
		}
	}
	
	/// <summary>
	/// Like SetGuiText, but uses the overload that shows the value directly as a sprite index, as
	/// the upgrade bars do.
	/// </summary>
	public void SetProgessText(int numproperty,int setNum)
	{
		foreach (GameObject obj in NumTxt)
		{
			if (obj.GetComponent<CGameNumControl>().NumProperty==numproperty)
			{
				obj.GetComponent<CGameNumControl>().UpdateNum(setNum,numproperty);
			}
		}
	}
	
	public Vector3 GetScreenLpt()
	{
		// The camera's local y is passed as the depth, so this gives the world point at the
		// bottom-left screen corner; GetScreenRpt gives the top-right one.
		return  Camera.main.ScreenToWorldPoint(new Vector3(0,0,Camera.main.transform.localPosition.y));
	}
	
	public Vector3 GetScreenRpt()
	{
		return  Camera.main.ScreenToWorldPoint(new Vector3(Screen.width,Screen.height,Camera.main.transform.localPosition.y));
	}
	
	//关卡数据
	public  void ReDate()
	{
		// A death spends a life here; the spawn coroutine treats PlayerNum below zero as game
		// over.
		PlayerNum-=1;
		// Option entries set to 1 give the base values; any other value gives the upgraded ones.
		if (Option[0]==1)
			PlayerAp=1;
		else
			PlayerAp=2;
		
		if (Option[1]==1)
			MoveSpeed=1.0f;
		else
			MoveSpeed=1.2f;
		
		if (Option[2]==1)
			HpLife=0;
		else
			HpLife=1;
		
		
		if (Option[3]==1)
			ShootDist=0.8f;
		else
			ShootDist=1.2f;

		// These convert each stat into a bar index, so the base MoveSpeed of 1.0 becomes 1.0*5-5 =
		// 0.
		SetProgessText(12,(int)(MoveSpeed*5.0f-5.0f));
		SetProgessText(13,(int)(ShootDist*2.5f-2.0f));
		SetProgessText(11,HpLife);
		SetProgessText(10,PlayerAp-1);	
		
		StartCoroutine ( DoInitPlayer());
		
		
		
	}
	
	IEnumerator DoInitPlayer()
	{
		yield return new WaitForSeconds (1.5f);
		// PlayerNum starts at 9 after ReSetData, so the tenth ReDate call takes it to -1 and ends
		// the game. Isover makes sure the game-over text is created only once.
		if (PlayerNum>=0&&Isover==false)
		{		
			GameObject aTm = GameObject.FindGameObjectWithTag("CreatePtTag") ;
			if (aTm!=null)
			{
				GameObject atank = Instantiate(Resources.Load("Player", typeof(GameObject))) as GameObject;
				// The spawn point's x and y are used with z forced to 0.
				atank.transform.position= new Vector3(aTm.transform.position.x, aTm.transform.position.y, 0) ;
				atank.GetComponent<CPlayerLife>().SetShield(2.7f);
				SetGuiText(0,PlayerNum);
			}
		}
		else if (Isover==false)
		{
			Isover=true;
			GameObject outtxt=Instantiate(Resources.Load("GameOvertxt", typeof(GameObject))) as GameObject;
			outtxt.transform.position=new Vector3(0, GetScreenLpt().y, 0);  
		}
	}  
	
	
	// BulletNum
	public void BulletNum(int numSet=8)
	{
		MineNum = numSet; 
		SplashNum = numSet; 
		FlyNum = numSet; 
		TurnNum  = numSet;
		LaseNum = numSet;
	}
	
	public void ReSetData()
	{		
		MoveSpeed=1.0f;
		ShootDist=0.8f;
		HpLife=0;
		PlayerAp=1;
		PlayerNum=9;
		LevelNum=1;
		Scroe=0;
		oldScroe=0;
		FriendNum=12;
		AirBoomNum=8;
		Isover=false;
		// Option needs at least 15 entries: 0 to 12 are set to 1, then 9 and 13 are turned off and
		// 14 on. Mode 2 starts with 30 of each ammo instead of 8.
		for (int i=0;i<13;i++)
			Option[i]= 1;
		
		Option[9]=0;
		Option[13]=0;
		Option[14]= 1;
		if (modevelu==2)
		{ 
			BulletNum(30);
			Option[5]= 0;
			Option[12]= 0;
			Option[9]= 1;
		}
		else
			BulletNum();
		
		SetenemyId();
	}
	
	//endless关卡数据
	public void ReEndData()
	{		
		PlayerNum-=1;
		PlayerAp=1;
		MoveSpeed=1.0f;
		HpLife=0;
		ShootDist=0.8f;
		
		SetProgessText(12,(int)(MoveSpeed*5.0f-5.0f));
		SetProgessText(13,(int)(ShootDist*2.5f-2.0f));
		SetProgessText(11,HpLife);
		SetProgessText(10,PlayerAp-1);	
		
		StartCoroutine ( EndDoInitPlayer());
	}
	
	IEnumerator EndDoInitPlayer()
	{
		yield return new WaitForSeconds (1.9f);
		if (PlayerNum>=0&&Isover==false)
		{		
			GameObject aTm = GameObject.FindGameObjectWithTag("CreatePtTag") ;
			if (aTm!=null)
			{
				GameObject atank = Instantiate(Resources.Load("EndlessPlayer", typeof(GameObject))) as GameObject;
				atank.transform.position= new Vector3(aTm.transform.position.x, aTm.transform.position.y, 0) ;
				// The endless player is parented to the camera so it moves along with it.
				atank.transform.parent=Camera.main.transform;
				atank.GetComponent<CEndlessLife>().SetShield(2.7f);
				SetGuiText(0,PlayerNum);
			}
		}
		else if (Isover==false)
		{
			Camera.main.GetComponent<CEndCameraEvt>().setSp();
			Isover=true;
			GameObject outtxt=Instantiate(Resources.Load("EndlessOvertxt", typeof(GameObject))) as GameObject;
			outtxt.transform.position=new Vector3(0, GetScreenLpt().y, 0);  
		}	
	}  
	
	public void NetSetData()
	{		
		BulletNum(8 );
		// BulletNum sets every ammo type to 8 first; only MineNum is then set back to 0.
		MineNum = 0; 
		MoveSpeed=1.2f;
		ShootDist=1.6f;
		HpLife=0;
		PlayerAp=1;
		PlayerNum=4;
		Isover=false;
		modevelu=0;
		for (int i=0;i<13;i++)
			Option[i]= 1;
		
		Option[9]=0;
		Option[13]=0;
		Option[14]= 1;
	}
	
	public void NetReDate()
	{
		PlayerNum--;
		StartCoroutine ( NetDoInitPlayer());
	}
	
	IEnumerator NetDoInitPlayer()
	{
		yield return new WaitForSeconds (1.9f);
		// Both branches use the spawn point's CNetGameManage, which handles the respawn or decides
		// the result.
		GameObject spawnPt = GameObject.FindGameObjectWithTag("CreatePtTag") ;
		if (PlayerNum>=0&&Isover==false)
		{		
			spawnPt.GetComponent<CNetGameManage>().InitData();
			
			SetGuiText(0,PlayerNum);
		}
		else if (Isover==false)
		{
			Isover=true;
			
			spawnPt.GetComponent<CNetGameManage>().Checkwin();
		}	
	} 
	
	public void SetenemyId()
	{
		// faceLevId is written with the same indexes, so it must be at least as long as enemyId.
		for ( int i=enemyId.Length-1;i>=0;i--)
		{	
			enemyId[i]=0;
			faceLevId[i]=0;
		}
		CurrentNum=0;
		Scroe=0;
	}
	/// <summary>
	/// Starts the attached audio source and sets it to loop.
	/// </summary>
	public void playsound()
	{
		audio.Play ();
		audio.loop=true;
	}
	
	public void soundstop()
	{
		audio.Stop ();
	}
}
