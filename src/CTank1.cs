/*
 * Drives one enemy tank through an integer state machine in m_movestate, with movement, turning
 * and shooting handled in Update and edge checks in FixedUpdate. A tank starts in state 0 and
 * drives onto the screen. It then roams in state 1, turning at random and at walls and screen
 * edges. It halts and shoots at bricks in state 5, and tracks a nearby player with its tower in
 * state 3. State 6 swings the tower back before roaming resumes. The shared timer serves whichever
 * state is active, and DoStop resets it. Hits come through collision and trigger callbacks, and on
 * death the tank gives score and may drop an item.
 */
using UnityEngine;
using System.Collections;
using Bmob;
using UnityEngine.UI;
using System.Collections.Generic;

public class CTank1 : MonoBehaviour {

	public Rigidbody2D m_Bullet;	//子弹声明

	public Transform Eff;   //射击效果

	public Transform[] RayRole;
	public Transform Raybrick;
	public Transform Expoled;
	public Transform Smoke;
	public Transform HoldEx;
	public Transform[] Things;
	/// <summary>
	/// Read by index 0 to 4, so it needs at least five clips: 0 and 1 for the explosion, 2 for an
	/// item drop, 3 for a non-lethal hit, and 4 for a shot.
	/// </summary>
	public AudioClip[] m_audio;
	
	private Transform tower;
	private Transform Child;
	private GameObject ob;            //主角坦克
	private float Shootinterval;        //射击间隔定时器
	private float fire;                 //射击时间
	/// <summary>
	/// Shared by random turning, player re-aiming and the timeouts of states 4 and 5; DoStop zeroes
	/// it.
	/// </summary>
	private float timer;
	private float timeLineturnState;
	private float atkDirTimer;
	private bool m_bHit;                //是否被子弹打上
	private bool m_btouchWall;            //是否碰到墙
	private bool m_btouchCustom;
	private bool istouchBrick;
	private bool istouchBrickUp;
	private int m_movestate;     //敌人移动状态。。 0--在地图外。1、在地图内。。2、停止。。 3了解坦克，追踪中
	private int m_dir;             //方向控制
	private int fired = 0;                //射击个数
	private Animator anim;
	private Transform m_transform;
	private Vector3 ltPoint;            //左下角点
	private Vector3 rtPoint;            //右上角点
	CEnemyLife Life;
	private Color oldColor;
	private Color hitColor;
	private Color eatFlashColor;
	/// <summary>
	/// Tracking starts when the player is closer than this minus 0.5. The update (v+1)%4+1 takes 4
	/// to 2 and 2 back to 4, so the trigger distance alternates between 3.5 and 1.5.
	/// </summary>
	private int m_atkDirest = 4; //攻击器范围
	Quaternion _targetqua = Quaternion.identity;

	#region init
	void Awake () {              //最先初始化

		m_transform = transform;
		Child = m_transform.FindChild ("Tank5");
		anim = Child.GetComponent<Animator> ();
		// Screen corners are read once, so the bound checks use the corners from the moment the
		// tank woke.
		ltPoint = CGameMain.Instance.GetScreenLpt ();
		rtPoint = CGameMain.Instance.GetScreenRpt ();
		Life = gameObject.GetComponent<CEnemyLife> ();

	}
	void Start () {
		timeLineturnState = Random.Range (0.6f, 6.1f);
		tower = m_transform.FindChild ("tower");
		if (ob == null) {
			ob = GameObject.FindGameObjectWithTag ("Player");
		}
		oldColor = Child.GetComponent<SpriteRenderer> ().color;
		// Keeps only the red channel at half alpha for the hit flash; the eat flash below keeps
		// red and green.
		hitColor = new Color (oldColor.r, 0f, 0f, 0.5f);
		eatFlashColor = new Color (oldColor.r, oldColor.g, 0f, 0.5f);
	}

