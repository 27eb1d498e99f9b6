/*
 * A friendly tank driven by a small state machine in mState. In state 0 FixedUpdate turns the
 * collider on once the tank has risen 0.9 above the bottom edge, then switches to roaming. While
 * roaming, Update counts down the fire timers, turns at random intervals, linecasts ahead, and
 * fires bursts in the current direction. FixedUpdate meanwhile holds the tank inside the screen
 * margins. A linecast that sees a target or a brick calls DoStop(3), so the tank halts and keeps
 * firing for 3 seconds before picking a new direction. Life and burst size are read from CGameMain
 * at Start, and each enemy bullet hit costs one life.
 */
using UnityEngine;
using System.Collections;

public class CPlayerFriend : MonoBehaviour {
	public Rigidbody2D m_Bullet;
	/// <summary>
	/// RayRole[0] and RayRole[1] are the ends of the forward linecast; RayPlayer is the far end of
	/// both enemy-sight casts.
	/// </summary>
	public Transform[] RayRole;
	public Transform RayPlayer;
	public Transform Expoled, Smoke;
	bool m_enemyHit1;
	bool m_buildHit, m_playerHit, m_brickBarrier, m_enemyHit0;
	bool bClearObj;
	private Animator anim;
	private Transform trans;
	public AudioClip[] m_audio;
	/// <summary>
	/// 0 up, 1 down, 2 left, 3 right; set by SetthisDir and read by DoFire for the bullet velocity.
	/// </summary>
	int mDir;


	/// <summary>
	/// mState is the state: 0 entering from the bottom, 1 roaming, 2 frozen by a skill, 3 stopped
	/// to shoot, 4 long stop.
	/// </summary>
	private int mState, mLife;
	/// <summary>
	/// Counts the shots fired in the current burst, up to mBulletCount.
	/// </summary>
	private int mDelayBullet;


	Vector3 mLpt, mRpt;
	private Color mNormalColor, mHitColor;

	// fire
	float m_shootTimer;
	/// <summary>
	/// m_delayfire is the 0.2 s gap between shots in a burst; m_shootTimer is the 1.6 s pause after
	/// a burst.
	/// </summary>
	float m_delayfire;
	
	//turn timer
	float m_Timerun;
	/// <summary>
	/// A random 0.6 to 6.1 s limit for DoTimeTurn. m_Timerun is shared with the state 3 and 4
	/// timers, and DoStop and every expiry reset it to 0.
	/// </summary>
	float m_RandRuntime;
	
	private float mMoveSpeed=0.8f;
	private float mBulletSpeed=4f;
	private int mBulletCount = 1;

	// -----------------------------------------------
	// 初始化
	// -----------------------------------------------
	void Awake () {
		anim = GetComponent<Animator>();
		trans = transform;

		mLpt = CGameMain.Instance.GetScreenLpt();
		mRpt = CGameMain.Instance.GetScreenRpt();
	}

	void Start(){
		m_RandRuntime = Random.Range(0.6f,6.1f);
		mNormalColor = GetComponent<SpriteRenderer>().color;
		// The hit tint keeps the red channel, zeroes green and blue, and uses half alpha.
		mHitColor = new Color(mNormalColor.r,0f, 0f, 0.5f);
		mLife=CGameMain.Instance.HpLife; 
		mBulletCount = CGameMain.Instance.PlayerAp;
			
	}

	public void SetthisDir(int val){
		mDir=val;
		switch(val){
		case 0: // up
			trans.rotation = Quaternion.identity;
			rigidbody2D.velocity = new Vector2(0,mMoveSpeed);
			SetAnim(1);
			break;
		case 1: // down
			trans.rotation = Quaternion.Euler(0f,0f, 180f);
			rigidbody2D.velocity = new Vector2(0,-mMoveSpeed);
			SetAnim(1);
			break;
		case 2: // left
			trans.rotation = Quaternion.Euler(0f,0f, 90f);
			// Left and right also set the x scale to mirror the sprite; up and down keep whatever
			// scale was set last.
			trans.localScale = new Vector3(1f,1f, 1f);
			rigidbody2D.velocity = new Vector2(-mMoveSpeed, 0);
			SetAnim(0);
			break;
		case 3: // right
			trans.rotation = Quaternion.Euler(0f,0f, 270f);
			trans.localScale = new Vector3(-1f,1f, 1f);
			rigidbody2D.velocity = new Vector2(mMoveSpeed,0);
			SetAnim(0);
			break;
		}
	}

