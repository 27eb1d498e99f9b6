/*
 * Drives an enemy plane through an integer state machine run from Update and FixedUpdate. It first
 * flies in from a screen edge at the velocity SetthisDir gives, then patrols by turning at random
 * and firing volleys, clamped to screen bounds read from CGameMain in Awake. With Fllow set, a
 * nearby player makes it aim, dash to that spot, circle it while firing, then leave for a random
 * point and resume patrol. Hits reduce CEnemyLife.Life, and the last one stops the plane, makes
 * smoke and schedules the explosion, removal and scoring.
 */
using UnityEngine;
using System.Collections;

public class CEnemyPlane : MonoBehaviour {
    public Rigidbody2D m_Bullet;
    public Transform Eff;
    /// <summary>
    /// Fllow also picks the weapon: DoFire2 (bullet needs CEnemyBullet1) instead of DoFire (needs
    /// CEnemyBullet).
    /// </summary>
    public bool Fllow;
    public Transform Expoled;
    public Transform Smoke;
    /// <summary>
    /// Indexes 0, 1 and 2 are played: lethal hit, final explosion, non-lethal hit, so at least
    /// three clips are needed.
    /// </summary>
    public AudioClip[] m_audio;
    private Animator anim;
    public float bulletSp = 3f;
    public float firePos = 0.6f;
    /// <summary>
    /// fireTimer counts down the pause between volleys, intervalTimer the 0.3 s gap between shots
    /// within one; turnTimer is reused per state for patrol turns and circling length.
    /// </summary>
    private float fireTimer;
    private float intervalTimer;
    private float turnTimer;
    private float turnInterval;

    //人工智能;
    private int aiState = 0;
    private bool ishit = false;
    private int circleSpeed = 50;
    private int shootMax = 6;
    private int attackNum;
    /// <summary>
    /// Direction index as SetthisDir moves it: 0 up, 1 down, 2 left, 3 right.
    /// </summary>
    private int selfdir;

    private Transform m_transform;
    private Vector3 screenLpt;
    private Vector3 screenRpt;
    private Vector3 playerpt = Vector3.zero;
    private Quaternion newRotator = Quaternion.identity;
    private GameObject player;
    private CEnemyLife enemylife;

    /// <summary>
    /// CGameMain.Instance must already exist here, since the screen corners are cached once.
    /// </summary>
    void Awake() {
        anim = GetComponent<Animator>();
        m_transform = transform;
        screenLpt = CGameMain.Instance.GetScreenLpt();
        screenRpt = CGameMain.Instance.GetScreenRpt();
        enemylife = GetComponent<CEnemyLife>();
    }

    void Start() {
        // shootMax doubles as the upper bound for turn intervals and the circling period.
        turnInterval = Random.Range(0.2f, shootMax);
        if (Fllow)
        {
            player = GameObject.FindGameObjectWithTag("Player");
        }
    }

    /// <summary>
    /// A dir outside 0–3 is still stored but leaves rotation and velocity unchanged.
    /// </summary>
    public void SetthisDir(int dir)
    {
        selfdir = dir;
        switch (dir)
        {
            case 0:
                m_transform.rotation = Quaternion.identity;
                rigidbody2D.velocity = new Vector2(0f, enemylife.speed);
                break;
            case 1:
                m_transform.rotation = Quaternion.Euler(0f, 0f, 180f);
                rigidbody2D.velocity = new Vector2(0f, -enemylife.speed);
                break;
            case 2:
                m_transform.rotation = Quaternion.Euler(0f, 0f, 90f);
                rigidbody2D.velocity = new Vector2(-enemylife.speed, 0f);
                break;
            case 3:
                m_transform.rotation = Quaternion.Euler(0f, 0f, 270f);
                rigidbody2D.velocity = new Vector2(enemylife.speed, 0f);
                break;
        }
    }