	/// <summary>
	/// Sets both facing and velocity, using Life.speed as read at call time. Horizontal moves
	/// mirror the Tank5 sprite by flipping its x scale and use animation state 0; vertical moves
	/// use state 1.
	/// </summary>
	public void SetthisDir(int giveDir)
	{
		m_dir = giveDir;
		switch (giveDir) {
		case 0:           //上
			{
				m_transform.rotation = Quaternion.identity;
			
				GetComponent<Rigidbody2D>().velocity = new Vector2(0, Life.speed);
				SetAnim (1);
				break;
			}
		case 1:      //下
			{
				m_transform.rotation = Quaternion.Euler (new Vector3 (0f, 0f, 180f));
			
				GetComponent<Rigidbody2D>().velocity = new Vector2(0, -Life.speed);
				SetAnim (1);
				break;
			}
		case 2:     //左
			{
				m_transform.rotation = Quaternion.Euler (new Vector3 (0f, 0f, 90f));
				Child.localScale =new Vector3(1f, 1f, 1f);
				GetComponent<Rigidbody2D>().velocity = new Vector2(-Life.speed, 0);
				SetAnim (0);
				break;
			}
		case 3: //右
			m_transform.rotation = Quaternion.Euler (new Vector3 (0f, 0f, 270f));

			Child.localScale =new Vector3(-1f, 1f, 1f);

			GetComponent<Rigidbody2D>().velocity = new Vector2(Life.speed, 0);

			SetAnim (0);

			break;
		}
	}
	#endregion 



	void Update () {
		switch (m_movestate) {
		case 0:
			break;
		case 1:                     //检查坦克在地图内时间.射击间,随机转向，砖块检查
			// Shootinterval and fire count down to zero and are clamped there, and DoShootEvt
			// fires only when both are zero.
			if((Shootinterval-=Time.deltaTime)<=0)
			{
				Shootinterval=0;
			}
			if((fire-=Time.deltaTime)<=0)
			{
				fire=0;
			}
			DoShootEvt();
			DoTimeTurn();
			DoLinecast();
			break;
		case 2:
			break;
		case 3:        //有玩家跟踪,检查射击间,转向间。。
			
			if((Shootinterval -= Time.deltaTime)<=0)
			{
				Shootinterval=0;
			}
			if((fire-=Time.deltaTime)<=0)
			{
				fire=0;
			}
			if(ob){//有玩家时进行跟踪,记录距离。检查射击
				if(Vector3.Distance (ob.transform.position, transform.position) < m_atkDirest-0.5f){
					// Re-aims only every 2 seconds, while the Slerp below turns the tower a
					// fraction 3*deltaTime of the remaining angle each frame. A shot goes out once
					// the tower is within 0.5 degrees of the aim.
					if((timer+=Time.deltaTime)>2f)
					{
						GetPlayerAngle();
						timer=0;
					}
					tower.rotation=Quaternion.Slerp(tower.rotation,_targetqua,Time.deltaTime*3);
					if(Quaternion.Angle(_targetqua,tower.rotation)<0.5f)
					{
						DoShootEvt();
					}
				}else{
					SetTowerrotation();
				}
			}else{//没玩家时炮塔复位,重新查找玩家
				SetTowerrotation();
				if(CGameMain.Instance.PlayerNum>=0)
				{
					ob=GameObject.FindGameObjectWithTag("Player");
				}
			}
			// After 10 seconds of tracking, the range changes and state 6 swings the tower back
			// before roaming resumes.
			if((atkDirTimer+=Time.deltaTime)>10f)
			{
				m_atkDirest=(m_atkDirest+1)%4+1; //范围
				m_movestate=6;//转
				atkDirTimer=0;
			}
			break;
		case 4:
			// State 4 is only entered by an outside DoStop(4) call, and it resumes roaming after
			// 20 seconds.
			if((timer+=Time.deltaTime)>20f)
			{
				RunTurn();
				m_movestate=1;
				anim.speed=1;
				timer=0;
			}
			break;
		case 5:     //停止时继续射击，到时转向
			if((Shootinterval-=Time.deltaTime)<=0)
			{
				Shootinterval=0;
			}
			if((fire-=Time.deltaTime)<=0)
			{
				fire=0;
			}
			DoShootEvt();
			// Resumes roaming one second after a full burst interval has passed.
			if((timer+=Time.deltaTime)>Life.IntervalMax+1)
			{
				RunTurn();
				m_movestate=1;
				anim.speed=1;
				timer=0;
			}
			break;
		case 6:
			SetTowerrotation();
			break;
		}
	}

