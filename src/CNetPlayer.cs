/*
 * Drives one networked tank: the owning client turns joystick and button events into movement,
 * ammo switching and firing, while other clients ease toward the position and rotation streamed by
 * OnPhotonSerializeView. Each frame, Update runs the state in playerState, with the entry drive in
 * state 0 and owner input handling in state 1. Visible changes such as animation, sprite flip,
 * tower image, shots and effects go out as RPCs so every copy repeats them. The fire timers, the
 * burst counter and bulletState are shared by all firing paths and gate each other.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// Player tank. playerState is its state: 0 driving in from the edge, 1 playable, 2 stopped, 3 hidden
/// or dead. Only the owning client reads input, fires and moves; other clients follow the streamed
/// pose.
/// </summary>
public class CNetPlayer : Photon.MonoBehaviour {
	/// <summary>
	/// Prefabs indexed by bulletState, so the array needs six entries, one per ammo mode.
	/// </summary>
	public Rigidbody2D[] m_Bullet;            //玩家炮彈 
	/// <summary>
	/// Effect prefabs used at fixed slots: 0 and 2 for muzzle flashes, 1 for laser, 3 for ammo
	/// change, 4 for the spawn marker, 5 for death.
	/// </summary>
	public Transform[] Eff;                   //玩家發射特效
	public AudioClip[] m_audio;
	private Transform thistf;                 //自身transform
	private Transform m_tower;                //模塊transform
	private Transform m_arrow;                //指標transform
	private Vector3 screenLpos;               //螢幕左下座標
	private Vector3 screenRpos;               //螢幕右上座標
	private Animator anim;
	private bool isFireing = false;           //發射按鈕狀態
	/// <summary>
	/// Last pose received from the stream; only remote copies ease toward it.
	/// </summary>
	private Vector3 realPosition = Vector3.zero;
	private Quaternion realRotation = Quaternion.identity;
	private int playerState = 0;              //玩家狀況
	/// <summary>
	/// Facing as used by every movement and firing switch: 0 up, 1 down, 2 left, 3 right.
	/// </summary>
	private int x_Dir = 0;                    //玩家方向
	/// <summary>
	/// Last facing for which the tower image was refreshed, so the image is re-sent only when the
	/// facing changes.
	/// </summary>
	private int fx_Dir = 0;                   //方向暫存
	private int bulletState = 0;              //炮彈狀態
	/// <summary>
	/// Shots fired in the current burst, capped by CGameMain.Instance.PlayerAp.
	/// </summary>
	private int bulletnum = 0;                //連射炮彈數
	private float changeDelay;                //切換炮彈延遲
	private float shoot_Speed = 4f;           //炮彈速度
	private float speed;                      //玩家移動速度
	/// <summary>
	/// Seconds left in the pause after a full burst; a shot needs it at zero.
	/// </summary>
	private float timedelay1;                 //玩家射擊延遲
	/// <summary>
	/// Seconds left before the next shot in a burst; each shot sets it to 0.2.
	/// </summary>
	private float timedelay2;                 //炮彈計時器
	/// <summary>
	/// Seconds the fire button has been released; after 1.4 s the burst count resets.
	/// </summary>
	private float time_stick = 0;             //停止射擊計時器
	private float delta_h = 0;                //觸摸手柄H位移
	private float delta_v = 0;                //觸摸手柄V位移
	/// <summary>
	/// Height of the ammo selector arrow, stepped by 0.5 with each ammo change.
	/// </summary>
	private float y_arrow = -0.5f;            //指標Y座標
	
	void Awake()
	{
		anim = GetComponent<Animator> ();
		thistf = transform;
		m_tower = thistf.FindChild ("Tower");
	}
	
	// Use this for initialization
	void Start () {
		speed = CGameMain.Instance.MoveSpeed;
		screenLpos = CGameMain.Instance.GetScreenLpt();
		screenRpos = CGameMain.Instance.GetScreenRpt();
		// Only the owner gets the selector arrow and spawn marker; remote tanks get a grey, partly
		// transparent tower.
		if (photonView.isMine == true) {
			m_arrow = GameObject.Find ("SelectObj").transform;
			ShowArrow();
		} else {
			m_tower.renderer.material.color = new Color(0.5f,0.5f,0.5f,0.8f);
		}
	}
	
	void ShowArrow () {
		Transform m_Ob = Instantiate (Eff[4], thistf.position, Quaternion.identity) as Transform;
		m_Ob.parent = thistf;
	}
	
	void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		// Fields are read in the same order they are written; changing one side without the other
		// breaks every remote copy.
		if (stream.isWriting)
		{
			stream.SendNext (x_Dir);
			stream.SendNext (bulletState);
			stream.SendNext(thistf.position);
			stream.SendNext(thistf.rotation);
		}
		else
		{
			x_Dir = (int)stream.ReceiveNext();
			bulletState = (int)stream.ReceiveNext();
			realPosition = (Vector3)stream.ReceiveNext();
			realRotation = (Quaternion)stream.ReceiveNext();
		}
	}
	
	void Update(){
		if (photonView.isMine == false) {
			// Moves a fixed share of the remaining gap each frame: at 60 fps, 10 * 0.0167 ≈ 0.17
			// of it.
			thistf.position = Vector3.Lerp(thistf.position, realPosition, 10 * Time.deltaTime);
			thistf.rotation = Quaternion.Lerp(thistf.rotation, realRotation, 10 * Time.deltaTime);
		}
		switch (playerState) {
		case 0:
			DoStartMove();
			break;
		case 1:
			if (photonView.isMine == true) {
				// Timers count down and clamp at zero, so a test for <= 0 means ready.
				if ((changeDelay -= Time.deltaTime) <= 0) {
					changeDelay = 0;
				}
				if ((timedelay2 -= Time.deltaTime) <= 0) {
					timedelay2 = 0;
				}
				if ((timedelay1 -= Time.deltaTime) <= 0) {
					timedelay1 = 0;
				}
				// Only owner copies reach here, so isFireing set on remote copies has no effect.
				if (isFireing == true) {
					DoFireEvt ();
				} else{
					// Releasing fire for over 1.4 s starts a fresh burst, just as the full-burst
					// pause would.
					if ((time_stick += Time.deltaTime) > 1.4f) {
						bulletnum = 0;
						time_stick = 0;
					}
				}
				// Movement comes before the clamp, so a tank pushed past the edge is pulled back
				// in the same frame.
				DoMove ();
				CheckFrameBound();
			}
			break;
		case 2:
			break;
		case 3:
			break;
		}
	}
	
	/// <summary>
	/// Drives the tank in from the edge for its x_Dir at 2 units per second until it passes the
	/// threshold, then enables its collider and makes it playable.
	/// </summary>
	void DoStartMove(){
		switch (x_Dir) {
		case 0:
			thistf.Translate (Vector3.up * 2 * Time.deltaTime, Space.World);
			if (thistf.localPosition.y > screenLpos.y+0.9f) {
				gameObject.collider2D.enabled = true;
				playerState = 1;
			}
			break;
		case 1:
			if (anim.GetInteger ("animstate") != 1) {
				thistf.rotation = Quaternion.Euler(0,0,180f);
			}
			thistf.Translate (Vector3.down *2* Time.deltaTime, Space.World);
			if (thistf.localPosition.y < screenRpos.y-0.9f) {
				gameObject.collider2D.enabled = true;
				playerState = 1;
			}
			break;
		case 2:
			if(anim.GetInteger ("animstate") != 3){
				thistf.rotation = Quaternion.Euler(0,0,90);
				SettowerImage(1);
				if (photonView.isMine == true) {
					SetLocalSc (1);
				}
			}
			thistf.Translate (Vector3.left *2* Time.deltaTime, Space.World);
			if (thistf.localPosition.x > screenLpos.x+1.9f) {
				gameObject.collider2D.enabled = true;
				playerState = 1;
			}
			break;
		case 3:
			if(anim.GetInteger ("animstate") != 3){
				thistf.rotation = Quaternion.Euler(0,0,270);
				SetAnim(3);
				SettowerImage(1);
				SetLocalSc (-1);
			}
			thistf.Translate (Vector3.right *2* Time.deltaTime, Space.World);
			if (thistf.localPosition.x < screenRpos.x-1.9f) {
				gameObject.collider2D.enabled = true;
				playerState = 1;
			}
			break;
		default:
			break;
		}
	}
	
	private void ChangeBulletId () {
		//檢查按鈕點擊速度
		if (changeDelay <= 0) {
			// The arrow steps -0.5, 0, 0.5, 1, 1.5, 2, matching bulletState 0 to 5; the step after
			// 2 wraps to -0.5 as bulletState wraps to 0.
			if ((y_arrow += 0.5f) > 2f) {
				y_arrow = -0.5f;
			}
			bulletState = (bulletState+1)%6;
			CheckTowerImage();
			// Sent to all clients, so every copy shows the change effect.
			photonView.RPC("InitChangeEff",PhotonTargets.All,null);
			if(bulletState > 0){
				m_arrow.renderer.enabled = true;
				m_arrow.position = new Vector3(m_arrow.position.x, y_arrow, 0);
			}else{
				m_arrow.renderer.enabled = false;
			}
			AudioSource.PlayClipAtPoint(m_audio[7], Vector3.zero);
			// Presses within 0.3 s of the last change are ignored.
			changeDelay = 0.30f;
		}
	}
	
	[RPC]
	void InitChangeEff()
	{
		Transform m_Ob = Instantiate (Eff[3], thistf.position, thistf.rotation) as Transform;
		m_Ob.parent = thistf;
	}
	
	/// <summary>
	/// The tower image index is 2 * bulletState, plus 1 when facing sideways: bulletState 3 facing
	/// left gives 7.
	/// </summary>
	void CheckTowerImage(){
		switch (bulletState) {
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
	
	void CheckDirImage(int v0, int v1){
		switch(x_Dir){
		case 0:
		case 1:
			photonView.RPC("SettowerImage",PhotonTargets.All,v0);
			break;
		case 2:
		case 3:
			photonView.RPC("SettowerImage",PhotonTargets.All,v1);
			break;
		}
	}
	
	[RPC]
	void SettowerImage(int index){
		m_tower.GetComponent<CPlayerTowerCtrl> ().SetImage (index);
	}
	
	/// <summary>
	/// Mode 0 fires freely, mode 1 fires nothing, and modes 2 to 5 need a positive counter in
	/// CGameMain, which drops only when a shot actually goes out.
	/// </summary>
	private void DoFireEvt(){
		switch (bulletState) {
		case 0:
			DoShoot ();
			break;
		case 1:
			break;
		case 2:
			if(CGameMain.Instance.TurnNum > 0){
				if( DoSuperShoot()){
					AudioSource.PlayClipAtPoint(m_audio[2], thistf.position);
					CGameMain.Instance.TurnNum -= 1;
					CGameMain.Instance.SetGuiText(6, CGameMain.Instance.TurnNum);
				}
			}
			break;
		case 3:
			if(CGameMain.Instance.SplashNum > 0){
				if(DoSuperShoot(2)){
					AudioSource.PlayClipAtPoint(m_audio[3], thistf.position);
					CGameMain.Instance.SplashNum -= 1;
					CGameMain.Instance.SetGuiText(4, CGameMain.Instance.SplashNum);
				}
			}
			break;
		case 4:
			if(CGameMain.Instance.FlyNum > 0){
				// Fly and laser shots use the same burst gate as DoShoot but spawn through their
				// own RPCs.
				if (timedelay1<= 0 && bulletnum < CGameMain.Instance.PlayerAp && timedelay2 <= 0){
					AudioSource.PlayClipAtPoint(m_audio[4], thistf.position);
					CGameMain.Instance.FlyNum -= 1;
					CGameMain.Instance.SetGuiText(5, CGameMain.Instance.FlyNum);
					photonView.RPC("InitFlybut",PhotonTargets.All,null);
					if((bulletnum += 1) >= CGameMain.Instance.PlayerAp){
						bulletnum = 0;
						timedelay1 = 1.4f;
					}
					timedelay2 = 0.2f;
				}
				time_stick = 0;
			}
			break;
		case 5:
			if(CGameMain.Instance.LaseNum > 0){
				if (timedelay1<= 0 && bulletnum < CGameMain.Instance.PlayerAp && timedelay2 <= 0){
					AudioSource.PlayClipAtPoint(m_audio[5], thistf.position);
					CGameMain.Instance.LaseNum -= 1;
					CGameMain.Instance.SetGuiText(7, CGameMain.Instance.LaseNum);
					photonView.RPC("InitLase",PhotonTargets.All,null);
					if((bulletnum += 1) >= CGameMain.Instance.PlayerAp){
						bulletnum = 0;
						timedelay1 = 1.4f;
					}
					timedelay2 = 0.2f;
				}
				time_stick = 0;
			}
			break;
		}
	}
	
	void DoShoot(){
		// With PlayerAp 3, holding fire gives shots 0.2 s apart; the third resets bulletnum and
		// sets a 1.4 s pause.
		if (timedelay1<= 0 && bulletnum < CGameMain.Instance.PlayerAp && timedelay2 <= 0){
			AudioSource.PlayClipAtPoint(m_audio[0], thistf.position);
			photonView.RPC ("DoFire_r", PhotonTargets.All, CGameMain.Instance.ShootDist, 0);
			if((bulletnum += 1) >= CGameMain.Instance.PlayerAp){
				bulletnum = 0;
				timedelay1 = 1.4f;
			}
			timedelay2 = 0.2f;
		}
		// Resetting here keeps the idle timer from clearing the burst while fire is held.
		time_stick = 0;
	}
	
	bool DoSuperShoot(int type=0){
		bool ret = false;
		if (timedelay1<= 0 && bulletnum < CGameMain.Instance.PlayerAp && timedelay2 <= 0) {
			// Super shots travel 1.9 times the normal distance, and type picks the muzzle effect.
			photonView.RPC ("DoFire_r", PhotonTargets.All, CGameMain.Instance.ShootDist * 1.9f, type);
			ret = true;
			if((bulletnum += 1) >= CGameMain.Instance.PlayerAp){
				bulletnum = 0;
				timedelay1 = 1.4f;
			}
			timedelay2 = 0.2f;
		}
		time_stick = 0;
		return ret;
	}
	
	[RPC]
	private void DoFire_r(float shootDist, int index=0){
		Rigidbody2D bulletfx;
		bulletfx  = Instantiate (m_Bullet [bulletState], thistf.position, thistf.rotation) as Rigidbody2D;
		switch (x_Dir) {
		case 0:
			bulletfx.velocity = new Vector2(0 ,shoot_Speed);
			break;
		case 1:
			bulletfx.velocity = new Vector2(0 ,-shoot_Speed);
			break;
		case 2:
			bulletfx.velocity = new Vector2(-shoot_Speed ,0);
			break;
		case 3:
			bulletfx.velocity = new Vector2(shoot_Speed ,0);
			break;
		}
		// Moves the bullet 0.6 units ahead along the tank's local up.
		bulletfx.position = thistf.TransformPoint (0,0.6f,0);
		// The owner's view ID goes to the bullet so hits on its own tank can be told apart.
		bulletfx.GetComponent<CNetBullet>().SetTimeDist (shootDist, bulletState, photonView.viewID);
		Instantiate (Eff [index], bulletfx.position, Quaternion.identity);
	}
	
	[RPC]
	void InitFlybut()
	{
		// Velocity is not set here, unlike DoFire_r; range is fixed at 0.9, and 1.2 for the laser.
		Rigidbody2D m_bullet = Instantiate (m_Bullet [bulletState], (thistf.TransformPoint (0, 0.7f, 0)), thistf.rotation) as Rigidbody2D;
		m_bullet.GetComponent<CNetBullet>().SetTimeDist (0.9f, bulletState, photonView.viewID);
		Instantiate (Eff [2], m_bullet.transform.position, Quaternion.identity);
	}
	
	[RPC]
	void InitLase()
	{
		Rigidbody2D m_bullet = Instantiate (m_Bullet [bulletState], (thistf.TransformPoint (0,0.5f,0)), thistf.rotation) as Rigidbody2D;
		m_bullet.GetComponent<CNetBullet>().SetTimeDist (1.2f, bulletState, photonView.viewID);
		Instantiate (Eff [1], m_bullet.transform.position, Quaternion.identity);
	}
	
	void DoMove(){
		// Horizontal input wins over vertical and needs a larger deflection: 0.5 against 0.1.
		if (delta_h > 0.5f) {
			if (audio.isPlaying == false) {
				audio.Play();
			}
			// The RPCs go out only when the animation or facing changes; buffering means late
			// joiners get the latest state too.
			if(anim.GetInteger ("animstate") != 3 || x_Dir != 3){
				photonView.RPC ("SetAnim", PhotonTargets.AllBuffered, 3);
				photonView.RPC ("SetLocalSc", PhotonTargets.AllBuffered, -1);
			}
			x_Dir = 3;
			thistf.rotation = Quaternion.Euler(0,0,270);
			thistf.Translate (Vector3.right * speed * Time.deltaTime, Space.World);
			// The tower image for the current ammo depends on facing, so it is refreshed when
			// facing changes.
			if(fx_Dir != x_Dir){
				fx_Dir = x_Dir;
				CheckTowerImage();
			}
		} else if (delta_h < -0.5f) {
			if (audio.isPlaying == false) {
				audio.Play();
			}
			if(anim.GetInteger ("animstate") != 3 || x_Dir != 2){
				photonView.RPC ("SetAnim", PhotonTargets.AllBuffered, 3);
				photonView.RPC ("SetLocalSc", PhotonTargets.AllBuffered, 1);
			}
			x_Dir = 2;
			thistf.rotation = Quaternion.Euler(0,0,90);
			thistf.Translate (Vector3.left * speed * Time.deltaTime, Space.World);
			
			if(fx_Dir != x_Dir){
				fx_Dir = x_Dir;
				CheckTowerImage();
			}
		} else if (delta_v > 0.1f) {
			if (audio.isPlaying == false) {
				audio.Play();
			}
			if(anim.GetInteger ("animstate") != 1){
				photonView.RPC ("SetAnim", PhotonTargets.AllBuffered, 1);
			}
			x_Dir = 0;
			thistf.rotation = Quaternion.identity;
			thistf.Translate (Vector3.up * speed* Time.deltaTime, Space.World);
			if(fx_Dir != x_Dir){
				fx_Dir = x_Dir;
				CheckTowerImage();
			}
		} else if (delta_v < -0.1f) {
			if (audio.isPlaying == false) {
				audio.Play();
			}
			if(anim.GetInteger ("animstate") != 1){
				photonView.RPC ("SetAnim", PhotonTargets.AllBuffered, 1);
			}
			x_Dir = 1;
			thistf.rotation = Quaternion.Euler(0,0,180);
			thistf.Translate (Vector3.down * speed * Time.deltaTime, Space.World);
			if(fx_Dir != x_Dir){
				fx_Dir = x_Dir;
				CheckTowerImage();
			}
		} else {
			// With no input, the idle animation keeps the axis of the last facing: 0 for vertical,
			// 2 for horizontal.
			if(x_Dir < 2){
				if(anim.GetInteger ("animstate") != 0){
					photonView.RPC ("SetAnim", PhotonTargets.AllBuffered, 0);
				}
			}else{
				if(anim.GetInteger ("animstate") != 2){
					photonView.RPC ("SetAnim", PhotonTargets.AllBuffered, 2);
				}
			}
			audio.Stop();
		}
	}
	
	[RPC]
	void SetAnim(int index){
		anim.SetInteger ("animstate",index);
	}
	
	[RPC]
	void SetLocalSc(int fDir){
		thistf.localScale = new Vector3(fDir,1,1);
	}
	
	void CheckFrameBound ()
	{
		// Keeps the tank 2.1 units inside the screen's sides and 0.7 inside its top and bottom.
		if (thistf.localPosition.x < screenLpos.x + 2.1f) {
			thistf.localPosition = new Vector3 (screenLpos.x + 2.1f,thistf.localPosition.y, thistf.localPosition.z);
		} else if (thistf.localPosition.x > screenRpos.x - 2.1f) {
			thistf.localPosition = new Vector3 (screenRpos.x -2.1f,thistf.localPosition.y,thistf.localPosition.z);
		}
		
		if (thistf.localPosition.y < screenLpos.y + 0.7f) {
			thistf.localPosition = new Vector3 (thistf.localPosition.x, screenLpos.y + 0.7f, thistf.localPosition.z);
		} else if (thistf.localPosition.y > screenRpos.y - 0.7f) {
			thistf.localPosition = new Vector3 (thistf.localPosition.x, screenRpos.y - 0.7f, thistf.localPosition.z);
		}
	}
	
	public void SetSpeed () {
		speed = CGameMain.Instance.MoveSpeed;
	}
	
	/// <summary>
	/// Freezes the tank for 8 seconds, then DoStopping makes it playable again.
	/// </summary>
	public void PlayerStop () {
		anim.speed = 0;
		playerState = 2;
		timedelay1 = 0;
		StartCoroutine (DoStopping());
	}
	
	IEnumerator DoStopping () {
		yield return new WaitForSeconds (8);
		// A tank killed or hidden meanwhile stays as it is.
		if (playerState != 2) yield break;
		anim.speed = 1;
		playerState = 1;
		timedelay1 = 0;
		renderer.enabled = true;
		m_tower.renderer.enabled = true;
	}
	
	/// <summary>
	/// Hides the tank and stops its updates but leaves its collider as it is.
	/// </summary>
	public void SetThisstate () {
		playerState = 3;
		gameObject.renderer.enabled = false;
		m_tower.renderer.enabled = false;
	}
	
	/// <summary>
	/// On the owner, hides the selector and drops the collider so nothing else hits this tank.
	/// </summary>
	public void SetDead () {
		playerState = 3;
		if (photonView.isMine == true) {
			m_arrow.renderer.enabled = false;
			gameObject.collider2D.enabled = false;
		}
		Vector3 effpos = Vector3.zero;
		float fx = 0;
		float fy = 0;
		// Two death effects, each offset by up to 0.2 in x and 0.3 in y, parented so they move
		// with the tank.
		for (int i = 0; i < 2; i++) {
			fx = Random.Range(-0.2f, 0.2f);
			fy = Random.Range(-0.3f, 0.3f);
			Transform thisOb;
			effpos = new Vector3(thistf.position.x + fx, thistf.position.y + fy,0);
			thisOb = Instantiate (Eff [5], effpos, Quaternion.identity) as Transform;
			thisOb.parent = thistf;
		}
	}
	
	/// <summary>
	/// Takes one shot off the burst count and sets a 0.7 s pause before the next shot.
	/// </summary>
	public void SetBulletnNum () {
		if (--bulletnum <= 0) {
			bulletnum = 0;
		}
		timedelay1 = 0.7f;
		timedelay2 = 0;
	}
	
	/// <summary>
	/// pos goes to realPosition, the pose target remote copies ease toward.
	/// </summary>
	public void SetDir (int dir, Vector3 pos) {
		x_Dir = dir;
		realPosition = pos;
	}
	
	void OnEnable () {
		// The joystick and button events are static, so handlers are added on enable and removed
		// on disable.
		EasyJoystick.On_JoystickMove += OnJoystickMove;
		EasyJoystick.On_JoystickMoveEnd += OnJoystickMoveEnd;
		EasyButton.On_ButtonDown += On_ButtonDown;
		EasyButton.On_ButtonPress += On_ButtonPress;
		EasyButton.On_ButtonUp += On_ButtonUp;
	}
	
	void OnJoystickMoveEnd (MovingJoystick move) {
		delta_h = 0;
		delta_v = 0;
	}
	
	void OnJoystickMove (MovingJoystick move) {
		delta_h = move.joystickAxis.x;
		delta_v = move.joystickAxis.y;
	}
	
	void OnDisable () {
		EasyJoystick.On_JoystickMove -= OnJoystickMove;
		EasyJoystick.On_JoystickMoveEnd -= OnJoystickMoveEnd;
		EasyButton.On_ButtonDown -= On_ButtonDown;
		EasyButton.On_ButtonPress -= On_ButtonPress;
		EasyButton.On_ButtonUp -= On_ButtonUp;
	}
	
	void OnDestroy () {
		EasyButton.On_ButtonDown -= On_ButtonDown;
		EasyButton.On_ButtonPress -= On_ButtonPress;
		EasyButton.On_ButtonUp -= On_ButtonUp;
	}
	
	/// <summary>
	/// Input events reach every copy of the tank, so each handler checks playerState and, where it
	/// acts, ownership.
	/// </summary>
	void On_ButtonDown (string buttonName) {
		if (playerState == 1) {
			switch (buttonName) {
			case "BtnChange":
				if (photonView.isMine == true) {
					ChangeBulletId ();
				}
				break;
			case "BtnAirHelp":
				break;
			case "BtnFriendHelp":
				break;
			}
		}
	}
	
	void On_ButtonPress (string buttonName) {
		if (playerState == 1 && buttonName == "BtnFire") {
			isFireing = true;
		}
	}
	
	void On_ButtonUp (string buttonName) {
		// Release is handled in any state, so leaving state 1 with fire held cannot leave
		// isFireing stuck on.
		if (buttonName == "BtnFire") {
			isFireing = false;
		}
	}
}