    // Update is called once per frame
    void Update() {
        // States: 0 entering, 1 patrol, 2 stopped (DoStop), 3 turning to aim, 4 dash, 5 circling,
        // 6 leaving.
        switch (aiState) { 
            case 0:
                break;
            case 1:
                // Timers are clamped at zero so DoShootEvt's <= 0 checks pass once the wait is
                // over.
                if ((fireTimer -= Time.deltaTime) <= 0) {
                    fireTimer = 0f;
                }
                if ((intervalTimer-=Time.deltaTime)<=0) {
                    intervalTimer = 0f;
                }

                DoTimeTurn() ;
                DoShootEvt() ;

                if (Fllow)
                {
                    if (player)
                    {
                        // Within 4.5 units the plane freezes, stores the player's position as the
                        // dash target and starts turning toward it.
                        if (Vector3.Distance(m_transform.position, player.transform.position) < 4.5f)
                        {
                            playerpt = player.transform.position;
                            rigidbody2D.velocity = Vector2.zero;
                            GetPlayerAngle();
                            turnTimer = 0f;
                            aiState = 3;
                        }
                    }
                    else {
                        // While no player is found the chase cannot start; the search runs only
                        // when PlayerNum is not negative.
                        if(CGameMain.Instance.PlayerNum>=0) 
                           player = GameObject.FindGameObjectWithTag("Player");
                    }
                
                }
               break;
            case 2:
               break; 
            case 3:
               SetRotation();
               break;
            case 4:
               DoMove();
               if ((fireTimer -= Time.deltaTime) <= 0)
               {
                   fireTimer = 0f;
               }
               if ((intervalTimer -= Time.deltaTime) <= 0)
               {
                   intervalTimer = 0f;
               }
               DoShootEvt();
               break;
            case 5:
               DoRotoMove();
               if ((fireTimer -= Time.deltaTime) <= 0)
               {
                   fireTimer = 0f;
               }
               if ((intervalTimer -= Time.deltaTime) <= 0)
               {
                   intervalTimer = 0f;
               }
               DoShootEvt();
               // Circling ends after IntervalMax + shootMax + 3 seconds, e.g. 3 + 2 + 3 = 8 s;
               // shootMax changes in DoRotoMove, so the limit moves.
               if ((turnTimer += Time.deltaTime) > enemylife.IntervalMax + shootMax + 3)
               {
                   // The exit point lies 2 units inside the bounds horizontally and 0.5
                   // vertically.
                   float temx = Random.Range(screenLpt.x + 2, screenRpt.x - 2);
                   float temy = Random.Range(screenLpt.y + 0.5f, screenRpt.y - 0.5f);
                   playerpt = new Vector3(temx, temy, 0);
                   GetOldAngle();
                   m_transform.rotation = newRotator;
                   aiState = 6;
                   turnTimer = 0f;
               }
               break;
            case 6:
               // Flies along local up, already aimed at playerpt, at 3 units/s. Velocity stays
               // zero from the chase, so patrol resumes still until the next RunTurn.
               m_transform.Translate(Vector3.up * Time.deltaTime * 3);
               if (Vector3.Distance(m_transform.position, playerpt) < 0.3f)
               {
                   aiState = 1;
               }
               break; 

        }
    
    }

    /// <summary>
    /// Only the entering and patrol states are bound-checked; the chase states move freely.
    /// </summary>
    void FixedUpdate() {   
        switch (aiState)
        {
            case 0:
               CheckthisOnMap();
               break;
            case 1:
               CheckFrameBound();
               break;
        }
    
    }

    /// <summary>
    /// Dashes at 4 units/s toward the stored point and starts circling within 1.8 units; losing the
    /// player drops back to patrol.
    /// </summary>
    void DoMove() {
        m_transform.Translate(Vector3.up * Time.deltaTime * 4) ;
        if (player)
        {
            if (Vector3.Distance(m_transform.position, playerpt) < 1.8f)
            {
                aiState = 5;
            }
        }
        else { 
            aiState = 1 ;
        }
    }

    void DoRotoMove() {
        if (player)
        {
            // circleSpeed is the circling speed in degrees per second; its sign sets the direction.
            m_transform.RotateAround(playerpt, Vector3.forward, Time.deltaTime * circleSpeed);
            // The orbit centre stays the stored point, but the nose is eased toward the player's
            // current position.
            GetPlayerAngle();
            m_transform.rotation = Quaternion.Slerp(m_transform.rotation, newRotator, Time.deltaTime * 5);
        }
        else
        {
            aiState = 1;
        }
        // After each shootMax seconds the orbit reverses, and the next period is 1–3 s (integer
        // Range excludes 4).
        if ((turnInterval += Time.deltaTime) > shootMax)
        {
            shootMax = Random.Range(1, 4);
            turnInterval = 0f;
            circleSpeed *= -1;
        }
    
    }

    /// <summary>
    /// Remains in state 3 until the rotation is within 0.5° of the aim, then dashes.
    /// </summary>
    void SetRotation() {
        m_transform.rotation = Quaternion.Slerp(m_transform.rotation, newRotator, Time.deltaTime * 3);
        if(Quaternion.Angle(m_transform.rotation,newRotator)<0.5f)
        {
            aiState = 4;
        }
    
    }