	void FixedUpdate()
	{
		switch (m_movestate) {
		case 0:           //在地图外,检查是否到 return 1;
			CheckthisOnMap();
			break;
		case 1:        //到地图内，检查边界，从两边转换
			CheckFrameBound();
			break;
		}
	}
	private void SetAnim(int giveAnim)
	{
		anim.SetInteger ("animstate", giveAnim);
	}


	private void DoShootEvt() {
		// Fires in bursts: up to Life.Ap shots spaced 0.3 s apart, then a pause of
		// Life.IntervalMax. Example: with Ap 3 and IntervalMax 2, shots come at 0, 0.3 and 0.6 s,
		// and the next burst comes about 2 s after the third shot.
		if (Shootinterval <= 0 && fired < Life.Ap && fire<=0) {
			DoFire ();
			if ((fired+=1) >= Life.Ap) {
				fired=0;
				Shootinterval = Life.IntervalMax;
			}
			fire=0.3f;
		}
	}
	private void DoFire()       //射击
	{

		Rigidbody2D bul = Instantiate(m_Bullet, transform.position, tower.rotation)as Rigidbody2D;
		// Moves the bullet 0.6 units along the tower's up axis so it leaves from the muzzle rather
		// than the hull centre.
		bul.transform.position=tower.TransformPoint(0,0.6f,0);
		bul.GetComponent<CEnemyBullet1> ().SetTimeDist (Life.ShootDist);
		Instantiate(Eff, bul.transform.position, Quaternion.identity);

		AudioSource.PlayClipAtPoint (m_audio[4], Vector3.zero);
	}


	private void CheckthisOnMap()  //在地图外 检查
	{
		// Checks only the axis of travel: a tank coming up must get 0.9 above the bottom edge, and
		// a horizontal one must get 2.1 past the side it entered from.
		switch (m_dir) {
		case 0:      //上
			if(transform.localPosition.y>ltPoint.y+0.9f)
			{
				m_movestate = 1;
			}
			break;
		case 1:      //下
			if(transform.localPosition.y<rtPoint.y-0.9f)
			{
				m_movestate = 1;
			}
			break;
		case 2:      //左
			if(transform.localPosition.x<rtPoint.x-2.1f)
			{
				m_movestate = 1;
			}
			break;
		case 3:      //右
			if(transform.localPosition.x>ltPoint.x+2.1f)
			{
				m_movestate = 1;
			}
			break;
		}
	}
	private void DoLinecast() {
		// Walls or buildings between the two RayRole points make the tank turn at once, and the
		// brick and player checks are skipped for that frame.
		m_btouchWall = Physics2D.Linecast (RayRole[0].position, RayRole[1].position,1 << LayerMask.NameToLayer ("MapRoleLay"));
		m_btouchCustom = Physics2D.Linecast (RayRole[0].position, RayRole[1].position,1 << LayerMask.NameToLayer ("BuildLayer"));
		if (m_btouchWall|| m_btouchCustom) {
			RunTurn ();
			return;
		} 
		istouchBrick = Physics2D.Linecast (RayRole[0].position, Raybrick.position,1 << LayerMask.NameToLayer ("BrickLay"));
		istouchBrickUp = Physics2D.Linecast(RayRole[1].position,Raybrick.position,1 << LayerMask.NameToLayer ("BrickLay"));
		// A brick on either line to Raybrick halts the tank in state 5, where it keeps shooting.
		if (istouchBrick ||istouchBrickUp) {
			DoStop (5);
		} else {
			if(ob)//有玩家时进行跟踪
			{
				if (Vector3.Distance (ob.transform.position, transform.position) < m_atkDirest - 0.5f) {
					// Freezes the tank and aims before entering state 3, so the tower starts
					// turning toward the player right away.
					anim.speed = 0;
					GetComponent<Rigidbody2D>().velocity=Vector2.zero;
					GetPlayerAngle();
					DoStop (3);
				} else {
					if ((atkDirTimer += Time.deltaTime) > 20f) {
						m_atkDirest = (m_atkDirest+1)%4+1;
						atkDirTimer = 0;
					}
				}
			}else{
				if(CGameMain.Instance.PlayerNum>=0)
				{
					ob = GameObject.FindGameObjectWithTag ("Player");
				}
			}
		}
	}

