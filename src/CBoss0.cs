/*
 * Runs a level boss tank as a state machine in tempaction. In state 0 it drives in until it is
 * inside the screen frame. In state 1 it moves, turns at the frame edges or when a map line-cast
 * hits, and fires bursts. State 2 pauses while still firing, state 3 plays sixteen death
 * explosions before scoring and destroying itself, and state 4 freezes for 20 seconds. Update runs
 * the timers, firing and death sequence, while FixedUpdate does the position checks. Hits from
 * player bullets or helper objects lower CEnemyLife.Life, add fire effects as life crosses each
 * 80% threshold, and start state 3 at zero.
 */
using UnityEngine;


/// <summary>
/// boss_关卡0
/// </summary>
public class CBoss0 : MonoBehaviour
{
    //坦克方向
    public int dir = 0;
    //最小方向
    public int min = 0;
    //最大方向
    public int max = 3;
    public Rigidbody2D m_Bullet;    //创建的子弹对象
    public Transform[] Eff;     //爆炸效果
    public AudioClip[] m_audio;
    public float bulletSp = 3;  //子弹速度
    public float firePos = 0.6f;    //发射点

    /// <summary>
    /// The two end points of the line-cast against MapRoleLay in DoLinecast.
    /// </summary>
    public Transform[] RayRole;
    /// <summary>
    /// Wait before the next burst may start. It starts at 0, so the first burst fires at once, and
    /// it is set to enemylife.IntervalMax after each burst.
    /// </summary>
    private float TimeF;
    private float shotGap = 0; 
    
    private float moveSp;   //移动速度

    private Transform m_Transform;
    private int tempaction = 0;    //1:运动中，2：停止中
    /// <summary>
    /// Counts shots in the current burst while alive, and death explosions after DoHiitBullet
    /// resets it.
    /// </summary>
    private int currframe = 0;
    /// <summary>
    /// Shared timer for the moving, paused, dying and frozen states; DoStop resets it.
    /// </summary>
    private float stateTimer = 0;
    /// <summary>
    /// Seconds of movement before a pause, drawn again in the 3.1 to 10.5 range after each pause.
    /// </summary>
    private float stoptime;
    private bool m_LineOn;          //射线监测到有物体
    private bool bdead = false;
    private Vector3 m_screenlpt;
    private Vector3 m_screenrpt;
    private Animator mBoss0Ani;
    private CEnemyLife enemylife;
    /// <summary>
    /// Life level at which the next fire effects appear.
    /// </summary>
    private float smokeThreshold = 10;

    // Use this for initialization
    void Start()
    {
        // Slot 24 is also the Imageid set below, under which the kill is later counted in enemyId.
        if (CGameMain.Instance.showId[24] == 0)
        {
            CGameMain.Instance.showId[24] = 1;
        }

        CGameMain.Instance.faceLevId[24] = 1;

        m_Transform = transform;

        moveSp = Random.Range(0.6f, 1.5f);
        
        enemylife = GetComponent<CEnemyLife>();
        stoptime = Random.Range(3.1f, 10.5f);
        m_screenlpt = CGameMain.Instance.GetScreenLpt();
        m_screenrpt = CGameMain.Instance.GetScreenRpt();

        mBoss0Ani = GetComponent<Animator>();

        enemylife.Imageid = 24;

        // Velocity is set at once, so the boss is already moving while state 0 waits for it to
        // enter the frame.
        DoMove();
        // For example, a starting Life of 50 gives a first threshold of 40.
        smokeThreshold = enemylife.Life * 0.8f;
    }