    void GetPlayerAngle() {
        // Atan yields −90..90°; the ±90 turns it into a z-rotation pointing local up at the
        // target. Player to the right: 0 − 90 = −90°, nose toward +x. A dx of exactly 0 divides to
        // ±infinity, so straight above gives 0° and below −180°.
        float f = Mathf.Rad2Deg * Mathf.Atan((player.transform.position.y - m_transform.position.y) / (player.transform.position.x - m_transform.position.x));
        if ((player.transform.position.x - m_transform.position.x) < 0)
        {
            f = f + 90;
        }
        else {
            f = f - 90;
        }
        newRotator= Quaternion.Euler(new Vector3(0.0f, 0.0f, f));     
    }

    void GetOldAngle() {
        // Same conversion as GetPlayerAngle but aimed at the stored playerpt.
        float f = Mathf.Rad2Deg * Mathf.Atan((playerpt.y - m_transform.position.y) / (playerpt.x - m_transform.position.x));
        if ((playerpt.x - m_transform.position.x) < 0)
        {
            f = f + 90;
        }
        else
        {
            f = f - 90;
        }
        newRotator = Quaternion.Euler(new Vector3(0.0f, 0.0f, f));
    }

    /// <summary>
    /// Fires Ap shots 0.3 s apart, then waits IntervalMax. With Ap 3 and IntervalMax 3: shots at 0,
    /// 0.3 and 0.6 s, the next volley at 3.6 s. An Ap of zero or less never fires.
    /// </summary>
    void DoShootEvt() {
        if (fireTimer <= 0 && attackNum < enemylife.Ap && intervalTimer <= 0)
        {
            if (Fllow)
            {
                DoFire2();
            }
            else
            {
                DoFire();
            }

            if ((attackNum += 1) >= enemylife.Ap)
            {
                attackNum = 0;
                fireTimer = enemylife.IntervalMax;
            }
            intervalTimer = 0.3f;
        
        }
         
    
    }

    /// <summary>
    /// Bullet velocity follows selfdir rather than the current rotation; the bullet is placed
    /// firePos units ahead along local up, with the Eff effect there.
    /// </summary>
    void DoFire() {
        Rigidbody2D bullet = Instantiate(m_Bullet, m_transform.position, m_transform.rotation) as Rigidbody2D;
       switch (selfdir)
        {
            case 0:
                bullet.velocity = new Vector2(0f, bulletSp);
                break;
            case 1:
                bullet.velocity = new Vector2(0f, -bulletSp);
                break;
            case 2:
                bullet.velocity = new Vector2(-bulletSp, 0f);
                break;
            case 3:
                bullet.velocity = new Vector2(bulletSp, 0f);
                break;
        }
       bullet.transform.position = m_transform.TransformPoint(0, firePos, 0);
       bullet.GetComponent<CEnemyBullet>().SetTimeDist(enemylife.ShootDist);
       Instantiate(Eff, bullet.transform.position, Quaternion.identity) ;
    
    }

    void DoFire2() {
        // No velocity is set here; the bullet gets the plane's rotation, and CEnemyBullet1 is
        // handed the shot distance.
        Rigidbody2D bullet = Instantiate(m_Bullet, m_transform.position, m_transform.rotation) as Rigidbody2D;
        bullet.transform.position = m_transform.TransformPoint(0, firePos, 0);
        bullet.GetComponent<CEnemyBullet1>().SetTimeDist(enemylife.ShootDist);
        Instantiate(Eff, bullet.transform.position, Quaternion.identity);
    
    }

    void CheckthisOnMap() {
        // A selfdir outside 0–3 never matches, so the plane stays in state 0.
        switch (selfdir)
        {
            case 0:
                // screenLpt and screenRpt are the screen corners from Awake; entry counts as done 0.9 units past
                // the edge vertically or 2.1 horizontally.
                if (m_transform.localPosition.y > screenLpt.y+0.9f)
                {
                    aiState = 1;
                }
                break;
            case 1:
                if (m_transform.localPosition.y < screenRpt.y-0.9f)
                {
                    aiState = 1;
                }
                break;
            case 2: 
                  if(m_transform.localPosition.x<screenRpt.x-2.1f)
                  {
                      aiState = 1 ;
                  }
                break;
            case 3:
                  if(m_transform.localPosition.x>screenLpt.x+2.1f)
                  {
                      aiState = 1 ;
                  }
                break;
        }
    
    
    }

    void DoTimeTurn() {
        // turnInterval is drawn with the old shootMax before that value steps.
        if ((turnTimer += Time.deltaTime) > turnInterval)
        {
            RunTurn();
            turnInterval = Random.Range(0.2f, shootMax);
            turnTimer = 0f;
            // Steps by two through 1–7: 6 → 1 → 3 → 5 → 7 → 2 → 4 → 6.
            shootMax = ((shootMax+=1)%7)+1 ;
        }
    }

