/*
 * Drives the player tank: it first slides up into the playfield, then each frame moves it in one
 * of four directions within the screen bounds and fires the selected weapon. Input arrives through
 * EasyJoystick and EasyButton events, which write move_h, move_v and m_bFire for Update to
 * consume. Ammo counts, move speed, burst size (PlayerAp) and range (ShootDist) live on the
 * CGameMain singleton; this class decrements them and reports them through SetGuiText. The fields
 * m_SuperTimer, m_shoot_space, m_HelpTimer and m_fBulletTimer gate bursts, item use and weapon
 * switching, and m_SuperTimer also paces the blinking while the tank is stopped.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class CPlayer : MonoBehaviour {
	/// <summary>
	/// Indexed by m_BulletId (0 to 5), so it needs six prefabs.
	/// </summary>
	public Rigidbody2D[] m_Bullet;
	/// <summary>
	/// Effect prefabs by index: 0 to 2 are muzzle flashes (DoFire's type; the fly and laser shots
	/// use 2 and 1), 3 plays on a weapon switch, 4 at spawn, and 5 for each air-strike blast.
	/// </summary>
	public Transform[] Eff;
	public Transform objFriend;
	/// <summary>
	/// Clips 0 to 10 are all used, so at least eleven are required.
	/// </summary>
	public AudioClip[] m_audio;
	Transform m_player;
	/// <summary>
	/// The "Tower" child: its CPlayerTowerCtrl shows the weapon image, and its renderer blinks
	/// along with the body in state 2.
	/// </summary>
	Transform Ctrl;
	Transform m_arrow;
	
	/// <summary>
	/// Screen corners from CGameMain: CheckFrameBound uses LP for the left and bottom edges and RP
	/// for the right and top edges.
	/// </summary>
	Vector3 v3_LP;
	Vector3 v3_RP;
	Animator anim;
	bool m_bFire=false;
	/// <summary>
	/// 0 = entering, 1 = playing, 2 = stopped and blinking, 3 = set by SetThisstate; Update has no
	/// branch for 3, so nothing moves or fires there.
	/// </summary>
	int playerstate=0;
	/// <summary>
	/// Facing direction: 0 up, 1 down, 2 left, 3 right. m_dirtmp holds the last value so the tower
	/// image is refreshed only when the direction changes.
	/// </summary>
	int pDir=0;
	int m_dirtmp=0;
	/// <summary>
	/// m_BulletId selects the weapon (0 to 5); m_BulletNum counts shots in the current burst.
	/// </summary>
	int m_BulletId=0;
	int m_BulletNum=0;
	
	float spd;
	float move_h;
	float move_v;
	/// <summary>
	/// Cooldown after a full burst or a mine drop; in state 2 it is reused as the blink
	/// accumulator.
	/// </summary>
	float m_SuperTimer=0;
	float m_shoot_space=0;
	/// <summary>
	/// Counts time without firing; after 1.4 s the burst count resets to zero.
	/// </summary>
	float m_fBulletTimer=0;
	float m_HelpTimer=0;
	float bulletSpeed = 4f;
	/// <summary>
	/// Arrow height, kept in step with m_BulletId: -0.5 for weapon 0, then 0, 0.5, 1, 1.5 and 2 for
	/// weapons 1 to 5, then back to -0.5.
	/// </summary>
	float y_arrow = -0.5f;
	
	// Use this for initialization
	void Start () 
	{
		anim = GetComponent<Animator>();
		m_player = transform;
		// Speed is read once here; SetSpeed re-reads it when MoveSpeed changes.
		spd = CGameMain.Instance.MoveSpeed;
		v3_LP = CGameMain.Instance.GetScreenLpt();
		v3_RP = CGameMain.Instance.GetScreenRpt();
		Ctrl = m_player.FindChild("Tower");
		// Requires a scene object named SelectObj; if it is missing, Find returns null and this
		// line throws.
		m_arrow = GameObject.Find("SelectObj").transform;
		ShowArrow();
	}
	
	void ShowArrow()
	{
		Transform eff = Instantiate(Eff[4],m_player.position,Quaternion.identity) as Transform;
		eff.parent = m_player;
	}
	
	// Update is called once per frame
	void Update () 
	{
		switch(playerstate)
		{
		case 0:
			// Rises at 2 units/s; the collider switches on only past LP.y + 0.9, so the tank
			// cannot be hit while entering.
			m_player.Translate(Vector3.up * 2 * Time.deltaTime,Space.World);
			if(m_player.localPosition.y>v3_LP.y+0.9f)
			{
				gameObject.collider2D.enabled = true;
				playerstate = 1;
			}
			break;
			
		case 1:
			//超级子弹计时器
			m_SuperTimer-=Time.deltaTime; 	
			// The timers below count down and clamp at zero, so the "<= 0" checks elsewhere mean
			// the action is ready.
			if(m_SuperTimer <= 0)
			{
				m_SuperTimer = 0;
			}
			
			//切换子弹计时器			
			m_HelpTimer-= Time.deltaTime;
			if(m_HelpTimer<=0)
			{
				m_HelpTimer = 0;	
			}
			
			m_shoot_space-= Time.deltaTime;
			if(m_shoot_space<=0)
			{
				m_shoot_space = 0;	
			}
		
			// m_bFire stays true while BtnFire is held, so firing repeats every frame, limited by
			// the gates in DoShoot and the weapon cases.
			if(m_bFire)
			{
				DoFireEvt();	
			}
			else
			{
				m_fBulletTimer+=Time.deltaTime;
				if(m_fBulletTimer>1.4f)
				{
					m_BulletNum = 0;
					m_fBulletTimer = 0;
				}
			}
			// Movement and clamping run only in state 1.
			DoMove();
			CheckFrameBound();
			break;
			
		case 2:
			m_SuperTimer+=Time.deltaTime;
			// Toggles body and tower visibility every 0.2 s, giving a blink; DoStopping forces
			// both visible again.
			if(m_SuperTimer > 0.2f)
			{
				renderer.enabled = ! renderer.enabled;
				Ctrl.renderer.enabled = ! Ctrl.renderer.enabled;
				m_SuperTimer = 0;
			}
			break;
		}
	}


	void FriendHelp()
	{
		// Keyboard shortcuts: L summons a friend and U calls an air strike.
		if(Input.GetKeyDown(KeyCode.L))
		{ 
			FirendHelp();
		}
		else if(Input.GetKeyDown (KeyCode.U))
		{
			AireHelp();
		}
	}
	
	void FirendHelp()
	{
		if(m_HelpTimer <=0 && CGameMain.Instance.FriendNum >0)
		{
			// The friend spawns 10 units right of the left edge and 1 unit below the bottom edge.
			Vector3 pos = new Vector3(v3_LP.x+10,v3_LP.y-1,0);
			Transform friend = Instantiate(objFriend,pos,Quaternion.identity) as Transform;
			friend.GetComponent<CPlayerFriend>().SetthisDir(0);
			CGameMain.Instance.FriendNum--;
			CGameMain.Instance.SetGuiText(8,CGameMain.Instance.FriendNum);
			AudioSource.PlayClipAtPoint(m_audio[8],Vector3.zero);
			// This 1 s cooldown is shared with the air strike and weapon switching through
			// m_HelpTimer.
			m_HelpTimer = 1;
		}
	}
	
	void AireHelp()
	{
		if(m_HelpTimer <=0 && CGameMain.Instance.AirBoomNum >0)
		{
			Vector3 pos = v3_LP;
			float r = 0;
			float h = 0;
			// Three blasts for j = -1, 0, 1 near x = -3.5, 0 and 3.5, each jittered by ±1.5. pos.y
			// drops cumulatively: with LP.y = 5 and h = 1 each time, the blasts land at y = 4, 3
			// and 2.
			for (int j=-1;j<2;j++)
			{
				r = UnityEngine.Random.Range(-1.5f,1.5f);
				h = UnityEngine.Random.Range(0.9f,1.5f);
				pos = new Vector3(j*3.5f+r,pos.y-h,0);
				Instantiate(Eff[5],pos,Quaternion.identity);
			}
			AudioSource.PlayClipAtPoint(m_audio[9],Vector3.zero);
			AudioSource.PlayClipAtPoint(m_audio[10],Vector3.zero);
			CGameMain.Instance.AirBoomNum--;
			CGameMain.Instance.SetGuiText(9,CGameMain.Instance.AirBoomNum);
			m_HelpTimer = 1;
		}
	}
	
	void RePlace()
	{
		if(Input.GetKeyDown(KeyCode.K))
		{
			ChangeBulletId();
		}
	}
	
	void ChangeBulletId()
	{
		if(m_HelpTimer <= 0)
		{
			y_arrow+=0.5f;
			if(y_arrow > 2)
			{
				y_arrow = -0.5f;	
			}
			// Cycles 0 to 5 and wraps: 5 + 1 = 6, and 6 % 6 = 0.
			m_BulletId = (m_BulletId+1)%6;
			
			CheckTowerImage();
			Transform eff = Instantiate(Eff[3],m_player.position,m_player.rotation) as Transform;
			eff.parent = m_player;
			// The selection arrow is hidden for the default weapon 0.
			if(m_BulletId>0)
			{
				m_arrow.renderer.enabled = true;
				m_arrow.position = new Vector3(m_arrow.position.x,y_arrow,0);	
			}
			else
			{
				m_arrow.renderer.enabled = false;	
			}
		
			AudioSource.PlayClipAtPoint(m_audio[7],Vector3.zero);	
			m_HelpTimer = 0.3f;
		}
	}
	
	void CheckTowerImage()
	{
		// Weapon id maps to an image pair: 2 × id for vertical facing and 2 × id + 1 for
		// horizontal facing.
		switch(m_BulletId)
		{
		case 0:
			CheckDirImage(0,1);				
			break;
		case 1:
			CheckDirImage(2,3);	
			break;
		case 2:
			CheckDirImage(4,5);
			break;
		case 3:
			CheckDirImage(6,7);	
			break;
		case 4:
			CheckDirImage(8,9);	
			break;
		case 5:
			CheckDirImage(10,11);	
			break;
		}
	}
	
	void CheckDirImage(int v0,int v1)
	{
		switch(pDir)
		{
			case 0://上
			case 1://下
				Ctrl.GetComponent<CPlayerTowerCtrl>().SetImage(v0);
				break;
			case 2://左
			case 3://右
				Ctrl.GetComponent<CPlayerTowerCtrl>().SetImage(v1);
				break;
		}
	}
	
	void InputThisEvt()
	{
		move_h = Input.GetAxis("Horizontal");
		move_v = Input.GetAxis("Vertical");

		if(Input.GetKeyDown(KeyCode.J))
		{
			DoFireEvt();
		}
		else
		{
			m_fBulletTimer+=Time.deltaTime;
			if(m_fBulletTimer>1.4f)
			{
				m_BulletNum = 0;
				m_fBulletTimer = 0;
			}
		}
	}

	void DoFireEvt()
	{
		// Ammo is charged only when a shot actually leaves. Weapons 2 and 3 rely on DoSuperShoot
		// returning true, and weapons 4 and 5 inline the same burst gate.
		switch(m_BulletId)
		{
		case 0:
			DoShoot();
			break;
		case 1:
			// Mines skip the burst count and use a flat 0.8 s cooldown through m_SuperTimer.
			if(CGameMain.Instance.MineNum >0 && m_SuperTimer<=0)
			{
				AudioSource.PlayClipAtPoint(m_audio[1],m_player.position);
				float x = UnityEngine.Random.Range(-0.3f,0.3f);
				float y = UnityEngine.Random.Range(-0.2f,-1.1f);
				CGameMain.Instance.MineNum--;
				CGameMain.Instance.SetGuiText(3,CGameMain.Instance.MineNum);
				// Dropped at a random local offset with negative y, behind the tank's facing.
				Rigidbody2D mine = Instantiate(m_Bullet[m_BulletId],m_player.TransformPoint(x,y,0),Quaternion.identity) as Rigidbody2D;
				mine.GetComponent<CPlayerBullet>().SetId(m_BulletId);
				m_SuperTimer = 0.8f;
			}
			break;
		case 2:	
			if(CGameMain.Instance.TurnNum >0 && DoSuperShoot())
			{
				AudioSource.PlayClipAtPoint(m_audio[2],m_player.position);
				CGameMain.Instance.TurnNum--;
				CGameMain.Instance.SetGuiText(6,CGameMain.Instance.TurnNum);
			}
			break;
		case 3:
			if(CGameMain.Instance.SplashNum >0 && DoSuperShoot(2))
			{
				AudioSource.PlayClipAtPoint(m_audio[3],m_player.position);
				CGameMain.Instance.SplashNum--;
				CGameMain.Instance.SetGuiText(4,CGameMain.Instance.SplashNum);
			}
			break;
		case 4:
			if(CGameMain.Instance.FlyNum >0)
			{
				if(m_SuperTimer <= 0 && m_BulletNum < CGameMain.Instance.PlayerAp && m_shoot_space<=0)
				{
					AudioSource.PlayClipAtPoint(m_audio[4],m_player.position);
					CGameMain.Instance.FlyNum--;
					CGameMain.Instance.SetGuiText(5,CGameMain.Instance.FlyNum);
					Rigidbody2D tmp = Instantiate(m_Bullet[m_BulletId],m_player.TransformPoint(0,0.7f,0),m_player.rotation) as Rigidbody2D;
					// The fly shot uses 1.5 × ShootDist and spawns 0.7 ahead, versus 0.5 for the
					// laser.
					tmp.GetComponent<CPlayerBullet>().SetTimeDist(CGameMain.Instance.ShootDist*1.5f,m_BulletId);
					Instantiate(Eff[2],tmp.transform.position,Quaternion.identity);
					m_BulletNum+= 1;
					if(m_BulletNum >= CGameMain.Instance.PlayerAp)
					{
						m_BulletNum = 0;
						m_SuperTimer = 1.4f;
					}
					m_shoot_space = 0.2f;
				}
				// The idle timer resets only when this weapon has ammo.
				m_fBulletTimer = 0;
			}
			break;
		case 5:
			if(CGameMain.Instance.LaseNum >0)
			{
				if(m_SuperTimer <= 0 && m_BulletNum < CGameMain.Instance.PlayerAp && m_shoot_space<=0)
				{
					AudioSource.PlayClipAtPoint(m_audio[5],m_player.position);
					CGameMain.Instance.LaseNum--;
					CGameMain.Instance.SetGuiText(7,CGameMain.Instance.LaseNum);
					Rigidbody2D tmp = Instantiate(m_Bullet[m_BulletId],m_player.TransformPoint(0,0.5f,0),m_player.rotation) as Rigidbody2D;
					tmp.GetComponent<CPlayerBullet>().SetTimeDist(CGameMain.Instance.ShootDist,m_BulletId);
					Instantiate(Eff[1],tmp.transform.position,Quaternion.identity);
					m_BulletNum+= 1;
					if(m_BulletNum >= CGameMain.Instance.PlayerAp)
					{
						m_BulletNum = 0;
						m_SuperTimer = 1.4f;
					}
					m_shoot_space = 0.2f;
				}
				m_fBulletTimer = 0;
			}
			break;
		}
	}
	
	void DoShoot()
	{
		// Burst rule: up to PlayerAp shots 0.2 s apart, then a 1.4 s pause. With PlayerAp = 3,
		// holding fire shoots at 0, 0.2 and 0.4 s; the third shot sets the 1.4 s pause, so the
		// next comes at about 1.8 s.
		if(m_SuperTimer <= 0 && m_BulletNum < CGameMain.Instance.PlayerAp && m_shoot_space<=0)
		{
			//生成子弹
			AudioSource.PlayClipAtPoint(m_audio[0],m_player.position);
			DoFire(CGameMain.Instance.ShootDist);
			m_BulletNum+= 1;
			if(m_BulletNum >= CGameMain.Instance.PlayerAp)
			{
				m_BulletNum = 0;
				m_SuperTimer = 1.4f;
			}
			m_shoot_space = 0.2f;
		}
		m_fBulletTimer = 0;
	}
	
	/// <summary>
	/// Same gate as DoShoot but with 1.5 × range, and it returns whether it fired so DoFireEvt can
	/// charge ammo.
	/// </summary>
	bool DoSuperShoot(int type = 0)
	{
		bool flag =false;
		if(m_SuperTimer <= 0 && m_BulletNum < CGameMain.Instance.PlayerAp && m_shoot_space<=0)
		{
			DoFire(CGameMain.Instance.ShootDist*1.5f,type);
			flag = true;
			m_BulletNum+= 1;
			if(m_BulletNum >= CGameMain.Instance.PlayerAp)
			{
				m_BulletNum = 0;
				m_SuperTimer = 1.4f;
			}
			m_shoot_space = 0.2f;
		}
		m_fBulletTimer = 0;
		return flag;
	}
	
	void DoFire(float dist,int type=0)
	{
		// The bullet gets a velocity of bulletSpeed (4) along pDir.
		Rigidbody2D tmp = Instantiate(m_Bullet[m_BulletId],m_player.position,m_player.rotation) as Rigidbody2D;
		switch(pDir)
		{
		case 0:
			tmp.velocity = new Vector2(0,bulletSpeed);
			break;
		case 1:
			tmp.velocity = new Vector2(0,-bulletSpeed);
			break;
		case 2:
			tmp.velocity = new Vector2(-bulletSpeed,0);
			break;
		case 3:
			tmp.velocity = new Vector2(bulletSpeed,0);
			break;
		}
		// TransformPoint applies the tank's rotation, so local (0, 0.5) lies in front of the
		// barrel in every direction.
		tmp.transform.position = m_player.TransformPoint(0,0.5f,0);//坦克子弹发射位置
		tmp.GetComponent<CPlayerBullet>().SetTimeDist(dist,m_BulletId);
		Instantiate(Eff[type],tmp.transform.position,Quaternion.identity);
	}
	
	//移动
	void DoMove()
	{
        {
			//水平按钮
			if(move_h > 0.5f)
			{
				if(!audio.isPlaying)
				{
					audio.Play();
				}
				SetAnim(3);
				pDir = 3;
				// Facing right uses a 270° rotation plus an x scale of -1 to mirror the sprite;
				// facing left restores the scale to 1.
				m_player.rotation = Quaternion.Euler(0,0,270);
				m_player.localScale = new Vector3(-1,1,1);
				m_player.Translate(Vector3.right * spd * Time.deltaTime ,Space.World);							
				if(m_dirtmp != pDir)
				{
					m_dirtmp = pDir;
					CheckTowerImage();
				}
			}
			else if(move_h < -0.5f)
			{
				if(!audio.isPlaying)
				{
					audio.Play();
				}
				SetAnim(3);
				pDir = 2;
				m_player.rotation = Quaternion.Euler(0,0,90);
				m_player.localScale = new Vector3(1,1,1);
				m_player.Translate(Vector3.left * spd * Time.deltaTime ,Space.World);				
				if(m_dirtmp != pDir)
				{
					m_dirtmp = pDir;
					CheckTowerImage();
				}
			}
			
			//垂直按钮
			else if(move_v > 0.1f)
			{
				if(!audio.isPlaying)
				{
					audio.Play();
				}
				SetAnim(1);
				pDir = 0;
				m_player.rotation = Quaternion.identity;
				m_player.Translate(Vector3.up * spd * Time.deltaTime,Space.World);
				
				if(m_dirtmp != pDir)
				{
					m_dirtmp = pDir;
					CheckTowerImage();
				}
			}
			else if(move_v < -0.1f)
			{
				if(!audio.isPlaying)
				{
					audio.Play();
				}
				SetAnim(1);
				pDir = 1;
				m_player.rotation = Quaternion.Euler(0,0,180);
				m_player.Translate(Vector3.down * spd * Time.deltaTime,Space.World);
				if(m_dirtmp != pDir)
				{
					m_dirtmp = pDir;
					CheckTowerImage();
				}
			}
			else
			{
				// Idle animation follows the last facing: 0 for vertical and 2 for horizontal. The
				// engine sound stops either way.
				if(pDir < 2)
				{
					SetAnim(0);	
					audio.Stop();
				}
				else
				{
					SetAnim(2);	
					audio.Stop();
				}
			}
		}
	}
	
	void SetAnim(int state)
	{
		// animstate: 0 idle vertical, 1 moving vertical, 2 idle horizontal, 3 moving horizontal.
		anim.SetInteger("animstate", state);	
	}
	
	/* 边界检测 */
	void CheckFrameBound()
	{
		// Keeps the tank 2.1 units inside the side edges and 0.7 units inside the top and bottom.
		// Each axis is clamped on its own, so one corner overshoot fixes both.
		Vector3 pos = m_player.localPosition;
		if(pos.x < v3_LP.x+2.1f)
		{
			m_player.localPosition = new Vector3(v3_LP.x+2.1f,m_player.localPosition.y,m_player.localPosition.z);
		}
		else if(pos.x > v3_RP.x-2.1f)
		{	
			m_player.localPosition = new Vector3(v3_RP.x-2.1f,m_player.localPosition.y,m_player.localPosition.z);
		}
		if(pos.y < v3_LP.y+0.7f)
		{
			m_player.localPosition = new Vector3(m_player.localPosition.x,v3_LP.y+0.7f,m_player.localPosition.z);
		}
		else if(pos.y > v3_RP.y-0.7f)
		{	
			m_player.localPosition = new Vector3(m_player.localPosition.x,v3_RP.y-0.7f,m_player.localPosition.z);
		}
	}
	
	public void SetSpeed()
	{
		spd = CGameMain.Instance.MoveSpeed;
	}
	
	public void PlayerStop()
	{
		anim.speed =0;
		playerstate = 2;
		// Resets the blink accumulator for state 2.
		m_SuperTimer = 0;
		
		StartCoroutine(DoStopping());
	}
	
	IEnumerator DoStopping()
	{
		// The freeze lasts 8 s, then play resumes with the cooldown cleared and both renderers
		// visible.
		yield return new WaitForSeconds(8);
		anim.speed =1;
		playerstate =1;
		m_SuperTimer = 0;
		renderer.enabled = true;
		Ctrl.renderer.enabled = true;
	}
	
	public void SetThisstate()
	{
		playerstate = 3;	
	}
	
	public void SetBulletnNum()
	{
		// Returns one shot to the burst count (never below zero), then imposes a 0.7 s cooldown
		// while clearing the 0.2 s spacing.
		m_BulletNum-= 1;
		if(m_BulletNum <=0)
		{
			m_BulletNum = 0;
		}
		m_SuperTimer = 0.7f;
		m_shoot_space = 0;
	}
		
	void OnEnable()
	{
		// Removal in OnDisable works because delegates built from the same instance method compare
		// equal.
		EasyJoystick.On_JoystickMove += new EasyJoystick.JoystickMoveHandler(OnJoystickMove);
		EasyJoystick.On_JoystickMoveEnd += new EasyJoystick.JoystickMoveEndHandler(OnJoystickMoveEnd);
		
		EasyButton.On_ButtonDown += new EasyButton.ButtonDownHandler(On_ButtonDown);
		EasyButton.On_ButtonPress += new EasyButton.ButtonPressHandler(On_ButtonPress);
		EasyButton.On_ButtonUp += new EasyButton.ButtonUpHandler(On_ButtonUp);
	}
	
	void OnJoystickMoveEnd(MovingJoystick move)
	{
		move_h =0;
		move_v = 0;
	}
	
	void OnJoystickMove(MovingJoystick move)
	{
		// Ignored while paused, so a timeScale of 0 leaves the last axis values unchanged.
		if(Time.timeScale > 0)
		{
			move_h = move.joystickAxis.x;
			move_v = move.joystickAxis.y;
		}
	}
	
	void OnDisable()
	{
		EasyJoystick.On_JoystickMove -= new EasyJoystick.JoystickMoveHandler(OnJoystickMove);
		EasyJoystick.On_JoystickMoveEnd -= new EasyJoystick.JoystickMoveEndHandler(OnJoystickMoveEnd);
		EasyButton.On_ButtonDown -= new EasyButton.ButtonDownHandler(On_ButtonDown);
		EasyButton.On_ButtonPress -= new EasyButton.ButtonPressHandler(On_ButtonPress);
		EasyButton.On_ButtonUp -= new EasyButton.ButtonUpHandler(On_ButtonUp);
	}
	
	void OnDestroy()
	{
		EasyButton.On_ButtonDown -= new EasyButton.ButtonDownHandler(On_ButtonDown);
		EasyButton.On_ButtonPress -= new EasyButton.ButtonPressHandler(On_ButtonPress);
		EasyButton.On_ButtonUp -= new EasyButton.ButtonUpHandler(On_ButtonUp);
	}
	
	void On_ButtonDown(string buttonName)
	{
		// Switching and help items act only while playing and unpaused.
		if(Time.timeScale > 0 && playerstate == 1)
		{
			switch(buttonName)
			{
			case "BtnChange":
				ChangeBulletId();
				break;
			case "BtnAirHelp":
				AireHelp();
				break;
			case "BtnFriendHelp":
				FirendHelp();
				break;
			}
		}
	}
	
	void On_ButtonPress(string buttonName)
	{
		if(Time.timeScale > 0 && playerstate == 1 && buttonName == "BtnFire")
		{
			m_bFire = true;
		}
	}
	
	void On_ButtonUp(string buttonName)
	{		
		// Cleared in every state, so fire cannot stay latched after a stop or pause.
		if(buttonName == "BtnFire")
		{
			m_bFire = false;
		}
	}
}