    void Update()
    {
        switch (tempaction)
        {
            case 0:     //绘制中
                break;
            case 1:     //运动中
                // TimeF counts down the wait between bursts, and shotGap the 0.3 s gap between
                // shots.
                if ((TimeF -= Time.deltaTime) <= 0)
                {
                    TimeF = 0;
                }

                if ((shotGap -= Time.deltaTime) <= 0)
                {
                    shotGap = 0;
                }

                // Turns the boss as soon as the line between the RayRole points crosses map
                // objects.
                DoLinecast();

                //攻击
                DoShootEvt();

                // After stoptime seconds of moving, the boss stops until stateTimer passes stoptime -
                // 2.
                if ((stateTimer += Time.deltaTime) > stoptime)
                {
                    DoStop(2);
                }
                break;
            case 2:         //停止中
                // stateTimer is reset by DoStop, so the pause lasts stoptime - 2 seconds, which is
                // 1.1 to 8.5 s.
                if ((stateTimer += Time.deltaTime) > stoptime - 2)
                {
                    RunTurn();
                    stoptime = Random.Range(3.1f, 10.5f);
                    mBoss0Ani.speed = 1;
                    stateTimer = 0;
                    tempaction = 1;
                }

                if ((TimeF -= Time.deltaTime) <= 0)
                {
                    TimeF = 0;
                }

                if ((shotGap -= Time.deltaTime) <= 0)
                {
                    shotGap = 0;
                }

                //攻击
                DoShootEvt();

                break;
            case 3:    //死亡
                 
                if( (stateTimer += Time.deltaTime) >  0.3f){
                    stateTimer = 0;
                    
                    //制造随机爆炸物
                    DeadExpoled();

                    // currframe was zeroed on death, so sixteen explosions play about 0.3 s apart,
                    // about 4.8 s in all, before the kill is counted and the score added. Setting
                    // tempaction to 100 matches no case, so nothing more runs before the object
                    // goes.
                    if (++currframe > 15)
                    {
                        currframe = 0;
                        tempaction = 100;
                        CGameMain.Instance.enemyId[enemylife.Imageid]++;
                        CGameMain.Instance.Scroe += enemylife.score;
                        Destroy(gameObject);

                    }
                    
                }
                break;

            // Reached only through the public DoStop(4). After 20 s the boss returns to state 1
            // and its animation resumes.
            case 4:
                if ((stateTimer += Time.deltaTime) > 20)
                {
                    tempaction = 1;
                    mBoss0Ani.speed = 1;
                    stateTimer = 0;
                }
                break;

        }

    }

    /// <summary>
    /// 物理相关帧
    /// </summary>
    void FixedUpdate()
    {
        // Only states 0 and 1 check the position; the pause, death and freeze states are skipped.
        switch (tempaction)
        { 
            case 0:     //绘制中
                CheckthisOnMap();
                break;
            case 1:         //根据方向移动

                CheckFrameBound();
                break; 
        }
    }

    /// <summary>
    /// 让体跑到地图上
    /// </summary>
    void CheckthisOnMap()
    {
        switch (dir)
        {
            case 0:     //上
                // The margins match or exceed those in CheckFrameBound, so the boss switches to moving only
                // once it is already inside the frame.
                if (m_Transform.localPosition.y > m_screenlpt.y + 0.9f)
                {
                    tempaction = 1;
                }
                break;
            case 1:     //下
                if (m_Transform.localPosition.y < m_screenrpt.y - 0.9f)
                {
                    tempaction = 1;
                }
                break;
            case 2:         //左
                if (m_Transform.localPosition.x < m_screenrpt.x - 2.1f)
                {
                    tempaction = 1;
                }
                break; 
            case 3:         //右
                if (m_Transform.localPosition.x > m_screenlpt.x + 2.1f)
                {
                    tempaction = 1;
                }
                break; 
        }
    }

    /// <summary>
    /// 运动体方向
    /// </summary>
    void DoMove()
    {
        // The scale is flipped to face the movement: y is negated for dir 0 and x for dir 2.
        switch (dir)
        {
            case 0:     //上
                m_Transform.localScale = new Vector3(1, -1, 1);
                rigidbody2D.velocity = new Vector2(0, moveSp);
                break;
            case 1:     //下
                m_Transform.localScale = new Vector3(1, 1, 1);
                rigidbody2D.velocity = new Vector2(0, -moveSp);
                break;
            case 2:         //左
                m_Transform.localScale = new Vector3(-1, 1, 1);
                rigidbody2D.velocity = new Vector2(-moveSp, 0);
                break;
            case 3:         //右
                m_Transform.localScale = new Vector3(1, 1, 1);
                rigidbody2D.velocity = new Vector2(moveSp, 0);
                break;
        }
    }

