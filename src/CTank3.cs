/*
 * Runs an enemy tank that roams at random and, instead of shooting, charges. When a line from its
 * ray points to RayPlayer meets the player or brick layer, it freezes to aim for 1.5 s, then
 * dashes forward for 0.3 s before picking a new heading. m_nodeId holds the state: 0 entering, 1
 * walking, 2 dead, 3 aiming, 4 a 20-second pause, 5 dashing. Update drives the timers and state
 * changes, while FixedUpdate handles screen entry, bounds and the Bhit child's position. At zero
 * Life, a coroutine plays sounds, leaves a wreck scaled by the tank's name, scores and may drop an
 * item.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CTank3 : MonoBehaviour
{
    public Transform[] RayRole;
    /// <summary>
    /// Target point of the aiming linecasts, cast from both RayRole points.
    /// </summary>
    public Transform RayPlayer;
    public Transform Expoled;
    public Transform Smoke;
    public Transform HoldEx;
    public Transform[] Things;
    public AudioClip[] m_audio;
    /// <summary>
    /// Counts only the 1.5 s aim in state 3.
    /// </summary>
    private float m_aimTime;
    /// <summary>
    /// Shared timer for timed turns in state 1, the 20-second wait in state 4 and the 0.3 s dash in
    /// state 5. DoStop zeroes it, so each state starts counting from 0.
    /// </summary>
    private float m_ChsTime;
    /// <summary>
    /// Threshold for the next timed turn: 0.6 to 6.1 s at start, then 0.3 to 6.1 s.
    /// </summary>
    private float m_ChstureTime;
    private bool m_Status;
    private bool m_rayRotF;
    private bool m_rayRotR;
    private bool m_rayRotPlayer;
    private bool m_rayRotPlayerR;
    private bool m_rayRotW;
    private bool m_rayRotWR;
    /// <summary>
    /// Starts at 0, so every tank begins in the entering state.
    /// </summary>
    private int m_nodeId;
    private int m_currentdir;
    private Animator m_Animator;
    private Transform tokenTrans;
    private Transform HitTrans;
    /// <summary>
    /// These corners serve as the lower-left and upper-right limits in the bounds checks.
    /// </summary>
    private Vector3 ptLeftPanel;
    private Vector3 ptRightPanel;
    private CEnemyLife m_enemyLife;
    // Use this for initialization
    void Awake()
    {

        m_Animator = GetComponent<Animator>();
        tokenTrans = this.transform;
        ptLeftPanel = CGameMain.Instance.GetScreenLpt();
        ptRightPanel = CGameMain.Instance.GetScreenRpt();
        m_enemyLife = GetComponent<CEnemyLife>();
    }
    void Start()
    {
        m_ChstureTime = Random.Range(0.6f, 6.1f);
        // FixedUpdate dereferences HitTrans in states 0 and 1, so a child named Bhit must exist.
        HitTrans = tokenTrans.FindChild("Bhit");
    }
    public void SetthisDir(int dir)
    {
        // Up and down use animstate 1 and keep the current x scale. Left and right use animstate
        // 0, and right flips the x scale to -1.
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
                // The timed turn runs before the linecasts, so a new heading is checked for
                // obstacles and the player in the same frame.
                this.DoTimeTurn();
                this.DoLinecast();
                break;
            case 2://死亡
                break;
            case 3://玩家准心
                // m_aimTime is used here only as the aiming delay. It is reset to 0 on the
                // change to the dash state.
                if ((m_aimTime += Time.deltaTime) > 1.5f)
                {
                    AudioSource.PlayClipAtPoint(m_audio[4], Vector3.zero);
                    m_nodeId = 5;
                    m_aimTime = 0;
                }
                break;
            case 4://真相待机
                if ((m_ChsTime += Time.deltaTime) > 20)
                {
                    // The pause ends with a random heading, a return to walking and a restarted
                    // animator.
                    RunTurn();
                    m_nodeId = 1;
                    m_Animator.speed = 1;
                    m_ChsTime = 0;
                }
                break;
            case 5://移动
                // DoStop(3) zeroed both m_ChsTime and the velocity, so the dash is pure
                // translation lasting about 0.3 s. No bounds clamp runs in states 3 and 5;
                // CheckFrameBound corrects the position once state 1 resumes.
                addForce();
                if ((m_ChsTime += Time.deltaTime) > 0.3f)
                {
                    RunTurn();
                    m_nodeId = 1;
                    m_Animator.speed = 1;
                    m_ChsTime = 0;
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
                this.CheckthisOnMap();
                // Restores the Bhit child to 0.3 above the tank's centre every physics step while
                // entering or walking.
                HitTrans.localPosition = new Vector3(0, 0.3f,0);
                break;
            case 1://行走
                this.CheckFrameBound();
                HitTrans.localPosition = new Vector3(0, 0.3f, 0);
                break;
            default:
                break;
        }
    }
    //力
    void addForce()
    {
        // Translate defaults to local space, so the tank moves along its own up axis, which
        // SetthisDir's rotations point along the heading. At 5 units per second, a 0.3 s dash
        // covers about 1.5 units.
        tokenTrans.Translate(Vector3.up * 5 * Time.deltaTime);
    }
    //设置表演
    private void SetAnim(int state)
    {
        m_Animator.SetInteger("animstate", state);
    }
    //进入地图
    private void CheckthisOnMap()
    {
        // Walking starts once the tank is 0.9 inside vertically or 2.1 inside horizontally on the
        // side it heads toward. These margins lie within CheckFrameBound's 0.6 and 2 limits.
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
        // Map and building obstacles on the forward segment take priority. The early return skips
        // the player check in the same frame.
        m_rayRotF = Physics2D.Linecast(RayRole[0].position, RayRole[1].position, 1 << LayerMask.NameToLayer("MapRoleLay"));
        m_rayRotR = Physics2D.Linecast(RayRole[0].position, RayRole[1].position, 1 << LayerMask.NameToLayer("BuildLayer"));
        if (m_rayRotF || m_rayRotR)
        {
            RunTurn();
            return;
        }
        //player
        m_rayRotPlayer = Physics2D.Linecast(RayRole[0].position, RayPlayer.position, 1 << LayerMask.NameToLayer("PlayerLay"));

        m_rayRotPlayerR = Physics2D.Linecast(RayRole[1].position, RayPlayer.position, 1 << LayerMask.NameToLayer("PlayerLay"));

        m_rayRotW = Physics2D.Linecast(RayRole[0].position, RayPlayer.position, 1 << LayerMask.NameToLayer("BrickLay"));

        m_rayRotWR = Physics2D.Linecast(RayRole[1].position, RayPlayer.position, 1 << LayerMask.NameToLayer("BrickLay"));
        if (m_rayRotPlayer || m_rayRotPlayerR || m_rayRotW || m_rayRotWR)
        {
            DoStop(3);
        }
    }
    //时间转向
    private void DoTimeTurn()
    {
        // Each time the timer passes the threshold, a new threshold between 0.3 and 6.1 s is
        // drawn.
        if ((m_ChsTime += Time.deltaTime) > m_ChstureTime)
        {
            RunTurn();
            m_ChstureTime = Random.Range(0.3f, 6.1f);
            m_ChsTime = 0;
        }
    }

    //随机方向
    private void RunTurn()
    {
        // The integer overload of Random.Range excludes 4, so the result is 0 to 3 and may repeat
        // the current heading.
        m_currentdir = Random.Range(0, 4);
        this.SetthisDir(m_currentdir);
    }
    //检查边界
    private void CheckFrameBound()
    {
        // Moves the tank back 0.1 inside a margin of 2 horizontally or 0.6 vertically, then
        // re-rolls the heading. For example, with ptRightPanel.y = 5, a tank at y = 4.5 is set to
        // 4.3. A corner can trigger two turns in one step.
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
        if (Smoke)
        {
            float fX = 0.0f;
            float fY = 0.0f;
            Vector3 vPosition = Vector3.zero;
            Transform smoke;
            for (int i = 0; i < 2; i++)
            {

                // Two smoke puffs land within ±0.2 in x and ±0.3 in y and are parented to the
                // tank, so they follow it and go with it.
                fX = Random.Range(-0.2f, 0.2f);
                fY = Random.Range(-0.3f, 0.3f);
                vPosition = new Vector3(this.transform.position.x + fX, this.tokenTrans.position.y + fY, 0);
                smoke = Instantiate(Smoke, vPosition, Quaternion.identity) as Transform;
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
            // A HelpBTag contact damages like a bullet, but a kill from it adds no score, kill
            // count or item.
            DoHiitBullet(false);
        }
    }

    //碰撞检测
    void DoHiitBullet(bool scorelike = true)
    {
        CEnemyLife mt = GetComponent<CEnemyLife>();
        if ((--mt.Life) <= 0)
        {
            // On the killing hit, the tank lowers the current enemy count, blocks further hits,
            // adds smoke, freezes in state 2 and starts the delayed death sequence.
            CGameMain.Instance.CurrentNum--;
            this.m_Status = true;
            InitExpoled();
            DoStop(2);
            this.StartCoroutine(DoDead(scorelike));
        }
        else
        {
            // On a non-lethal hit, the tank plays clip 3 and CEnemyLife shows its hit colour.
            // m_audio needs at least five clips, since index 4 is the attack clip.
            AudioSource.PlayClipAtPoint(m_audio[3], Vector3.zero);
            m_enemyLife.AttackColor();
        }
    }
    //碰撞检测Coroutine
    IEnumerator DoDead(bool scorelike)
    {
        // A random delay of up to 0.3 s staggers simultaneous deaths before the 1.5 s wait and
        // explosion.
        yield return new WaitForSeconds(Random.Range(0.01f, 0.3f));
        AudioSource.PlayClipAtPoint(m_audio[0], Vector3.zero);
        yield return new WaitForSeconds(1.5f);

        //播放声音
        AudioSource.PlayClipAtPoint(m_audio[1], Vector3.zero);
        Instantiate(Expoled, tokenTrans.position, Quaternion.identity);
        // Destroy is applied at the end of the frame, so the name lookup and wreck spawn below
        // still run.
        Destroy(gameObject);
        float scal = 0.5f;
        // Instantiate appends "(Clone)" to copies, so only spawned tanks with these exact names
        // get a 0.4 or 0.7 wreck. All other tanks use 0.5.
        switch (gameObject.name)
        {
            case "Tank0(Clone)":
                scal = 0.4f;
                break;
            case "Tank1(Clone)":
                scal = 0.4f;
                break;
            case "Tank3(Clone)":
                scal = 0.7f;
                break;
            case "Tank4(Clone)":
                scal = 0.7f;
                break;
            case "Tank8(Clone)":
                scal = 0.7f;
                break;
            case "Tank9(Clone)":
                scal = 0.7f;
                break;
            default:
                break;
        }
        float angle = Random.Range(0.1f, 359.5f);

        Transform tra2;
        tra2 = Instantiate(HoldEx, tokenTrans.position, Quaternion.Euler(0, 0, angle)) as Transform;
        tra2.localScale = new Vector3(scal, scal, 1);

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
        // The drop happens when Random.value exceeds 0.55, roughly a 45% chance. Things needs at
        // least one entry for the drop to succeed.
        int iNum = Random.Range(0, Things.Length);
        if (Random.value > 0.55f)
        {
            Instantiate(Things[iNum], tokenTrans.position, Quaternion.identity);
            AudioSource.PlayClipAtPoint(m_audio[2], Vector3.zero);
        }
    }

    //停止
    public void DoStop(int iState = 2)
    {
        // Zeroing the shared timer lets states 4 and 5 count their durations from zero after the
        // stop.
        m_ChsTime = 0;
        m_Animator.speed = 0;
        m_nodeId = iState;
        this.rigidbody2D.velocity = Vector2.zero;
    }
}
