/*
 * Drives a stationary enemy turret through a small state machine. It turns toward randomly chosen
 * headings, and only when it settles on one of the four axis headings does it fire bursts along
 * that axis before picking a new heading. Life, burst size, pause length and range come from the
 * CEnemyLife component fetched in Start, which must sit on the same object. Player bullets lower
 * that life: crossing shrinking thresholds spawns fire effects, and reaching zero starts a delayed
 * death that adds score and destroys the object. Eff needs at least four entries and m_audio at
 * least five.
 */
using UnityEngine;
using System.Collections;

public class CEnemyTower : MonoBehaviour
{
    public Rigidbody2D m_Bullet;
    /// <summary>
    /// fTime is the pause after a full burst, HitTime the 0.3 s gap between shots, and fSecond the
    /// time spent firing on the current heading.
    /// </summary>
    float fTime = 0, fSecond = 0, HitTime;
    public float bulletSp = 3.0f;
    /// <summary>
    /// SAngle is the axis heading (0, 90, 180 or 270) that DoFire maps to a velocity, while
    /// quaAngle may also hold an intermediate heading.
    /// </summary>
    int SAngle;
    private bool isDead;
    int iStat = 1;
    Quaternion quaAngle;
    Transform myT;
    CEnemyLife DI;
    /// <summary>
    /// Next life level that triggers a fire effect; Start sets it to 80% of the starting life and
    /// each crossing shrinks it by 0.8.
    /// </summary>
    float FermLife = 10;
    public float firePos = 0.6f;
    public Transform[] Eff;
    public AudioClip[] m_audio;
    // Use this for initialization