	private void SetTowerrotation()
	{
		tower.rotation=Quaternion.Slerp(tower.rotation,transform.rotation,Time.deltaTime*3);
		// Once the tower is back in line with the hull, the tank picks a new direction and roams
		// again.
		if(Quaternion.Angle(transform.rotation,tower.rotation)<0.5f)
		{
			RunTurn();
			m_movestate=1;
			anim.speed=1;
		}

	}
	
	private void GetPlayerAngle(){
		// Mathf.Rad2Deg converts radians to degrees. Atan only covers -90..90, so ±90 is added by the
		// sign of dx to aim the tower's up axis, where bullets leave. Example: player straight to
		// the right gives 0 - 90 = -90.
		float _targetAngle=Mathf.Rad2Deg*Mathf.Atan((ob.transform.position.y-transform.position.y)/(ob.transform.position.x-transform.position.x));
		if(ob.transform.position.x-transform.position.x<0)
		{
			_targetAngle+=90;
		}else{
			_targetAngle-=90;
		}
		_targetqua=Quaternion.Euler(new Vector3(0f,0f,_targetAngle));
	}

	private void DoTimeTurn()       //随机转向
	{
		if ((timer += Time.deltaTime) > timeLineturnState) {
			RunTurn ();
			timeLineturnState = Random.Range (0.3f, 6.1f);
			timer = 0;
		} 
	}
	
	private void RunTurn()          //坦克转向
	{
		// Random.Range with integers excludes the upper bound, so this gives directions 0 to 3,
		// which can repeat the current one.
		m_dir = Random.Range (0, 4);
		SetthisDir (m_dir);
	}
	
	private void CheckFrameBound()            //检查是否碰到边界，检查是否出界
	{
		//检查左右边界
		if (transform.localPosition.x < ltPoint.x + 2f) {
			transform.localPosition = new Vector3 (ltPoint.x + 2.1f, transform.localPosition.y, transform.localPosition.z);
			RunTurn ();
		} else {
			if (transform.localPosition.x > rtPoint.x - 2f) {
				transform.localPosition = new Vector3 (rtPoint.x - 2.1f, transform.localPosition.y, transform.localPosition.z);
				RunTurn ();
			}
		}
		//检查上下边界
		if (transform.localPosition.y < ltPoint.y + 0.6f) {
			transform.localPosition = new Vector3 (transform.localPosition.x, ltPoint.y + 0.7f, transform.localPosition.z);
			RunTurn ();
		} else {

			if (transform.localPosition.y> rtPoint.y - 0.6f) {
				transform.localPosition = new Vector3 (transform.localPosition.x, rtPoint.y - 0.7f, transform.localPosition.z);
				RunTurn ();
			}
		}
	}
	
