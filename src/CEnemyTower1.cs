/*
 * Drives an enemy turret that alternates between a resting phase, where hits are ignored, and a
 * firing phase that lasts twice IntervalMax. While firing, it shoots along random axis directions,
 * drawing a new one per shot, until the player comes within 4 units. It then aims a child
 * transform at the player once and fires along that fixed aim for the rest of the phase. The
 * Animator on child "EnShield" gets animstate 0 on entering a firing phase and 1 on returning to
 * rest. Damage, fire effects and the delayed death follow threshold rules like the other tower's,
 * but thresholds shrink by 0.7.
 */
using UnityEngine;
using System.Collections;

public class CEnemyTower1 : MonoBehaviour
{
    public Rigidbody2D m_Bullet;
    /// <summary>
    /// fTime is the pause after a full burst, HitTime the 0.3 s gap between shots, and fSecond the
    /// phase clock for both resting and firing.
    /// </summary>
    float fTime = 0, fSecond = 0, HitTime;
    public float bulletSp = 3.0f;
    private bool isDead;
    int iStat = 1;
    Quaternion quaAngle = Quaternion.identity;
    Transform myT;
    /// <summary>
    /// trgunT is the child "dirobj"; its rotation sets both the aim and the spawn point of
    /// player-directed shots.
    /// </summary>
    Transform trgunT;
    CEnemyLife DI;
    float FermLife = 10;
    public Transform[] Eff;
    public AudioClip[] m_audio;
    private Animator ani;
    /// <summary>
    /// Cached player object, looked up again in state 3 whenever it is missing.
    /// </summary>
    GameObject Player;
    // Use this for initialization

    void Start()
    {
        if (CGameMain.Instance.Option[10] == 0)
        {
            iStat = 0;
            Destroy(transform.parent.gameObject);
        }
        else
        {
            myT = transform;
            ani = myT.FindChild("EnShield").GetComponent<Animator>();
            trgunT = transform.FindChild("dirobj");
            DI = GetComponent<CEnemyLife>();
            SetAngle();
            FermLife = DI.Life * 0.7f;
            Player = GameObject.FindGameObjectWithTag("Player");
        }
    }

    // Update is called once per frame
    void Update()
    {
        // State 1 rests, 3 fires on axes, 4 fires at the player, 2 waits out death and 0 stays
        // idle.
        switch (iStat)
        {
            case 0:
                break;
            case 1:

                // The tower starts in state 1, so the first firing phase comes after one
                // IntervalMax of rest.
                if ((fSecond += Time.deltaTime) > DI.IntervalMax)
                {
                    SetAngle();
                    ani.SetInteger("animstate", 0);
                    fSecond = 0;
                    iStat = 3;

                }
                break;
            case 2:
                break;
            case 3:
                if ((fTime -= Time.deltaTime) <= 0)
                    fTime = 0;
                if ((HitTime -= Time.deltaTime) <= 0)
                    HitTime = 0;
                DoShootEvt();

                // fSecond carries over when state 4 is entered, so the whole firing phase, axis
                // and aimed together, ends after twice IntervalMax.
                if ((fSecond += Time.deltaTime) > DI.IntervalMax * 2)
                {
                    ani.SetInteger("animstate", 1);
                    fSecond = 0;
                    iStat = 1;
                }
                // This check runs after the phase-end check, so a player within 4 units in that
                // same frame still switches the tower to state 4, with fSecond at 0.
                if (Player)
                {
                    if (Vector3.Distance(myT.position, Player.transform.position) < 4)
                    {
                        GetPlayerAngle();
                        iStat = 4;
                    }
                }
                else
                {
                    // The player is searched for again only while PlayerNum is zero or more.
                    if (CGameMain.Instance.PlayerNum >= 0)
                        Player = GameObject.FindGameObjectWithTag("Player");
                }
                break;
            case 4:
                if ((fTime -= Time.deltaTime) <= 0)
                    fTime = 0;
                if ((HitTime -= Time.deltaTime) <= 0)
                    HitTime = 0;
                DoShootEvt2();
                if ((fSecond += Time.deltaTime) > DI.IntervalMax * 2)
                {
                    ani.SetInteger("animstate", 1);
                    fSecond = 0;
                    iStat = 1;
                }
                break;
        }

    }

    void GetPlayerAngle()
    {

        // Atan of dy/dx only spans -90 to 90 degrees, so the side test adds or subtracts 90 to
        // turn the local up axis toward the player. Example: player to the right (dx 2, dy 0)
        // gives 0 - 90 = -90, up along +x; dx -1, dy 1 gives -45 + 90 = 45, up and to the left. A
        // dx of zero gives an infinite quotient, so straight above or below still resolves to 0 or
        // -180.
        float angle = 180 / Mathf.PI * Mathf.Atan((Player.transform.position.y - myT.position.y) / (Player.transform.position.x - myT.position.x));
        if (Player.transform.position.x - myT.position.x < 0)
            angle += 90;
        else
            angle -= 90;

        trgunT.rotation = Quaternion.Euler(new Vector3(0, 0, angle));

    }

    int RAngle;