    /// <summary>
    /// 转向
    /// </summary>
    void RunTurn()
    {
        // The int Range excludes its upper bound, so max + 1 lets direction max be chosen too.
        dir = Random.Range(min, max + 1);
        moveSp = Random.Range(0.6f, 1.5f);
        DoMove();
    }

    /// <summary>
    /// 检测框的范围
    /// </summary>
    void CheckFrameBound()
    {
        // Crossing a 2-unit or 0.6-unit margin pushes the boss back to 2.1 or 0.7, so the next
        // physics step does not trigger again at once. A random direction is then drawn, which may
        // be the same one. For example, x at m_screenlpt.x + 1.95 is moved to m_screenlpt.x + 2.1.
        if (m_Transform.localPosition.x < m_screenlpt.x + 2f)    //左框
        {
            m_Transform.localPosition = new Vector3(m_screenlpt.x + 2.1f, m_Transform.localPosition.y, m_Transform.localPosition.z);
            RunTurn();
        }
        else if (m_Transform.localPosition.x > m_screenrpt.x - 2f)   //右框
        {
            m_Transform.localPosition = new Vector3(m_screenrpt.x - 2.1f, m_Transform.localPosition.y, m_Transform.localPosition.z);
            RunTurn();
        }


        // The x and y checks are separate, so at a corner RunTurn can run twice in one step, and
        // the later draw wins.
        if (m_Transform.localPosition.y < m_screenlpt.y + 0.6f)    //上框
        {
            m_Transform.localPosition = new Vector3(m_Transform.localPosition.x, m_screenlpt.y + 0.7f, m_Transform.localPosition.z);
            RunTurn();
        }
        else if (m_Transform.localPosition.y > m_screenrpt.y - 0.6f)   //下框
        {
            m_Transform.localPosition = new Vector3(m_Transform.localPosition.x, m_screenrpt.y - 0.7f, m_Transform.localPosition.z);
            RunTurn();
        }
    }

    //检查线碰撞
    void DoLinecast()
    {
        // Only the MapRoleLay layer is tested, and the RaycastHit2D result converts to true when
        // something was hit.
        m_LineOn = Physics2D.Linecast(RayRole[0].position, RayRole[1].position, 1 << LayerMask.NameToLayer("MapRoleLay"));

        if (m_LineOn)
        {
            RunTurn();
        }
    }

    //攻击 
    void DoShootEvt()
    {
        // A shot fires only when the burst wait is over, the burst is not yet full and 0.3 s have
        // passed since the last shot. For example, with Ap 3 the boss fires three shots 0.3 s
        // apart, then waits IntervalMax seconds.
        if (TimeF <= 0 && currframe < enemylife.Ap && shotGap <= 0)
        {

            DoFire();
            if (++currframe >= enemylife.Ap)
            {
                currframe = 0;
                TimeF = enemylife.IntervalMax;
            }
            shotGap = 0.3f;
        }
    }

    //坦克开火
    void DoFire()
    {
        Rigidbody2D bullet1 = (Rigidbody2D)Instantiate(m_Bullet, m_Transform.position, m_Transform.rotation);
        // When the boss moves along y, bullets leave along local x, and when it moves along x they
        // leave along local y. The velocity always points along world +x or +y. TransformPoint
        // applies the flipped scale, so the spawn point mirrors with the facing.
        switch (dir)
        {
            case 0:
            case 1:
                bullet1.velocity = new Vector2(bulletSp, 0);
                bullet1.transform.position = m_Transform.TransformPoint(firePos, 0, 0);
                break;
            case 2:
            case 3:
                bullet1.velocity = new Vector2(0, bulletSp);
                bullet1.transform.position = m_Transform.TransformPoint(0, firePos, 0);
                break;
        }
        // Passes 6 to the bullet's CEnemyBullet and spawns Eff[0] at the bullet's start point.
        bullet1.GetComponent<CEnemyBullet>().SetTimeDist(6);
        Instantiate(Eff[0], bullet1.transform.position, Quaternion.identity);
    }

