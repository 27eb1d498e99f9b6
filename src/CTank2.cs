/*
 * Runs an enemy tank through a small state machine held in m_nodeId: 0 while it drives onto the
 * screen, 1 while it roams and shoots, 2 once dead, and 4 as a 20-second pause. Awake caches the
 * screen corners from CGameMain and the CEnemyLife component, which supplies speed, hit points,
 * burst size, burst interval and score. Update runs the timers, timed turns, obstacle linecasts
 * and firing. FixedUpdate checks screen entry and clamps the tank inside the screen. A lethal hit
 * freezes the tank, and a coroutine plays the death sequence, scores and may drop an item.
 */
using UnityEngine;
using System.Collections;

public class CTank2 : MonoBehaviour
{
    public Rigidbody2D m_Bullet;
    public Transform[] RayRole;
    public Transform Deadexpoled;
    public Transform Deadsmoke;
    public Transform Deadholdex;
    public Transform[] Things;
    public AudioClip[] m_audio;
    /// <summary>
    /// Seconds until the next burst may start. It is set to IntervalMax after a full burst and held
    /// at 0 while walking.
    /// </summary>
    private float m_shootTime;
    /// <summary>
    /// Gap between single shots inside a burst. It is reset to 0.3 after each shot.
    /// </summary>
    private float m_ChsTime;
    /// <summary>
    /// Seconds since the last timed turn, compared against m_ChstureTime. State 4 reuses it as its
    /// 20-second counter, and DoStop zeroes it.
    /// </summary>
    private float m_turnTime;
    private float m_ChstureTime;
    /// <summary>
    /// Set once Life reaches zero, so later contacts are ignored while the death coroutine runs.
    /// </summary>
    private bool m_Status;
    private bool m_rayRotF;
    private bool m_rayRotR;
    private bool m_rayRotPlayer;
    private bool m_rayRotW;
    /// <summary>
    /// Starts at 0, so every tank begins in the entering state. Within this class, only DoStop with
    /// an argument of 4 can reach state 4.
    /// </summary>
    private int m_nodeId;
    /// <summary>
    /// Heading index: 0 up, 1 down, 2 left, 3 right.
    /// </summary>
    private int m_currentdir;
    /// <summary>
    /// Shots fired in the current burst. It wraps to 0 when it reaches CEnemyLife.Ap.
    /// </summary>
    private int m_intShotFinish;
    private Animator m_Animator;
    private Transform tokenTrans;
    /// <summary>
    /// The bounds checks use ptLeftPanel for the minimum x and y and ptRightPanel for the maximum,
    /// so they act as the bottom-left and top-right corners.
    /// </summary>
    private Vector3 ptLeftPanel;
    private Vector3 ptRightPanel;
    private CEnemyLife m_enemyLife;
    // Use this for initialization
    void Awake()
    {

        // SetthisDir reads tokenTrans and m_enemyLife, so it depends on these caches being filled
        // first.
        m_Animator = GetComponent<Animator>();
        tokenTrans = this.transform;
        ptLeftPanel = CGameMain.Instance.GetScreenLpt();
        ptRightPanel = CGameMain.Instance.GetScreenRpt();
        m_enemyLife = GetComponent<CEnemyLife>();
    }
    void Start()
    {
        // The first timed turn comes after 0.6 to 6.1 s. Later turns use 0.3 to 6.1 s in
        // DoTimeTurn.
        m_ChstureTime = Random.Range(0.6f, 6.1f);
    }
    public void SetthisDir(int dir)
    {
        // Values outside 0 to 3 only store m_currentdir and change nothing else. Vertical headings
        // use animstate 1 and keep the existing x scale. Horizontal headings use animstate 0, and
        // right flips the x scale to -1.
        m_currentdir = dir;
        switch (dir)
        {
            case 0://上
                tokenTrans.rotation = Quaternion.identity;
                this.rigidbody2D.velocity = new Vector2(0, m_enemyLife.speed);
                this.SetAnim(1);
                break;
            case 1://下
                tokenTrans.rotation = Quaternion.Euler(0, 0, 180);
                this.rigidbody2D.velocity = new Vector2(0, -m_enemyLife.speed);
                this.SetAnim(1);
                break;
            case 2://左
                tokenTrans.rotation = Quaternion.Euler(0, 0, 90);
                tokenTrans.localScale = new Vector3(1, 1 , 1);
                this.rigidbody2D.velocity = new Vector2(-m_enemyLife.speed, 0);
                this.SetAnim(0);
                break;
            case 3: //右
                tokenTrans.rotation = Quaternion.Euler(0, 0, 270);
                tokenTrans.localScale = new Vector3(-1, 1, 1);
                this.rigidbody2D.velocity = new Vector2(m_enemyLife.speed, 0);
                this.SetAnim(0);
                break;
        }
    }
    // Update is called once per frame
    void Update()
    {
        switch (m_nodeId)
        {
            case 0://进入地图
                break;
            case 1://行走
                // Both timers count down and stop at 0, so DoShootEvt's <= 0 tests see an expired
                // timer rather than a growing negative value.
                if ((m_shootTime -= Time.deltaTime) <= 0)
                {
                    m_shootTime = 0;
                }

                if ((m_ChsTime -= Time.deltaTime) <= 0)
                {
                    m_ChsTime = 0;
                }
                // The timed turn runs first, then the obstacle check, so RunTurn can be called
                // twice in one frame.
                this.DoTimeTurn();
                this.DoLinecast();
                this.DoShootEvt();
                break;
            case 2://死亡
                break;
            case 4://真相待机
                // After 20 s the tank picks a random heading, resumes walking and restarts the
                // animator that DoStop froze.
                if ((m_turnTime += Time.deltaTime) > 20)
                {
                    RunTurn();
                    m_nodeId = 1;
                    m_Animator.speed = 1;
                    m_turnTime = 0;
                }
                break;
            default:
                break;
        }
    }
    void FixedUpdate()
    {
        switch (m_nodeId)
        {
            case 0://进入地图
                // Until the entry margin is crossed the tank is neither clamped nor steered, so it
                // can start outside the bounds.
                this.CheckthisOnMap();
                break;
            case 1://行走
                this.CheckFrameBound();
                break;
            default:
                break;
        }
    }
    //设置表演
    private void SetAnim(int state)
    {
        m_Animator.SetInteger("animstate", state);
    }
    //行走射击
    void DoShootEvt()
    {
        // A shot needs the burst cooldown over, the burst not yet full, and 0.3 s since the last
        // shot. With Ap = 3 and IntervalMax = 2, shots come at t, t+0.3 and t+0.6. The counter
        // then wraps and the next burst starts about 2 s later. With Ap <= 0 the tank never fires.
        if ((m_shootTime <= 0 && m_intShotFinish < m_enemyLife.Ap) && m_ChsTime <= 0)
        {           
            //播放声音
            AudioSource.PlayClipAtPoint(m_audio[4], Vector3.zero);
            //发射子弹
            Instantiate(m_Bullet, tokenTrans.position, Quaternion.identity);
            if((++m_intShotFinish) >= m_enemyLife.Ap)
            {
                m_intShotFinish = 0;
                m_shootTime = m_enemyLife.IntervalMax;
            }
            m_ChsTime = 0.3f;
        }
    }
    //进入地图
    private void CheckthisOnMap()
    {
        // Walking starts once the tank is 0.9 inside vertically or 2.1 inside horizontally on the
        // side it heads toward. These margins lie inside CheckFrameBound's 0.6 and 2 limits, so
        // walking does not begin with an immediate clamp.
        switch (m_currentdir)
        {
            case 0:
                if (tokenTrans.localPosition.y > ptLeftPanel.y + 0.9f)
                {
                    m_nodeId = 1;
                }
                break;
            case 1:
                if (tokenTrans.localPosition.y < ptRightPanel.y - 0.9f)
                {
                    m_nodeId = 1;
                }
                break;
            case 2:
                if (tokenTrans.localPosition.x < ptRightPanel.x - 2.1f)
                {
                    m_nodeId = 1;
                }
                break;
            case 3:
                if (tokenTrans.localPosition.x > ptLeftPanel.x + 2.1f)
                {
                    m_nodeId = 1;
                }
                break;
            default:
                break;
        }
    }
    