    void Start()
    {
        // With this option at zero the whole parent object is removed at the end of the frame, so
        // no other field is ever set and state 0 keeps Update off them.
        if (CGameMain.Instance.Option[10] == 0)
        {
            iStat = 0;
            Destroy(transform.parent.gameObject);
        }
        else
        {
            myT = transform;
            DI = GetComponent<CEnemyLife>();
            SetAngle();
            FermLife = DI.Life * 0.8f;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // State 1 turns, 3 fires, 2 waits out the death coroutine and 0 stays idle; 4 is never
        // assigned in this class.
        switch (iStat)
        {
            case 0:
                break;
            case 1:
                if ((fTime -= Time.deltaTime) <= 0)
                    fTime = 0;
                if ((HitTime -= Time.deltaTime) <= 0)
                    HitTime = 0;
                RotoTower();
                break;
            case 2:
                break;
            case 3:
                if ((fTime -= Time.deltaTime) <= 0)
                    fTime = 0;
                if ((HitTime -= Time.deltaTime) <= 0)
                    HitTime = 0;
                DoShootEvt();
                // After IntervalMax seconds of firing the tower picks a new heading and turns
                // again, even mid-burst; iCount is kept, so the burst resumes on the next heading.
                if ((fSecond += Time.deltaTime) > DI.IntervalMax)
                {
                    SetAngle();
                    iStat = 1;
                    fSecond = 0;
                }
                break;
            case 4:
                break;
        }

    }

    void RotoTower()
    {
        myT.rotation = Quaternion.Slerp(myT.rotation, quaAngle, Time.deltaTime * 3);
        // Within half a degree the turn ends. If the target is the axis heading, the rotation
        // snaps to it exactly and firing starts; otherwise a detour heading was reached and a new
        // one is drawn.
        if (Quaternion.Angle(myT.rotation, quaAngle) < 0.5f)
        {
            if (quaAngle == Quaternion.Euler(0, 0, SAngle))
            {
                myT.rotation = quaAngle;
                iStat = 3;
            }
            else
                SetAngle();
        }
    }

    void SetAngle()
    {
        int e = 0;
        // Range(0, 15) yields 0 to 14. Values 0 to 7 choose an axis (2 in 15 each); the other 7 in
        // 15 keep SAngle and aim up to 150 degrees to either side, so the turret sweeps before
        // settling. For example, SAngle 90 with offset -40 gives a detour target of 50.
        switch (Random.Range(0, 15))
        {
            case 0://上
            case 1:
                SAngle = 0;
                e = 0;
                break;
            case 2://左
            case 3:
                SAngle = 90;
                e = 90;
                break;
            case 4://下
            case 5:
                SAngle = 180;
                e = 180;
                break;
            case 6://右
            case 7:
                SAngle = 270;
                e = 270;
                break;
            default:
                e = Random.Range(-150, 150) + SAngle;
                break;
        }

        quaAngle = Quaternion.Euler(0, 0, e);
    }

    int iCount = 0;
    void DoShootEvt()
    {

        // Example with Ap 3: three shots about 0.3 s apart, then iCount resets and fTime holds
        // fire for IntervalMax. An Ap of zero or less never fires.
        if (fTime <= 0 && iCount < DI.Ap && HitTime <= 0)
        {
            DoFire();
            if ((iCount += 1) >= DI.Ap)
            {
                iCount = 0;
                fTime = DI.IntervalMax;
            }
            HitTime = 0.3f;
        }

    }

    void DoFire()
    {
        Rigidbody2D bullet = Instantiate(m_Bullet, myT.position, myT.rotation) as Rigidbody2D;
        switch (SAngle)
        {
            case 0:
                bullet.velocity = new Vector2(0, bulletSp);
                break;
            case 90:
                bullet.velocity = new Vector2(-bulletSp, 0);
                break;
            case 180:
                bullet.velocity = new Vector2(0, -bulletSp);
                break;
            case 270:
                bullet.velocity = new Vector2(bulletSp, 0);
                break;
            default:
                break;
        }
        // The spawn point is firePos along the tower's local up, which matches the velocity
        // because the rotation was snapped to SAngle before firing.
        bullet.transform.position = myT.TransformPoint(0, firePos, 0);
        bullet.GetComponent<CEnemyBullet>().SetTimeDist(DI.ShootDist);

        Instantiate(Eff[0], bullet.transform.position, Quaternion.identity);

    }



    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.tag == "PlayerBulletTag")
        {
            if (!isDead)
                DoHiitBullet();
        }



    }


    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "PlayerBulletTag")
        {
            if (!isDead)
                DoHiitBullet();
        }

    }

    void DoHiitBullet()
    {

        // Example with starting Life 10: FermLife starts at 8, so hits leaving 8, 6 and 5 spawn
        // fire as the threshold falls to 6.4, 5.12 and 4.096. Hits leaving 9 or 7 play m_audio[0].
        DI.Life -= 1;
        if (DI.Life <= 0)
        {
            // isDead blocks further hits while the 1.5 s death delay runs.
            isDead = true;
            Instantiate(Eff[1], myT.position, Quaternion.identity);
            fSecond = 0;
            iStat = 2;
            StartCoroutine(DoDead());

        }
        else if (DI.Life <= FermLife)
        {
            FermLife *= 0.8f;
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
        // Random.Range with ints excludes the upper bound, so one of m_audio[1] to m_audio[4]
        // plays.
        AudioSource.PlayClipAtPoint(m_audio[Random.Range(1, 5)], myT.position);
        Instantiate(Eff[2], myT.position, Quaternion.identity);
        CGameMain.Instance.Scroe += DI.score;
        // Only this object is destroyed here, unlike Start, which removes the parent.
        Destroy(this.gameObject);

    }

    void initfire()
    {
        // The fire effect lands within 0.4 units of the tower on each axis, at z 0.
        float x = Random.Range(-0.4f, 0.4f);
        float y = Random.Range(-0.4f, 0.4f);
        Vector3 positemp = new Vector3(myT.position.x + x, myT.position.y + y, 0);
        Instantiate(Eff[3], positemp, Quaternion.identity);
    }



}
