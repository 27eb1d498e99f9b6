/*
 * A turret enemy that spawns at a random height, eases its child barrel toward the player, and
 * fires bursts of bullets while the player is within 6 units. Update only aims and fires while
 * status is 0. Player bullets lower the shared CEnemyLife, and reaching zero sets status 2 and
 * starts a delayed death that plays effects, may drop an item and adds score. Burst size, pause
 * length and bullet range all come from CEnemyLife.
 */
using UnityEngine;
using System.Collections;

public class CEndlessTower : MonoBehaviour
{
    public Rigidbody2D m_Bullet;
    public Transform[] Eff;//0炮口1BOOM2掉落


    public AudioClip[] m_audio;//0.hiit1-4Boom5掉落点的声音

    public Transform[] Things;

    private float dtShoot;
    private float dtBullet;
    private float dtLook;
    private float y;
    private int status; //0准备;1射击中;2死亡
    private Quaternion qTarget = Quaternion.identity;
    /// <summary>
    /// Counts the shots fired in the current burst and goes back to 0 once it reaches enelife.Ap.
    /// </summary>
    private int shotsInBurst;//当前弹药


    private Transform trans;
    private Transform TowerTrans;
    private CEnemyLife enelife;

    private GameObject target;


    void Start()
    {
        trans = transform;
        TowerTrans = transform.FindChild("Tower0");
		enelife = GetComponent<CEnemyLife> ();
        target = GameObject.FindGameObjectWithTag("Player");

        // Picks a height between -1.3 and 1.3 and keeps the spawn x and z.
        y = Random.Range(-1.3f, 1.3f);
        trans.localPosition = new Vector3(trans.localPosition.x, y, trans.localPosition.z);
    }

    void Update()
    {
        switch (status)
        {
            case 0:
                // Both timers count down and are clamped at zero, so DoShootEvt can test them with
                // <= 0.
                if ((dtShoot -= Time.deltaTime) <= 0)
                    dtShoot = 0;
                if ((dtBullet -= Time.deltaTime) <= 0)
                    dtBullet = 0;

                if (target)
                {
                    // The aim angle is recomputed only about once per second, while Slerp eases
                    // the barrel toward it every frame.
                    if ((dtLook += Time.deltaTime) > 1)
                    {
                        GetPlayerAngle();
                        dtLook = 0;
                    }
                    TowerTrans.rotation = Quaternion.Slerp(TowerTrans.rotation, qTarget, Time.deltaTime * 15);

                    if (Vector3.Distance(trans.position, target.transform.position) < 6)
                    {
                        DoShootEvt();
                    }
                }
                else
                {
                    // The player is searched for again only while PlayerNum is not negative.
                    if (CGameMain.Instance.PlayerNum >= 0)
                    {
                        target = GameObject.FindGameObjectWithTag("Player");
                    }
                }

                break;
            case 1:
                break;
            case 2:
                break;
        }
    }

    void DoShootEvt()
    {
        // Three checks must pass: the burst pause is over, the burst is not used up, and 0.3 s
        // have passed since the last shot. With Ap = 3, the turret fires three shots 0.3 s apart
        // and then waits IntervalMax.
        if (dtShoot <= 0 && shotsInBurst < enelife.Ap && dtBullet <= 0)
        {
            DoFire();
            if (++shotsInBurst >= enelife.Ap)
            {
                shotsInBurst = 0;
                dtShoot = enelife.IntervalMax;
            }
            dtBullet = 0.3f;
        }

    }

    void DoFire()//发弹药
    {
        Rigidbody2D cloneRig = Instantiate(m_Bullet, trans.position, TowerTrans.rotation) as Rigidbody2D;
        // Moves the bullet 0.8 units along the barrel's local up axis, to its muzzle.
        cloneRig.transform.position = TowerTrans.TransformPoint(0, 0.8f, 0);
        cloneRig.GetComponent<CEnemyBullet1>().SetTimeDist(enelife.ShootDist);
        Instantiate(Eff[0], cloneRig.transform.position, Quaternion.identity);
    }

    void GetPlayerAngle()//角度转换
    {
        // Atan returns an angle between -90 and 90. The ±90 offset, chosen by which side the
        // player is on, points the barrel's up axis at the player. For a player straight to the
        // right, f = 0 - 90 = -90.
        float f = Mathf.Rad2Deg * Mathf.Atan((target.transform.position.y - trans.position.y) / (target.transform.position.x - trans.position.x));
        if (target.transform.position.x - trans.position.x < 0)
        {
            f += 90;
        }
        else
        {
            f -= 90;
        }
        qTarget = Quaternion.Euler(new Vector3(0, 0, f));
    }

    void OnCollisionEnter2D(Collision2D hit)
    {
        if (hit.gameObject.tag == "PlayerBulletTag")
        {
            DoHiitBullet();
        }
    }
	void OnTriggerEnter2D(Collider2D other)
	{	
		if(other.tag == "PlayerBulletTag" || other.tag == "HelpBTag")
		{
			DoHiitBullet();
		}
		
	}
    void DoHiitBullet()
    {
        // Once dying, the turret ignores further hits, so the death sequence cannot start twice.
        if (status == 2)
            return;
		enelife.Life--;
      if (enelife.Life <= 0)
        {	
			Transform _esp = Instantiate(Eff[1],trans.position,Quaternion.identity)as Transform;
            _esp.parent = trans;
            dtLook = 0;
            status = 2;
            StartCoroutine(DoDead());
        }
        else
        {
            enelife.AttackColor();
            AudioSource.PlayClipAtPoint(m_audio[0], trans.position);
        }
    }

    IEnumerator DoDead()
    {
        yield return new WaitForSeconds(0.8f);
        // The integer Random.Range excludes its maximum, so this picks one of clips 1 to 4.
        int i = Random.Range(1, 5);
        Destroy(gameObject);
        // The object is still usable here because Destroy takes effect only at the end of the
        // frame.
        AudioSource.PlayClipAtPoint(m_audio[i], trans.position);
        Instantiate(Eff[2], trans.position, Quaternion.identity);
        CreatItem();
		CGameMain.Instance.Scroe+=enelife.score;

    }

    void CreatItem()
    {
        // The index is picked before the 60 percent drop check.
        int i = Random.Range(0, Things.Length);
        if (Random.value > 0.4f)
        {
            Instantiate(Things[i], trans.position, Quaternion.identity);
            AudioSource.PlayClipAtPoint(m_audio[5], Vector3.zero);

        }
    }


}