    //射线检测
    void DoLinecast()
    {

        // All four casts use the same segment between RayRole[0] and RayRole[1], so RayRole needs
        // at least two entries. A hit on any of the four layers triggers a random turn.
        m_rayRotF = Physics2D.Linecast(RayRole[0].position,RayRole[1].position, 1 << LayerMask.NameToLayer("MapRoleLay"));

        m_rayRotR = Physics2D.Linecast(RayRole[0].position, RayRole[1].position, 1 << LayerMask.NameToLayer("BuildLayer"));

        m_rayRotPlayer = Physics2D.Linecast(RayRole[0].position, RayRole[1].position, 1 << LayerMask.NameToLayer("PlayerLay"));

        m_rayRotW = Physics2D.Linecast(RayRole[0].position, RayRole[1].position, 1 << LayerMask.NameToLayer("BrickLay"));

        if (m_rayRotF || m_rayRotR || m_rayRotPlayer  || m_rayRotW)
        {
            RunTurn();
        }
    }
    //时间转向
    private void DoTimeTurn()
    {
        // Each time the timer passes the threshold, a new threshold between 0.3 and 6.1 s is
        // drawn.
        if ((m_turnTime += Time.deltaTime) > m_ChstureTime)
        {
            RunTurn();
            m_ChstureTime = Random.Range(0.3f, 6.1f);
            m_turnTime = 0;
        }
    }