    void RunTurn() {
        // May pick the current direction again.
        selfdir = Random.Range(0, 4);
        SetthisDir(selfdir);
    }

    void CheckFrameBound() {
        if (m_transform.localPosition.x < screenLpt.x + 2)
        {
            // The plane is put back 0.1 units further inside than the trigger line so the next
            // check doesn't fire at once; if the new direction still points outward, it is clamped
            // again.
            m_transform.localPosition = new Vector3(screenLpt.x + 2.1f, m_transform.localPosition.y, m_transform.localPosition.z);
            RunTurn();
        }
        else if (m_transform.localPosition.x > screenRpt.x - 2)
        {
            m_transform.localPosition = new Vector3(screenRpt.x - 2.1f, m_transform.localPosition.y, m_transform.localPosition.z);
            RunTurn();
        }
        if (m_transform.localPosition.y < screenLpt.y + 0.6f)
        {
            m_transform.localPosition = new Vector3(m_transform.localPosition.x, screenLpt.y + 0.7f, m_transform.localPosition.z);
            RunTurn();
        }
        else if (m_transform.localPosition.y > screenRpt.y - 0.6f)
        {
            m_transform.localPosition = new Vector3(m_transform.localPosition.x, screenRpt.y - 0.7f, m_transform.localPosition.z);
            RunTurn();
        }
    
    }

    /// <summary>
    /// Two smoke objects, offset up to ±0.2 x and ±0.3 y, are parented so they move with the plane.
    /// </summary>
    void InitExpoled() {
        if (Smoke)
        {
            float f = 0, g = 0f;
            Vector3 vv = Vector3.zero;
            for (int i = 0; i < 2; i++)
            {
                f = Random.Range(-0.2f, 0.2f);
                g = Random.Range(-0.3f, 0.3f);
                vv = new Vector3(m_transform.position.x + f, m_transform.position.y + g, 0);
                Transform m_temp = Instantiate(Smoke, vv, Quaternion.identity) as Transform;
                m_temp.parent = m_transform;
            }
        }
    }

    void OnCollisionEnter2D(Collision2D collision) {
        // ishit blocks every hit after the lethal one.
        if (collision.gameObject.tag == "PlayerBulletTag" && !ishit)
        {
            DoHiitBullet();
        }
    }

    void OnTriggerEnter2D(Collider2D other) {
        if (other.tag == "PlayerBulletTag" && !ishit)
        {
            // LandMine(Clone) triggers are excluded by name; HelpBTag hits count but add no score.
            if(other.name != "LandMine(Clone)")
            {
              DoHiitBullet();
            }
        }
        else if (other.tag == "HelpBTag" && !ishit)
        {
            DoHiitBullet(false);
        }
    }

    void DoHiitBullet(bool scorelike = true) {
        CEnemyLife m_enemylife = GetComponent<CEnemyLife>();
        // Each hit takes one life; at zero the live count drops, the plane stops in state 2 and
        // DoDead is scheduled.
        if ((m_enemylife.Life-=1) <= 0)
        {
            CGameMain.Instance.CurrentNum-- ;
            ishit = true;
            InitExpoled();
            DoStop(2);
            AudioSource.PlayClipAtPoint(m_audio[0], Vector3.zero);
            StartCoroutine(DoDead(scorelike));
        }
        else
        {
            enemylife.AttackColor() ;
            AudioSource.PlayClipAtPoint(m_audio[2],m_transform.position);
        }
    }

    /// <summary>
    /// Destroy takes effect at frame end, so the score lines below still run; enemyId is indexed by
    /// Imageid.
    /// </summary>
    IEnumerator DoDead(bool scorelike) {
        yield return new WaitForSeconds(1.5f);
        AudioSource.PlayClipAtPoint(m_audio[1], Vector3.zero);
        Instantiate(Expoled, m_transform.position, Quaternion.identity);
        Destroy(gameObject);
        if (scorelike)
        {
            CGameMain.Instance.enemyId[enemylife.Imageid] += 1;
            CGameMain.Instance.Scroe += enemylife.score;
        }
    
    }

    /// <summary>
    /// Clears turnTimer, sets the animator's animstate to 1 and zeroes velocity; the default state
    /// 2 makes Update and FixedUpdate do nothing.
    /// </summary>
    public void DoStop(int state=2) {
        turnTimer = 0f;
        anim.SetInteger("animstate", 1);
        aiState = state;
        rigidbody2D.velocity = Vector2.zero;
    }

}
