/*
 * Runs one boss turret as a small state machine. It turns toward randomly picked angles, and fires
 * bursts once it settles on its firing angle. Player hits lower the shared CEnemyLife health, and
 * each 80% threshold it crosses makes the parent CBoss1 call initfire twice. At zero health it
 * spawns effects and counts itself out of CGameMain; after a delay it adds score, notifies the
 * parent and destroys itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CBossTower : MonoBehaviour 
{
	public Rigidbody2D m_Bullet;
	public Transform[] Eff;
	public float bulletSp = 3f;
	public float firePos = 0.6f;
	
	float time;
	float t;
	float timer;
	float LastLife = 10f;
	int num = 0;
	bool dead = false;
	public int fireAngle = 180;
	Quaternion angle;
	Transform m_transform;
	CEnemyLife elife;
	public AudioClip[] m_audio;
	
	/// <summary>
	/// Update states: 1 turns toward angle, 3 fires for IntervalMax seconds then goes back to 1, 4
	/// waits 20 seconds then goes to 1, and 0 and 2 do nothing.
	/// </summary>
	int doevt = 1;
	public bool rnded;
	
	void Start () {
		m_transform = transform;
		elife = GetComponent<CEnemyLife>();
		SetAngle();
		LastLife = elife.Life*0.8f;
	}
	
	void Update () {
		switch(doevt)
		{
			case 0:
				break;
			case 1:
				time -= Time.deltaTime;
				if(time <= 0)
				{
					time = 0;
				}
				t -= Time.deltaTime;
				if(t <= 0)
				{
					t = 0;
				}
				RotoTower();
				break;
			case 2:
				break;
			case 3:
				time -= Time.deltaTime;
				if(time <= 0)
				{
					time = 0;
				}
				t -= Time.deltaTime;
				if(t <= 0)
				{
					t = 0;
				}
				DoShootEvt();
				timer += Time.deltaTime;
				if(timer > elife.IntervalMax)
				{
					SetAngle();
					doevt = 1;
					timer = 0f;
				}
				break;
			case 4:
				timer += Time.deltaTime;
				if(timer > 20f)
				{
					doevt = 1;
					timer = 0f;
				}
				break;
		}
	}
	
	void RotoTower()
	{
		m_transform.rotation= Quaternion.Slerp(m_transform.rotation,angle,Time.deltaTime*3); 
		if(Quaternion.Angle(m_transform.rotation,angle)<0.5f)
		{
			// Only reaching the firing angle itself starts shooting, with the rotation snapped
			// exactly; arriving at any other target just picks a new one.
			if(angle == Quaternion.Euler(0f,0f,fireAngle))
			{
				m_transform.rotation = angle;
				doevt = 3;
			}
			else
			{
				SetAngle();
			}
		}
	}
	
	void SetAngle()
	{
		// Gives 0..9. Values 6..9 (four in ten) aim at fireAngle; 0..5 add an offset in -150..149,
		// so 180 + (-40) aims at 140 degrees.
		int point = Random.Range(0,10);
		int targetAngle = 0;
		if(point > 5)
		{
			if(rnded)
			{
				switch(point)
				{
					case 6:
						fireAngle = 0;
						break;
					case 7:
						fireAngle = 90;
						break;
					case 8:
						fireAngle = 180;
						break;
					case 9:
						fireAngle = 270;
						break;
				}
			}
			targetAngle = fireAngle;
		}
		else
		{
			targetAngle = Random.Range(-150,150) + fireAngle;
		}
		angle = Quaternion.Euler(0f,0f,targetAngle);
	}
	
	void DoShootEvt()
	{
		// Shots are 0.3 s apart. After Ap shots, num resets and time blocks firing for
		// IntervalMax, so Ap 3 gives three quick shots and then a pause.
		if(time <= 0f && num < elife.Ap && t <= 0f)
		{
			DoFire();
			num++;
			if(num >= elife.Ap)
			{
				num = 0;
				time = elife.IntervalMax;
			}
			t = 0.3f;
		}
	}
	
	void DoFire()
	{
		Rigidbody2D esb = Instantiate(m_Bullet,m_transform.position,m_transform.rotation) as Rigidbody2D;
		// For the four axis angles, velocity runs along the turret's local up (90 gives -x); any
		// other fireAngle leaves velocity as instantiated.
		switch(fireAngle)
		{
			case 0:
				esb.velocity = new Vector2(0,bulletSp);
				break;
			case 90:
				esb.velocity = new Vector2(-bulletSp,0);
				break;
			case 180:
				esb.velocity = new Vector2(0,-bulletSp);
				break;
			case 270:
				esb.velocity = new Vector2(bulletSp,0);
				break;
		}
		esb.transform.position = m_transform.TransformPoint(0f,firePos,0f);
		esb.GetComponent<CEnemyBullet>().SetTimeDist(elife.ShootDist);
		Instantiate(Eff[0],esb.transform.position,Quaternion.identity);
	}
	
	void InitExpoled()
	{
		Transform boom =  Instantiate(Eff[1],m_transform.position,Quaternion.identity) as Transform;
		boom.parent = m_transform.parent;
	}
	
	void OnCollisionEnter2D(Collision2D other)
	{
		if(other.gameObject.tag == "PlayerBulletTag" && !dead)
		{
			DoHiitBullet();
		}
	}
	void OnTriggerEnter2D(Collider2D other)
	{
		if(other.tag == "PlayerBulletTag" && !dead)
		{
			DoHiitBullet();
		}
		else if(other.tag == "HelpBTag"&& !dead)
		{	
			DoHiitBullet();
		}
	}
	
	void DoHiitBullet()
	{
		elife.Life -- ;
		if(elife.Life <= 0)
		{
			CGameMain.Instance.CurrentNum --;
			dead = true;
			InitExpoled();
			timer = 0f;
			doevt = 2;
			StartCoroutine(DoDead());
		}
		else if(elife.Life <= LastLife)
		{
			// With starting Life 10 the threshold is 8; the hit that reaches 8 lands here and
			// lowers the threshold to 6.4.
			LastLife *= 0.8f;
			elife.AttackColor();
			for(int i=0 ; i<2 ; i++)
			{
				transform.parent.GetComponent <CBoss1>().initfire();
			}
		}
		else
		{
			elife.AttackColor();
			AudioSource.PlayClipAtPoint(m_audio[0],m_transform.position);
		}
	}
	
	IEnumerator DoDead()
	{
		yield return new WaitForSeconds(1.5f);
		// Picks index 1..6, so m_audio needs at least seven clips.
		AudioSource.PlayClipAtPoint(m_audio[Random.Range(1,7)],m_transform.position);
		Transform boom =  Instantiate(Eff[2],m_transform.position,Quaternion.identity) as Transform;
		boom.parent = m_transform.parent;
		CGameMain.Instance.Scroe += elife.score;
		transform.parent.GetComponent <CBoss1>().CheckDead();
		Destroy(gameObject);
	}
	
	/// <summary>
	/// Sets this turret's state (2, which idles it, by default) and passes 4 to the parent's
	/// DoStop.
	/// </summary>
	public void DoStop(int state = 2)
	{
		timer = 0f;
		doevt = state;
		transform.parent.GetComponent<CBoss1>().DoStop(4);
	}
}