	private void InitExpoled()            //烟雾
	{
		if (Smoke) {
			float _x=0f;
			float _y=0f;
			Vector3 _vector3 = Vector3.zero;
			// Two smoke puffs are spawned within ±0.2 x and ±0.3 y of the tank. They are parented
			// to it, so they follow it until it is destroyed.
			for(int i=0;i<2;++i){
				_x=Random.Range(-0.2f,0.2f);
				_y=Random.Range(-0.3f,0.3f);
				_vector3=new Vector3(transform.position.x+_x,transform.position.y+_y,0);
				Transform nObj=Instantiate(Smoke,_vector3,Quaternion.identity) as Transform;
				nObj.parent=transform;
			}
		}
	}
	private void OnCollisionEnter2D(Collision2D  other)
	{
		if(other.gameObject.tag =="PlayerBulletTag"){			
			// m_bHit is set only on the killing hit, so later hits cannot start a second death.
			if(m_bHit == false){
				DoHiitBullet();
			}
		}
	}
	private void OnTriggerEnter2D(Collider2D other)
	{
		
		if(other.tag == "PlayerBulletTag"){
			if(m_bHit == false){
				DoHiitBullet();
			}
		} else if(other.tag == "HelpBTag"){
			if(m_bHit == false){
				// Helper hits damage the tank but pass false, so its death gives no score and
				// drops no item.
				DoHiitBullet(false);
			}
		}
	}
	void DoHiitBullet(bool scorelike=true)
	{

		// The local Life hides the field but reads the same component.
		CEnemyLife Life = GetComponent<CEnemyLife> ();
		// Life is decremented before the test, so a tank with Life 1 dies on its first hit. The
		// global enemy count falls at once, while removal waits for the coroutine.
		if ((Life.Life -= 1) <= 0) {
			CGameMain.Instance.CurrentNum--;
			m_bHit=true;
			InitExpoled();
			DoStop(2);
			StartCoroutine (DoDead(scorelike));
		} else {
			AudioSource.PlayClipAtPoint (m_audio[3], Vector3.zero);

			Child.renderer.material.color = hitColor;
			tower.renderer.material.color = hitColor;
			StartCoroutine(DoColor());
		}
	
	}
	IEnumerator DoColor()
	{
		yield return new WaitForSeconds(0.1f);
		
		Child.renderer.material.color = oldColor;
		tower.renderer.material.color = oldColor;
		
		
	}

	/// <summary>
	/// Waits a short random delay so explosion sounds from several tanks do not all start together,
	/// then waits 1.5 s before the final blast.
	/// </summary>
	private IEnumerator DoDead(bool scorelike=true)   //爆炸 
	{
		yield return new WaitForSeconds(Random.Range(0.01f,0.3f));         //延时
		AudioSource.PlayClipAtPoint (m_audio[0], Vector3.zero);                 //爆炸声 

		yield return new WaitForSeconds(1.5f);         //延时
		AudioSource.PlayClipAtPoint (m_audio[1], Vector3.zero);                 //爆炸声 
		Instantiate (Expoled, transform.position, Quaternion.identity);  //烟雾。。。
		// Unity destroys the object at the end of the frame, so transform and Life can still be
		// read in the lines below.
		Destroy (gameObject);            //销毁自己
		Instantiate(HoldEx, transform.position, Quaternion.Euler(new Vector3(0, 0, Random.Range(0.1f,359.5f))));     //随机角度
		if (scorelike){
			CGameMain.Instance.enemyId [Life.Imageid]++;
			CGameMain.Instance.Scroe += Life.score;
			CreatItem();   //掉落道具
		}
	}
	void CreatItem()
	{
		// An item is dropped only when Random.value exceeds 0.55, which is about 45% of kills.
		int _index = Random.Range (0, Things.Length);
		if (Random.value>0.55f) {
			Instantiate(Things[_index],transform.position, Quaternion.identity);
			AudioSource.PlayClipAtPoint (m_audio[2], Vector3.zero);
		}
	}
	public void EatColor()
	{
		
		Child.renderer.material.color = eatFlashColor;
		tower.renderer.material.color = eatFlashColor;
		StartCoroutine(DoEatColor());
	}
	IEnumerator DoEatColor()
	{
		yield return new WaitForSeconds(0.15f);
		
		Child.renderer.material.color = oldColor;
		tower.renderer.material.color = oldColor;
		
		
	}

	/// <summary>
	/// Stopping always zeroes timer, freezes the animation and halts the body. The chosen state
	/// then decides when movement resumes; state 2 never resumes.
	/// </summary>
	public void DoStop(int giveStop = 2)//停止移动，设置移动状态
	{
		
		timer = 0;
		anim.speed = 0;
		m_movestate = giveStop;
	
		GetComponent<Rigidbody2D>().velocity = Vector2.zero;
	}
}
