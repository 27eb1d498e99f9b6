/*
 * Runs the player's unit: it slides in from the left with its collider off, then, once playable,
 * moves by joystick input, stays inside a fixed rectangle and fires whichever of six weapons is
 * selected. Update counts down the shared timers, calls DoFireEvt each frame while the fire button
 * is held, then applies the movement and the bounds clamp. Every weapon except the mine uses the
 * same burst rule: up to PlayerAp shots 0.2 s apart, then a 1.4 s cooldown. Ammo counts live on
 * CGameMain.Instance, and each spend updates a GUI text slot. Handlers for joystick and button
 * events, added in OnEnable, fill moveX/moveY and isFiring.
 */
using UnityEngine;
using System;

public class CEndlessplayer : MonoBehaviour
{
	public Rigidbody2D[] m_Bullet;
	public Transform[] Eff;
	public AudioClip[] m_audio;
	
	float moveSpeed = 1.0f;   //移動速度
	float bulletSpeed = 4.0f;  //發射物的速度
	/// <summary>
	/// Local y of the SelectObj marker. It moves up 0.5 on each weapon switch and returns to -0.37
	/// once it passes 2.13.
	/// </summary>
	float selectY = -0.37f;
	/// <summary>
	/// Half-size of the rectangle the local position is clamped to. State 0 also ends once x passes
	/// -boundX.
	/// </summary>
	float boundX = 2.6f;
	float boundY = 2.1f;

	private Animator animator;
	private Transform thisTransform;
	private Transform tower;
	private Transform selectObj;
	/// <summary>
	/// 0 means sliding in and 1 means playable. Update does nothing in 2 or 3. The button handlers
	/// act only in state 1.
	/// </summary>
	private int state = 0;
	/// <summary>
	/// Selected weapon, 0 to 5. It picks the m_Bullet prefab, the DoFireEvt branch and the tower
	/// image.
	/// </summary>
	private int bulletId = 0;

	/// <summary>
	/// Shots fired in the current burst. It resets on reaching PlayerAp, or after 1.4 s with no
	/// firing.
	/// </summary>
	private	int fireCount = 0;
	private float moveX = 0.0f;
	private float moveY = 0.0f;
	/// <summary>
	/// fireCooldown is the 1.4 s pause after a full burst (0.8 s after a mine). fireInterval is the
	/// 0.2 s gap between shots in a burst.
	/// </summary>
	private float fireCooldown = 0.0f;
	private	float fireInterval = 0.0f;
	private float idleTime = 0.0f;
	/// <summary>
	/// Shared by weapon switching (0.3 s) and the air strike (1.0 s), so each blocks the other.
	/// </summary>
	private float switchCooldown = 0.0f;
	bool isFiring = false;

	// Use this for initialization
	void Start () 
	{		
		animator = GetComponent<Animator>();	
		
		animator.speed = 2.0f;
		
		thisTransform = transform;	
		tower = thisTransform.FindChild("Tower");
		// GameObject.Find returns null when no object has this name, so .transform would throw
		// here.
		selectObj = GameObject.Find("SelectObj").transform;
		moveSpeed = CGameMain.Instance.MoveSpeed;
	}
	
	void Update()
	{
		switch (state)
		{
		// The collider is turned on only when the unit reaches the left bound, so it can't be hit
		// while sliding in.
		case 0:
			thisTransform.Translate(Vector3.right * 2.0f * Time.deltaTime);
			if (thisTransform.localPosition.x > -boundX)
			{
				gameObject.collider2D.enabled = true;
				state = 1;
			} 
			break;
		case 1:
			// Each timer is clamped at zero, so the checks against <= 0 keep passing after it
			// expires.
			if ((fireCooldown -= Time.deltaTime) <= 0.0f)
				fireCooldown = 0.0f;
			if ((switchCooldown -= Time.deltaTime) <= 0.0f)
				switchCooldown = 0.0f;
			if ((fireInterval -= Time.deltaTime) <= 0.0f)
				fireInterval = 0.0f;		
			// While the button is held, DoFireEvt runs every frame and its own timers limit the
			// rate. After 1.4 s without holding it, any partial burst is cleared, so the next
			// press starts a full burst.
			if (isFiring)
			{
				DoFireEvt();
			}
			else if ((idleTime += Time.deltaTime) > 1.4f)
			{
				fireCount = 0;
				idleTime = 0.0f;	
			}
		
			// Moving before clamping means the unit never ends a frame outside the rectangle.
			DoMove();			
			CheckFrameBound();
			break;	
		case 2:
			break;
		case 3:
			break;
		}
	}