    /// <summary>
    /// 碰撞摧毁
    /// parm:bullet碰撞主体
    /// </summary>
    void OnCollisionEnter2D(Collision2D other)
    {
        // bdead stops further hits from counting once the boss has died.
        if (other.gameObject.tag == "PlayerBulletTag" && !bdead)
        {
            DoHiitBullet();
        }
    }

    /// <summary>
    /// Both blasts are parented to the boss, so they follow it through the death sequence.
    /// </summary>
    void InitExpoled()
    {
        float disRand = 0;
        float disRand1 = 0;
        Vector3 lpt = Vector3.zero;
        for (int i = 0; i < 2; i++)
        {
            disRand = Random.Range(-0.3f, 0.3f);
            disRand1 = Random.Range(-0.4f, 0.4f);
            lpt = new Vector3(m_Transform.position.x + disRand, m_Transform.position.y + disRand1, 0);
            (Instantiate(Eff[1], lpt, Quaternion.identity) as Transform).parent = m_Transform;
        } 

    }

    void DeadExpoled()
    {
        float disRand = 0;
        float disRand1 = 0;
        // The int Range excludes 6, so whch is 2 to 5 and picks Eff[2..5]. The clip paired with
        // each effect is m_audio[whch - 2], index 0 to 3.
        int whch = Random.Range(2,6);
        Vector3 lpt = Vector3.zero;

        disRand = Random.Range(-0.3f, 0.3f);
        disRand1 = Random.Range(-0.4f, 0.4f);
        lpt = new Vector3(m_Transform.position.x + disRand, m_Transform.position.y + disRand1, 0);
        Instantiate(Eff[whch], lpt, Quaternion.identity);
        AudioSource.PlayClipAtPoint(m_audio[whch-2], Vector3.zero);

    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // Triggers from player bullets and from HelpBTag objects do the same one-point damage as a
        // collision hit.
        if (other.tag == "PlayerBulletTag" && !bdead)
        {
            DoHiitBullet();
        }else if(other.tag == "HelpBTag" && !bdead)
        {
            DoHiitBullet();
        }
        
    }

    //击中
    void DoHiitBullet()
    {
        // Each hit removes one life, and the boss dies at zero. Above zero, a hit at or under
        // smokeThreshold lowers the threshold by a fifth and spawns two fire effects. With a
        // threshold of 40, the next effects come at 32 and then at 25.6.
        enemylife.Life--;
        
        if (enemylife.Life <= 0)
        {
            
            bdead = true;
            InitExpoled();
            DoStop(3);
            // currframe is reused as the death-explosion counter, so any burst in progress is
            // dropped.
            currframe = 0;
        }
        else if( enemylife.Life <= smokeThreshold)
        {
            smokeThreshold *= 0.8f;
            enemylife.AttackColor();
            for (int i = 0; i < 2; i++)
            {
                initfire();
            }
        }else{
            enemylife.AttackColor();
        }
    }

    void initfire()
    {
        float disRand = Random.Range(-0.3f, 0.3f);
        float disRand1 = Random.Range(-0.4f, 0.4f);

        Vector3 lpt = new Vector3(m_Transform.position.x + disRand, m_Transform.position.y + disRand1, 0);

        // Eff[6] is placed within 0.3 by 0.4 units of the centre.
        Instantiate(Eff[6], lpt, Quaternion.identity);

    }



    //停止
    public void DoStop(int state =2)
    {
        // Zeroing stateTimer makes the new state's timing start from now. Zeroing the velocity
        // stops the body, because movement here comes only from the physics velocity.
        stateTimer = 0;
        mBoss0Ani.speed = 0;
        // State 2 is a pause and 3 is death.
        tempaction = state;
        rigidbody2D.velocity = Vector2.zero;
    }

}