    //随机方向
    private void RunTurn()
    {

        // The integer overload of Random.Range excludes the upper bound, so the result is 0 to 3
        // and can repeat the current heading.
        m_currentdir = Random.Range(0, 4);
        this.SetthisDir(m_currentdir);
    }
    //检查边界
    private void CheckFrameBound()
    {
        // Moves the tank back 0.1 inside a margin of 2 horizontally or 0.6 vertically, then picks
        // a new heading. For example, with ptLeftPanel.x = -8, a tank at x = -6.05 is moved to
        // -5.9. x and y are checked separately, so a corner can cause two turns in one step.
        if (this.tokenTrans.localPosition.x < ptLeftPanel.x + 2)
        {
            this.tokenTrans.localPosition = new Vector3(this.ptLeftPanel.x + 2.1f, this.tokenTrans.localPosition.y, this.tokenTrans.localPosition.z);
            this.RunTurn();
        }
        else if (this.tokenTrans.localPosition.x > ptRightPanel.x - 2)
        {
            this.tokenTrans.localPosition = new Vector3(this.ptRightPanel.x - 2.1f, this.tokenTrans.localPosition.y, this.tokenTrans.localPosition.z);
            this.RunTurn();
        }

        if (this.tokenTrans.localPosition.y < ptLeftPanel.y + 0.6f)
        {
            this.tokenTrans.localPosition = new Vector3(this.tokenTrans.localPosition.x, this.ptLeftPanel.y + 0.7f, this.tokenTrans.localPosition.z);
            this.RunTurn();
        }
        else if (this.tokenTrans.localPosition.y > ptRightPanel.y - 0.6f)
        {
            this.tokenTrans.localPosition = new Vector3(this.tokenTrans.localPosition.x, this.ptRightPanel.y - 0.7f, this.tokenTrans.localPosition.z);
            this.RunTurn();
        }

    }