	/// <summary>
	/// Keyboard controls: the axes set the movement, J fires once per press, K switches weapon and
	/// U calls the air strike.
	/// </summary>
	void InputThisEvt()
	{
		moveX = Input.GetAxis("Horizontal") * moveSpeed * Time.deltaTime;
		moveY = Input.GetAxis("Vertical") * moveSpeed * Time.deltaTime;
		
		if (Input.GetKeyDown(KeyCode.J))
		{
			DoFireEvt();
		}
		else if ((idleTime += Time.deltaTime) > 1.4f)
		{
			fireCount = 0;
			idleTime = 0.0f;	
		}
		
		if (Input.GetKeyDown(KeyCode.K))
		{
			ChangeBulletId();		
		}
		else if (Input.GetKeyDown(KeyCode.U))
		{
			AireHelp();		
			
		}
	}
	
	/// <summary>
	/// Gated by switchCooldown. Each switch moves to the next weapon, updates the tower image,
	/// spawns the Eff[3] effect as a child of the unit, moves or hides the marker and plays
	/// m_audio[7].
	/// </summary>
	void ChangeBulletId()
	{
		if (switchCooldown <= 0.0f)
		{
			if ((selectY += 0.5f) > 2.13f)
			{
				selectY = -0.37f;	
			}
			
			// Pre-increment, then wrap. For example, 5 becomes 6 % 6 = 0.
			bulletId = (++bulletId) % 6;
			
			CheckTowerImage();
			((Transform)Instantiate(Eff[3], thisTransform.position, thisTransform.rotation)).parent = thisTransform;
			
			if (bulletId > 0)
			{
				selectObj.renderer.enabled = true;		
				selectObj.localPosition = new Vector3(selectObj.localPosition.x,selectY,0.0f);
			}
			else
				selectObj.renderer.enabled = false;
			
			AudioSource.PlayClipAtPoint(m_audio[7],Vector3.zero);
			switchCooldown = 0.3f;
		}	
	}
	
	/// <summary>
	/// Weapon n shows tower image 2n + 1, so weapon 0 shows 1 and weapon 5 shows 11.
	/// </summary>
	void CheckTowerImage()
	{
		switch (bulletId)
		{
		case 0:
			CheckDirImage(1);
			break;
		case 1:
			CheckDirImage(3);
			break;
		case 2:
			CheckDirImage(5);
			break;
		case 3:
			CheckDirImage(7);
			break;
		case 4:
			CheckDirImage(9);
			break;
		case 5:		
			CheckDirImage(11);
			break;
		}
	}
	
	void CheckDirImage(int id)
	{
		tower.GetComponent<CPlayerTowerCtrl>().SetImage(id);			
	}
	
