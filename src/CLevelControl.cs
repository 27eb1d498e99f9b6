/*
 * Runs one level's enemy spawning and its end-of-level flow. Start picks three values from the
 * level number: the enemy total (mNum), the cap on enemies alive at once (mMaxNum) and the spawn
 * interval. Update then walks a state machine. State 0 waits 4 s. State 1 spawns tanks at random
 * child spawn points whenever the shared alive count CGameMain.Instance.CurrentNum is under the
 * cap. State 2 checks for a win every 3 s. State 3 waits 3 s and loads the over scene, and state 4
 * idles. All states share the one timer mTimeLimitTmp.
 */
using UnityEngine;

public class CLevelControl : MonoBehaviour
{
	private int mState;//本关状态
	private int mNum;//敌人总数量
	private int mMaxNum;//当前屏幕出现坦克数量
	private int mLevle;//用于显示关卡数
	private int mCdtime;//生成等待时间
	private float mTimeLimitTmp;//时间倒数
	private float mMusicStart = 4.76f;
	
	private void Start()
	{
		CGameMain.Instance.FindNumObj();
		mLevle = CGameMain.Instance.LevelNum;
		// Random.Range with ints excludes its upper bound, so the cap is 8–12 for levels 8–29,
		// 12–15 for levels 30–35 and 12–20 from level 36 on.
		if(mLevle < 8){
			mNum = 10;
			mMaxNum = 6;
			mCdtime = 8;
		}else if(mLevle >=8 && mLevle < 30){
			mNum = 20;
			mMaxNum = Random.Range(8,13);
			mCdtime = 6;
		}else if(mLevle >=30 && mLevle < 36){
			mNum = 30;
			mMaxNum = Random.Range (12,16);
			mCdtime = 5;
		}else{
			mMaxNum = Random.Range (12,21);
			mNum = 50;
			mCdtime = 3;
		}
		CGameMain.Instance.SetGuiText (1, mNum);
		if(mLevle <= 36){
			// Level numbers start at 1, while openLev and the PlayerPrefs key suffix start at 0,
			// so level 5 marks index 4.
			CGameMain.Instance.openLev[mLevle-1] =1;
			PlayerPrefs.SetInt("UGIfs001"+(mLevle-1),CGameMain.Instance.openLev[mLevle-1]);
		}
	}
	private void Update()
	{
		switch(mState){
		case 0:
				// With no child spawn points nothing can be spawned, so the remaining count is
				// zeroed and the level goes straight to the win check.
				if((mTimeLimitTmp += Time.deltaTime) > 4.0f){
					mTimeLimitTmp = 0;
					if(transform.childCount==0){
						mNum = 0;
						CGameMain.Instance.SetGuiText (1, mNum);
						mState =2;
					}else{
						InitEnemy ();
						mState = 1;
					}
				}
			break;
		case 1:
				// Time.timeScale is 0 while the pause menu is open, so the music is not restarted
				// during a pause.
				if(Time.timeScale >0.0f){
					soundBgLoop();
				}
				if(mNum >0){
					if(CGameMain.Instance.CurrentNum<mMaxNum){
						// The timer only advances while the alive count is below the cap. For
						// example, on level 3 (cap 6, interval 8) a new tank comes 8 s after the
						// alive count drops to 5.
						if((mTimeLimitTmp += Time.deltaTime) >mCdtime){
							InitEnemy ();
							mTimeLimitTmp = 0;
						}
					}
				}else{
					mState = 2;
				}
			break;
		case 2:
				if(Time.timeScale >0.0f){
					soundBgLoop();
				}
				if((mTimeLimitTmp += Time.deltaTime) >3.0f){
					CheckWin();
					mTimeLimitTmp =0;
				}
			break;
		case 3:
				if((mTimeLimitTmp += Time.deltaTime) >3.0f){
					// Moving to state 4 right after this call makes the scene load start only
					// once.
					Application.LoadLevelAsync ("OverScene");
					mTimeLimitTmp =0;
					mState = 4;
				}
			break;
		case 4:
			break;
		}
	}
	/// <summary>
	/// Restarts the clip from 4.76 s whenever it has stopped, so each repeat skips the clip's
	/// opening.
	/// </summary>
	private void soundBgLoop(){
		if(!audio.isPlaying){
			audio.time = mMusicStart;
			audio.Play ();
		}
	}
	/// <summary>
	/// A level counts as won only when the game is not over, the shared alive counter is at or
	/// below zero and no object tagged EnemyTag remains. LevelNum is then raised before state 3
	/// loads the over scene.
	/// </summary>
	private void CheckWin(){
		if(CGameMain.Instance.Isover == false){
			if(CGameMain.Instance.CurrentNum<=0){
				if(GameObject.FindGameObjectWithTag("EnemyTag")==null){
					audio.Stop ();
					CGameMain.Instance.LevelNum += 1;
					mState = 3;
				}
			}
		}
	}
	private void InitEnemy()
	{
		int index = Random.Range (0,transform.childCount);
		int dir = 0;
		// The spawn direction comes from the chosen point's name; any other name keeps direction
		// 0.
		Transform tmpChild = transform.GetChild (index);
		switch(tmpChild.name){
		case "StartPtDown":
				dir = 1;
			break;
		case "StartPtLeft":
				dir = 2;
			break;
		case "StartPtRight":
				dir = 3;
			break;
		}
		CreateTank (dir, tmpChild.position);
		// CreateTank reads mNum before the decrement below.
		CGameMain.Instance.CurrentNum++;
		mNum -= 1;
		CGameMain.Instance.SetGuiText (1, mNum);
	}
	private void CreateTank(int dir,Vector3 tmppos )
	{
		// Each level band draws from a wider id pool, and once few enemies remain the range moves
		// to the higher ids. For example, below level 5 tanks are ids 0–2 until mNum drops under
		// 3, after which every tank is id 2.
		int tankid = 0;
		if(mLevle < 5){
			if(mNum < 3){
				tankid = 2;
			}else{
				tankid = Random.Range (0,3);
			}
		}else if(mLevle >=5 && mLevle < 10){
			if(mNum < 5){
				tankid = Random.Range (4,7);
			}else{
				tankid = Random.Range (0,7);
			}
		}else if(mLevle >=10 && mLevle < 15){
			if(mNum < 8){
				tankid = Random.Range (3,10);
			}else{
				tankid = Random.Range (0,10);
			}
		}else if(mLevle >=15 && mLevle < 20){
			if(mNum < 12){
				tankid = Random.Range (4,12);
			}else{
				tankid = Random.Range (0,12);
			}
		}else if(mLevle >=20 && mLevle < 30){
			if(mNum < 12){
				tankid = Random.Range (5,15);
			}else{
				tankid = Random.Range (0,15);
			}
		}else{
			if(mNum < 20){
				tankid = Random.Range (12,19);
			}else{
				tankid = Random.Range (0,19);
			}
		}
		// While option 8 or option 11 is 0, some ids are swapped for others; for example, id 12
		// becomes 9 and is then steered by CTank0.
		if(CGameMain.Instance.Option[8]==0){
			if(tankid==5 || tankid ==15){
				tankid = 4;
			}else if(tankid >=11 && tankid <=13){
				tankid = 9;
			}
		}
		if(CGameMain.Instance.Option[11]==0){
			if(tankid == 17 || tankid ==18){
				tankid = 16;
			}
		}
		GameObject objtank = Instantiate(Resources.Load("Tank"+tankid, typeof(GameObject))) as GameObject;
		objtank.transform.position = tmppos;
		objtank.GetComponent<CEnemyLife> ().Imageid = tankid;
		// Marks this tank id as met in the shared faceLevId and showId tables.
		CGameMain.Instance.faceLevId[tankid] = 1;
		if(CGameMain.Instance.showId[tankid]==0){
			CGameMain.Instance.showId[tankid]=1;
		} 
		// Only ids 5, 6, 12, 17 and 18 have their own movement component; every other id uses
		// CTank0.
		switch(tankid){
		case 5:
			objtank.GetComponent<CTank1> ().SetthisDir(dir);
			break;
		case 6:
			objtank.GetComponent<CTank2> ().SetthisDir(dir);
			break;
		case 12:
			objtank.GetComponent<CTank3> ().SetthisDir (dir);
			break;
		case 17: case 18:
				objtank.GetComponent<CEnemyPlane> ().SetthisDir (dir);
			break;
		default:
			objtank.GetComponent<CTank0> ().SetthisDir(dir);
			break;
		}
	}
	/// <summary>
	/// Puts one enemy back into the remaining count and refreshes the on-screen number.
	/// </summary>
	public void SetPlusNum()
	{
		mNum += 1;
		CGameMain.Instance.SetGuiText (1, mNum);
	}
	public int GetEnemyTotalNum()
	{
		return mNum;
	}
	/// <summary>
	/// Stops the music and parks the state machine in state 4, where no timer runs and nothing
	/// spawns.
	/// </summary>
	public void BsStop()
	{
		audio.Stop ();
		mState = 4;
	}
	/// <summary>
	/// The button handler is subscribed while this object is enabled and removed on disable and on
	/// destroy.
	/// </summary>
	private void OnEnable() {
		EasyButton.On_ButtonDown += On_ButtonDown;
	}
	
	private void OnDisable() {
		EasyButton.On_ButtonDown -= On_ButtonDown;
	}
	private void OnDestroy() {
		EasyButton.On_ButtonDown -= On_ButtonDown;
	}
	private void On_ButtonDown(string buttonName) {
		// The stop button only works while the game is unpaused and after the opening wait. It
		// freezes time, pauses the music and opens the MainMenu prefab.
		if(Time.timeScale >0.0f && mState >0){
			if(buttonName =="BtnStop"){
				Time.timeScale =0.0f;
				audio.Pause ();
				Instantiate(Resources.Load ("MainMenu", typeof(GameObject)));
			}
		}
	}
}