	void Update () {
		switch (mState) {
		case 0:
			break;
		case 1:

			// Both timers clamp at 0 so that the <= 0 tests in DoShootEvt hold.
			if((m_shootTimer-=Time.deltaTime)<=0f){
				m_shootTimer=0f;
			}
			if((m_delayfire-=Time.deltaTime)<=0f){

				m_delayfire=0f;
			}
			DoTimeTurn();
			DoLinecast();
			DoShootEvt();
							
			break;
		case 2:
		
			break;
		case 3:
			if((m_shootTimer-=Time.deltaTime)<=0f){
				m_shootTimer=0f;
			}
			if((m_delayfire-=Time.deltaTime)<=0f){
				m_delayfire=0f;
			}
			DoShootEvt();
			// State 3 stands still and keeps firing; after more than 3 s it turns and resumes
			// roaming.
			if((m_Timerun+=Time.deltaTime)>3f){
				RunTurn();
				// back to normal
				mState=1;
				anim.speed =1f;
				m_Timerun =0f;
			}
			break;
		case 4:
			// State 4 stands still without firing for 8 s.
			if((m_Timerun+=Time.deltaTime)>8f){
				RunTurn();
				// back to normal
				mState=1;
				anim.speed =1f;
				m_Timerun =0f;
			}
			break;
		}
	}

	// physical
	void FixedUpdate(){
		switch (mState) {
		case 0:
			if(trans.localPosition.y > mLpt.y+0.9f){
				gameObject.collider2D.enabled = true;
				mState=1;
			}
			break;
		case 1:
			CheckFrameBound();
			break;
		}
	}
	// anim
	void SetAnim(int val){
		anim.SetInteger("animstate", val);
	}

	// ----------------------------------------------------------
	// shoot event
	// ----------------------------------------------------------
	void DoShootEvt(){
		// With mBulletCount 3, shots go out at 0, 0.2 and 0.4 s; the third resets the count and
		// sets the 1.6 s pause, so the next burst starts at 2.0 s. A count of 0 or less never
		// fires.
		if(m_shootTimer <= 0 && mDelayBullet<mBulletCount && m_delayfire<=0){
			// fire
			DoFire();

			// m_audio[0] is the shot sound; indices 1 to 5 are the death sounds.
			AudioSource.PlayClipAtPoint(m_audio[0],trans.position);
			if((mDelayBullet+=1)>=mBulletCount){
				// delay
				mDelayBullet=0;
				m_shootTimer = 1.6f;
			}

			m_delayfire =0.2f;
		}
	}
	void DoFire(){
		Rigidbody2D fire = Instantiate(m_Bullet, trans.position, trans.rotation) as Rigidbody2D;

		switch (mDir) {
		case 0: // up
			fire.velocity = new Vector2(0,mBulletSpeed);
			break;
		case 1: // down
			fire.velocity = new Vector2(0,-mBulletSpeed);
			break;
		case 2: // left
			fire.velocity = new Vector2(-mBulletSpeed, 0);
			break;
		case 3: // right
			fire.velocity = new Vector2(mBulletSpeed,0);
			break;
		}
		// The bullet is moved 0.5 units ahead of the barrel; its velocity was already set along
		// world axes from mDir.
		fire.transform.position = trans.TransformPoint(0f,0.5f,0);
		fire.GetComponent<CFrindBullet>().SetTimeDist(CGameMain.Instance.ShootDist , 0);
		Instantiate(Smoke,fire.transform.position, Quaternion.identity);
	}