	void DoFireEvt()
	{
		switch (bulletId)
		{	
		case 0:
			DoShoot();
			break;
		case 1:
			// The mine needs only MineNum and fireCooldown, with no burst or interval. It drops at
			// a random local offset and takes SetId instead of a range.
			if (CGameMain.Instance.MineNum > 0 && fireCooldown <= 0.0f) 
			{  
				AudioSource.PlayClipAtPoint(m_audio[1], thisTransform.position);
				float fx = UnityEngine.Random.Range(-0.3f, 0.3f);
				float fy = UnityEngine.Random.Range(-0.2f, -1.1f);
				CGameMain.Instance.MineNum --;	
				CGameMain.Instance.SetGuiText(3, CGameMain.Instance.MineNum);
				Rigidbody2D clone = (Instantiate(m_Bullet[bulletId],thisTransform.TransformPoint(fx,fy,0.0f), Quaternion.identity)) as Rigidbody2D;	
				clone.GetComponent<CPlayerBullet>().SetId(bulletId);
				fireCooldown = 0.8f;		
			}
			break;
		case 2:
			// && short-circuits, so no shot is tried when TurnNum is 0. Ammo is spent only when
			// DoSuperShoot reports that it fired. Case 3 passes 2 to get the Eff[2] muzzle effect.
			if (CGameMain.Instance.TurnNum >0  && DoSuperShoot() )
			{			
				AudioSource.PlayClipAtPoint(m_audio[2], thisTransform.position);
				CGameMain.Instance.TurnNum--;	
				CGameMain.Instance.SetGuiText(6, CGameMain.Instance.TurnNum);
			}
			break;
		case 3:
			if (CGameMain.Instance.SplashNum > 0 && DoSuperShoot(2) )
			{				
				AudioSource.PlayClipAtPoint(m_audio[3], thisTransform.position);
				CGameMain.Instance.SplashNum--;
				CGameMain.Instance.SetGuiText(4, CGameMain.Instance.SplashNum);
			}
			break;
		case 4:
			if (CGameMain.Instance.FlyNum > 0)
			{
				// This uses the same gate as DoShoot. idleTime is reset even when the gate blocks
				// the shot, but only while FlyNum is above zero.
				if (fireCooldown <= 0.0f && fireCount < CGameMain.Instance.PlayerAp && fireInterval <= 0.0f)
				{					
					AudioSource.PlayClipAtPoint(m_audio[4], thisTransform.position);
				
					CGameMain.Instance.FlyNum --;
					CGameMain.Instance.SetGuiText(5, CGameMain.Instance.FlyNum);
				
					Rigidbody2D clone = (Instantiate(m_Bullet[bulletId],thisTransform.TransformPoint(0.0f,0.7f,0.0f), thisTransform.rotation)) as Rigidbody2D;	
					// Range is 1.5 × ShootDist. The laser in case 5 uses 1 × ShootDist.
					clone.GetComponent<CPlayerBullet>().SetTimeDist(CGameMain.Instance.ShootDist * 1.5f,bulletId);
					
					Instantiate(Eff[2], clone.transform.position, Quaternion.identity);	
				
					// With PlayerAp = 3, for example, three shots go out 0.2 s apart, then nothing
					// fires for 1.4 s.
					if ((++fireCount) >= CGameMain.Instance.PlayerAp)
					{
						fireCount = 0;
						fireCooldown = 1.4f;		
					}	
					
					fireInterval = 0.2f;
				}
				idleTime = 0.0f;
			}
			break;
		case 5:
			if (CGameMain.Instance.LaseNum > 0)
			{
				if (fireCooldown <= 0.0f && fireCount < CGameMain.Instance.PlayerAp && fireInterval <= 0.0f)
				{
				
					AudioSource.PlayClipAtPoint(m_audio[5], thisTransform.position);
				
					CGameMain.Instance.LaseNum --;
					CGameMain.Instance.SetGuiText(7, CGameMain.Instance.LaseNum);
				
					Rigidbody2D clone = (Instantiate(m_Bullet[bulletId],thisTransform.TransformPoint(0.0f,0.5f,0.0f), thisTransform.rotation)) as Rigidbody2D;	
					clone.GetComponent<CPlayerBullet>().SetTimeDist(CGameMain.Instance.ShootDist, bulletId);
					
					Instantiate(Eff[1], clone.transform.position, Quaternion.identity);	
				
					if ((++fireCount) >= CGameMain.Instance.PlayerAp)
					{
						fireCount = 0;
						fireCooldown = 1.4f;	
					}	
					fireInterval = 0.2f;								
				}	
				
				idleTime = 0.0f;
			}	
			break;		
		}
	}
	
	/// <summary>
	/// Weapon 0 has no ammo count, so it is limited only by the burst timers.
	/// </summary>
	void DoShoot()
	{		
		if (fireCooldown <= 0.0f && fireCount < CGameMain.Instance.PlayerAp && fireInterval <= 0.0f)
		{
			AudioSource.PlayClipAtPoint(m_audio[0], thisTransform.position);
			
			
			DoFire(CGameMain.Instance.ShootDist);
			if ((++fireCount) >= CGameMain.Instance.PlayerAp)
			{
				fireCount = 0;
				fireCooldown = 1.4f;		
			}
			
			fireInterval = 0.2f;
		}
		idleTime = 0.0f;			
	}

	/// <summary>
	/// Returns whether a shot went out, so the caller spends ammo only then. id picks only the Eff
	/// entry.
	/// </summary>
	bool DoSuperShoot(int id = 0)
	{
		bool fired = false;
		if (fireCooldown <= 0.0f && fireCount < CGameMain.Instance.PlayerAp && fireInterval <= 0.0f)
		{
			DoFire(CGameMain.Instance.ShootDist * 1.5f,id);
			fired = true;	
			
			if ((++fireCount) >= CGameMain.Instance.PlayerAp)
			{
				fireCount = 0;
				fireCooldown = 1.4f;		
			}
			
			fireInterval = 0.2f;			
		}	
		idleTime = 0.0f;
		return fired;
	}
	
	/// <summary>
	/// The prefab comes from bulletId. id only picks the muzzle effect. The velocity is set in
	/// world space along +x, whatever the rotation, and the bullet is then placed 0.5 up in local
	/// space.
	/// </summary>
	void DoFire(float fDist, int id = 0)
	{
		Rigidbody2D clone = (Instantiate(m_Bullet[bulletId],thisTransform.position, thisTransform.rotation)) as Rigidbody2D;	
		clone.velocity = new Vector2(bulletSpeed, 0.0f);
		
		clone.transform.position = thisTransform.TransformPoint(0.0f,0.5f,0.0f);
		clone.GetComponent<CPlayerBullet>().SetTimeDist(fDist, bulletId);
		
		Instantiate(Eff[id], clone.transform.position, Quaternion.identity);	
		
	}