    //初始化组装物
    void InitExpoled()
    {
        if (Deadsmoke)
        {
            float fX = 0.0f;
            float fY = 0.0f;
            Vector3 vPosition = Vector3.zero;
            Transform smoke;
            for (int i = 0; i < 2; i++)
            {
                // Each of the two smoke puffs lands within ±0.25 in x and ±0.35 in y of the tank.
                // Parenting makes the smoke follow the tank and go with it when the object is
                // destroyed.
                fX = Random.Range(-0.25f, 0.25f);
                fY = Random.Range(-0.35f, 0.35f);
                vPosition = new Vector3(this.tokenTrans.position.x + fX, this.tokenTrans.position.y + fY, 0);
                smoke = Instantiate(Deadsmoke, vPosition, Quaternion.identity) as Transform;
                smoke.parent = this.tokenTrans;
            }
        }
    }
    //碰撞检测
    void OnCollisionEnter2D(Collision2D coll)
    {
        // m_Status blocks further damage once the tank is dying.
        if (coll.gameObject.tag == "PlayerBulletTag" && !m_Status)
        {
            DoHiitBullet();
        }
    }
    void OnTriggerEnter2D(Collider2D other)
    {
        //子弹检测
        if (other.tag == "PlayerBulletTag" && !m_Status)
        {
            DoHiitBullet();
        }
        else if (other.tag == "HelpBTag" && !m_Status)
        {
            // A HelpBTag contact damages like a bullet, but the false flag means a kill adds no
            // score, kill count or item.
            DoHiitBullet(false);
        }
    }

    //碰撞检测
    void DoHiitBullet(bool scorelike = true)
    {
        CEnemyLife mt = GetComponent<CEnemyLife>();
        // Life is decremented on the CEnemyLife component, which is the same component cached in
        // m_enemyLife.
        if ((--mt.Life) <= 0)
        {
            // On the killing hit, the tank lowers CGameMain's current enemy count, blocks further
            // hits, adds smoke, freezes in state 2 and starts the delayed death sequence.
            CGameMain.Instance.CurrentNum--;
            this.m_Status = true;
            InitExpoled();
            DoStop(2);
            this.StartCoroutine(DoDead(scorelike));            
        }
        else
        {
            // On a non-lethal hit, the tank plays the hit clip and CEnemyLife shows its hit
            // colour.
            AudioSource.PlayClipAtPoint(m_audio[3], Vector3.zero);
            m_enemyLife.AttackColor();
        }
    }
    //碰撞检测Coroutine
    IEnumerator DoDead(bool scorelike)
    {
        // A random 0.01 to 0.3 s delay staggers the deaths of tanks hit together, and the
        // explosion follows 1.5 s later.
        yield return new WaitForSeconds(Random.Range(0.01f, 0.3f));
        AudioSource.PlayClipAtPoint(m_audio[0], Vector3.zero);
        yield return new WaitForSeconds(1.5f);

        //播放声音
        AudioSource.PlayClipAtPoint(m_audio[1], Vector3.zero);
        Instantiate(Deadexpoled, tokenTrans.position, Quaternion.identity);
        // Destroy takes effect at the end of the frame, so the lines after it still run with a
        // valid tokenTrans.
        Destroy(gameObject);
        float angle = Random.Range(0.1f, 359.5f);
        // Leaves a wreck at a random rotation at the tank's last position.
        Instantiate(Deadholdex, tokenTrans.position, Quaternion.Euler(0, 0, angle));
        if (scorelike)
        {
            // enemyId counts kills per Imageid, so it must be indexable by this tank's Imageid.
            CGameMain.Instance.enemyId[m_enemyLife.Imageid]++;
            CGameMain.Instance.Scroe += m_enemyLife.score;
            this.CreatItem();
        }
        yield return new WaitForSeconds(0);
    }
    //创建宝物
    void CreatItem()
    {
        // The item index is picked before the roll, and the drop happens when Random.value exceeds
        // 0.61, roughly a 39% chance. Things needs at least one entry for a drop to succeed.
        int iNum = Random.Range(0, Things.Length);
        if (Random.value > 0.61f)
        {
            Instantiate(Things[iNum], tokenTrans.position, Quaternion.identity);
            AudioSource.PlayClipAtPoint(m_audio[2], Vector3.zero);
        }
    }

    //停止
    public void DoStop(int iState = 2)
    {
        // Zeroing the turn timer makes state 4's 20-second wait start from zero.
        m_turnTime = 0;
        m_Animator.speed = 0;
        m_nodeId = iState;
        this.rigidbody2D.velocity = Vector2.zero;
    }
}