	// ----------------------------------------------------------
	// Linecast
	// ----------------------------------------------------------
	void DoLinecast(){
		m_buildHit = Physics2D.Linecast(RayRole[0].position, 
		                               RayRole[1].position,
		                               1<<LayerMask.NameToLayer("BuildLayer"));
		// sign 2
		m_playerHit = Physics2D.Linecast(RayRole[0].position, 
		                                RayRole[1].position,
		                                1<<LayerMask.NameToLayer("PlayerLay"));
		
		// stop others
		if(m_buildHit || m_playerHit){
			RunTurn();
			return;
		}
		// sign 3
		m_brickBarrier = Physics2D.Linecast(RayRole[0].position, 
		                                   RayRole[1].position,
		                                   1<<LayerMask.NameToLayer("BrickLay"));
		// sign 1
		m_enemyHit0 = Physics2D.Linecast(RayRole[0].position, 
		                                RayPlayer.position,
		                                1<<LayerMask.NameToLayer("MapRoleLay"));
		m_enemyHit1 = Physics2D.Linecast(RayRole[1].position, 
		                                RayPlayer.position,
		                                1<<LayerMask.NameToLayer("MapRoleLay"));
		
		// stop and shoot
		if((m_enemyHit0 || m_enemyHit1 || m_brickBarrier)){
			DoStop(3);
			return;
		}
	}
	void DoTimeTurn(){
		if((m_Timerun+=Time.deltaTime)>m_RandRuntime){
			// change
			RunTurn();
			// next time
			m_RandRuntime = Random.Range(0.6f,6.1f);
			// set 0
			m_Timerun =0f;
		}
	}
	void RunTurn(){
		// The integer range is 0 to 3, so the new direction may equal the old one.
		mDir = Random.Range(0,4);
		SetthisDir(mDir);
	}
	// --------------------------------------------------------
	// 边界
	// --------------------------------------------------------
	void CheckFrameBound(){
		// The tank is snapped 0.1 inside the 2 (horizontal) or 0.6 (vertical) margin so the check
		// does not trigger again next step; with mLpt.x = -8, x below -6 becomes -5.9.
		if(trans.localPosition.x<mLpt.x+2f){
			trans.localPosition = new Vector3(mLpt.x+2.1f, trans.localPosition.y, trans.localPosition.z);
			RunTurn();
		}else if(trans.localPosition.x>mRpt.x-2f){
			trans.localPosition = new Vector3(mRpt.x-2.1f, trans.localPosition.y, trans.localPosition.z);
			RunTurn();
		}
		// y轴
		if(trans.localPosition.y<mLpt.y+0.6f){
			trans.localPosition = new Vector3(trans.localPosition.x, mLpt.y+0.7f, trans.localPosition.z);
			RunTurn();
		}else if(trans.localPosition.y>mRpt.y-0.6f){
			trans.localPosition = new Vector3(trans.localPosition.x, mRpt.y-0.7f, trans.localPosition.z);
			RunTurn();
		}
	}

	// 碰撞
	void OnCollisionEnter2D(Collision2D other){
		if(other.gameObject.tag=="EnemyBulletTag"){
			// bClearObj blocks further damage after the fatal hit until Destroy takes effect.
			if(!bClearObj){
				// damage
				DoHiitBullet();
			}
		}
	}
	void OnTriggerEnter2D(Collider2D other){
		if(other.tag=="EnemyBulletTag" ||
		   other.tag=="ESBulletTag"){
			// damage
			if(!bClearObj){
				DoHiitBullet();
			}
		}
	}
	// hit bullet
	void DoHiitBullet(){
		if((mLife-=1)<=0){
			// dead
			int clipIndex = Random.Range(1,6);
			AudioSource.PlayClipAtPoint(m_audio[clipIndex],trans.position);
			bClearObj = true;
			Instantiate(Expoled,transform.position,Quaternion.identity);
			Destroy(gameObject);
		}else{
			// Flashes the hit tint for 0.1 s; DoColor then restores the normal color.
			renderer.material.color = mHitColor;
			StartCoroutine(DoColor());
		}
	}
	// 受影响效果
	IEnumerator DoColor(){
		yield return new WaitForSeconds(0.1f);
		renderer.material.color = mNormalColor;
	}
	// --------------------------------------------------------
	// 技能效果
	// --------------------------------------------------------
	public void DoStop(int state=2){
		m_Timerun =0f;
		anim.speed =0f;
		mState=state;
		rigidbody2D.velocity = Vector2.zero;
	}
}