	/// <summary>
	/// Clamps local x to [-boundX, boundX] and local y to [-boundY, boundY], one axis at a time.
	/// </summary>
	void CheckFrameBound()
	{
		
		if (thisTransform.localPosition.x < -boundX)
		{
			thisTransform.localPosition = new Vector3(-boundX,thisTransform.localPosition.y,thisTransform.localPosition.z);
		}
		else if (thisTransform.localPosition.x > boundX)
		{
			thisTransform.localPosition = new Vector3(boundX,thisTransform.localPosition.y,thisTransform.localPosition.z);	
		}	
		
		
		if (thisTransform.localPosition.y < -boundY)
		{
			thisTransform.localPosition = new Vector3(thisTransform.localPosition.x,-boundY,thisTransform.localPosition.z);
		}
		else if (thisTransform.localPosition.y > boundY)
		{
			thisTransform.localPosition = new Vector3(thisTransform.localPosition.x,boundY,thisTransform.localPosition.z);	
		}
	}
	
	/// <summary>
	/// moveX/moveY are already per-frame steps, scaled by deltaTime when the input was read. They
	/// stay set until OnJoystickMoveEnd zeroes them.
	/// </summary>
	void DoMove()
	{	
		thisTransform.Translate(moveX, moveY, 0.0f);	
	}

	/// <summary>
	/// pt is reassigned in each pass, so each x builds on the one before. With the camera at x 0
	/// and every tx at 1, the spawns fall at -0.5, 0.5 and 3.0, each 0.9–1.5 below -boundY.
	/// </summary>
	void AireHelp()
	{
		if (switchCooldown <= 0.0f && CGameMain.Instance.AirBoomNum > 0)
		{
			Vector3 pt = Camera.main.transform.position;
			float tx = 0.0f;
			float ty = 0.0f;
			for(int i = - 1; i < 2 ; i ++ )
			{
				tx = UnityEngine.Random.Range(0.5f, 1.5f);
				ty = UnityEngine.Random.Range(0.9f, 1.5f);
				
				pt = new Vector3(i * 1.5f + pt.x + tx, -boundY - ty, 0.0f);
				Instantiate(Eff[5], pt, Quaternion.identity);	
			}		
			
			AudioSource.PlayClipAtPoint(m_audio[9],Vector3.zero);
			AudioSource.PlayClipAtPoint(m_audio[10],Vector3.zero);
			
			CGameMain.Instance.AirBoomNum --;
			CGameMain.Instance.SetGuiText(9, CGameMain.Instance.AirBoomNum);
			
			switchCooldown = 1.0f;		

		}
	}
	
	public void SetThisstate(int val)
	{
		state = val;	
	}	

	public void SetAnimSpeed(float fValue)
	{
		animator.speed = fValue;
	}

	/// <summary>
	/// Held joystick steps keep the old speed until the next move event.
	/// </summary>
	public void SetSpeed()
	{
		moveSpeed = CGameMain.Instance.MoveSpeed;
	}
	
	/// <summary>
	/// Removing a newly built delegate in OnDisable works because delegates compare equal by target
	/// and method.
	/// </summary>
	void OnEnable()
	{
		EasyJoystick.On_JoystickMove += new EasyJoystick.JoystickMoveHandler(OnJoystickMove);
		EasyJoystick.On_JoystickMoveEnd += new EasyJoystick.JoystickMoveEndHandler(OnJoystickMoveEnd);
		
		EasyButton.On_ButtonDown += new EasyButton.ButtonDownHandler(On_ButtonDown);
		EasyButton.On_ButtonPress += new EasyButton.ButtonPressHandler(On_ButtonPress);
		EasyButton.On_ButtonUp += new EasyButton.ButtonUpHandler(On_ButtonUp);	
	}
	void OnJoystickMoveEnd (MovingJoystick move)
	{
		moveX = 0f;
		moveY = 0f;
	}

	/// <summary>
	/// This converts stick deflection into this frame's step. DoMove reuses that step until the
	/// next event.
	/// </summary>
	void OnJoystickMove (MovingJoystick move)
	{
		moveX = move.joystickAxis.x * moveSpeed * Time.deltaTime;
		moveY = move.joystickAxis.y * moveSpeed * Time.deltaTime;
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
	
	/// <summary>
	/// Ignored while paused (timeScale 0) or outside state 1.
	/// </summary>
	void On_ButtonDown(string buttonName)
	{		
		if (Time.timeScale > 0 && state == 1)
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
				break;	
			}
		}
	}

	void On_ButtonPress(string buttonName)
	{
		if (Time.timeScale > 0 && state == 1)
		{				
			if (buttonName == "BtnFire")
			{
				isFiring = true;	
			}		
		}
	}
	
	/// <summary>
	/// Clears isFiring whatever the state or timeScale, so releasing during a pause still stops the
	/// firing.
	/// </summary>
	void On_ButtonUp(string buttonName)
	{
		if (buttonName == "BtnFire")
		{
			isFiring = false;	
		}
	}
}