    /// <summary>
    /// Range(0, 8) yields 0 to 7 and each axis gets two values, so all four directions are equally
    /// likely; the result sets both RAngle and quaAngle.
    /// </summary>
    void SetAngle()
    {
        switch (Random.Range(0, 8))
        {
            case 0://上
            case 1:
                RAngle = 0;
                break;
            case 2://左
            case 3:
                RAngle = 90;
                break;
            case 4://下
            case 5:
                RAngle = 180;
                break;
            default:
                RAngle = 270;
                break;
        }

        quaAngle = Quaternion.Euler(0, 0, RAngle);
    }

    int iCount = 0;
    void DoShootEvt()
    {

        if (fTime <= 0 && iCount < DI.Ap && HitTime <= 0)
        {
            DoFire();
            // A new axis is drawn after every shot, so shots within one burst can go different
            // ways.
            SetAngle();
            if ((iCount += 1) >= DI.Ap)
            {
                iCount = 0;
                fTime = DI.IntervalMax;
            }
            HitTime = 0.3f;
        }
    }
    void DoShootEvt2()
    {
        // Same burst rule as DoShootEvt, but the aim stays fixed at the trgunT rotation chosen on
        // entering state 4.
        if (fTime <= 0 && iCount < DI.Ap && HitTime <= 0)
        {
            DoFire2();

            if ((iCount += 1) >= DI.Ap)
            {
                iCount = 0;
                fTime = DI.IntervalMax;
            }
            HitTime = 0.3f;
        }

    }

    void DoFire2() 
    {


        Rigidbody2D bullet = Instantiate(m_Bullet, myT.position, trgunT.rotation) as Rigidbody2D;
        // The bullet is placed 0.4 units along trgunT's local up, toward the player; no velocity
        // is set in this method.
        bullet.transform.position = trgunT.TransformPoint(0, 0.4f, 0);
        bullet.GetComponent<CEnemyBullet1>().SetTimeDist(DI.ShootDist);
        Instantiate(Eff[0], myT.position, Quaternion.identity);

    
    }

    void DoFire()
    {


        // The spawn rotation is quaAngle, but the offset below uses the tower's own transform.
        Rigidbody2D bullet = Instantiate(m_Bullet, myT.position, quaAngle) as Rigidbody2D;
        float x = 0, y = 0;
        // Velocity and a 0.3 unit offset both follow RAngle; for example, 90 gives velocity
        // (-bulletSp, 0) and an offset of (-0.3, 0) in the tower's local space.
        switch (RAngle)
        {
            case 0:
                bullet.velocity = new Vector2(0, bulletSp);
                y = 0.3f;
                break;
            case 90:
                bullet.velocity = new Vector2(-bulletSp, 0);
                x = -0.3f;
                break;
            case 180:
                bullet.velocity = new Vector2(0, -bulletSp);
                y = -0.3f;
                break;
            case 270:
                bullet.velocity = new Vector2(bulletSp, 0);
                x = 0.3f;
                break;
            default:
                break;
        }
        bullet.transform.position = myT.TransformPoint(x, y, 0);
        bullet.GetComponent<CEnemyBullet1>().SetTimeDist(DI.ShootDist);
        Instantiate(Eff[0], myT.position, Quaternion.identity);

    }



    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.tag == "PlayerBulletTag")
        {
            // Hits count only in the firing states 3 and 4, so a resting tower takes no damage.
            if (!isDead)
                if (iStat >= 3)
                    DoHiitBullet();
        }



    }


    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "PlayerBulletTag")
        {
            if (!isDead)
                if (iStat >= 3)
                    DoHiitBullet();
        }

    }

    void DoHiitBullet()
    {

        DI.Life -= 1;
        if (DI.Life <= 0)
        {
            isDead = true;
            // The death effect is parented to the tower, so it moves with it and is destroyed
            // along with it when DoDead destroys the object.
            Transform myEff = Instantiate(Eff[1], myT.position, Quaternion.identity) as Transform;
            myEff.parent = this.myT;
            fSecond = 0;
            iStat = 2;
            StartCoroutine(DoDead());

        }
        else if (DI.Life <= FermLife)
        {
            // Example with starting Life 10: FermLife starts at 7, so hits leaving 7, 4, 3 and 2
            // spawn fire as the threshold falls to 4.9, 3.43, 2.401 and 1.68.
            FermLife *= 0.7f;
            DI.AttackColor();
            initfire();
        }
        else
        {
            DI.AttackColor();
            AudioSource.PlayClipAtPoint(m_audio[0], myT.position);
        }


    }
    IEnumerator DoDead()
    {


        yield return new WaitForSeconds(1.5f);
        // m_audio needs at least five clips, since one of indices 1 to 4 plays.
        AudioSource.PlayClipAtPoint(m_audio[Random.Range(1, 5)], myT.position);
        Instantiate(Eff[2], myT.position, Quaternion.identity);
        CGameMain.Instance.Scroe += DI.score;
        Destroy(this.gameObject);

    }

    void initfire()
    {
        float x = Random.Range(-0.4f, 0.4f);
        float y = Random.Range(-0.4f, 0.4f);
        Vector3 positemp = new Vector3(myT.position.x + x, myT.position.y + y, 0);
        // Eff[3] lands within 0.4 units of the tower on each axis.
        Instantiate(Eff[3], positemp, Quaternion.identity);
    }
}
