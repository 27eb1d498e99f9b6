/*
 * Drives one enemy tank as a small state machine kept in runstate. In state 0 it waits to enter
 * the playfield, in 1 it roams, in 3 it halts and fires, in 4 it waits, and in 2 it does nothing.
 * Update runs timers, turning, line-of-sight probes and a burst-firing scheduler. FixedUpdate
 * handles entering the map and clamping the tank to its bounds. Per-type values such as speed,
 * life, fire counts, cooldown, range and score come from a sibling CEnemyLife component, and its
 * Imageid chooses the firing pattern. Hits from the player or a friendly bomb reduce life, and on
 * death a coroutine plays sounds and effects, scores the kill and may drop an item.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//敌人方控制
public class CTank0 : MonoBehaviour {
    /// <summary>
    /// Bullet prefab cloned by every fire pattern; only DoFire, TwoFire and SplashFire set its
    /// velocity here.
    /// </summary>
    public Rigidbody2D m_Bullet;
    public Transform Eff;


    /// <summary>
    /// Two points forming the front probe segment; each point also starts a sight line toward
    /// RayPlayer.
    /// </summary>
    public Transform[] RayRole;
    public Transform RayPlayer;
    public Transform Expoled;
    public Transform Smoke;
    public Transform HoldEx;
    public Transform[] Things; 
    /// <summary>
    /// Indexed 0 to 3 (death start, explosion, item drop, hit), so it needs at least four clips.
    /// </summary>
    public AudioClip[] m_audio;

    /// <summary>
    /// Speed given to bullets whose velocity is set here, along the world axis of lastDir.
    /// </summary>
    public float bulletSp = 3;
    public bool RayAtcPlayer = true;
    /// <summary>
    /// Muzzle distance along the tank's local up axis, used with TransformPoint.
    /// </summary>
    public float firePos=0.6f;

    /// <summary>
    /// Cooldown after a full burst; Update counts it down to 0.
    /// </summary>
    private float IntervalTime = 0;//攻击间隔
    /// <summary>
    /// Gap between shots within a burst.
    /// </summary>
    private float bulletIntevalTime = 0;//子弹间隔
    /// <summary>
    /// Shared by DoTimeTurn and the stopped states; DoStop resets it to 0.
    /// </summary>
    private float turnTime = 0;//转向时间
    private float turnTimeMax = 0;//转向最大时间
    
    private bool IsDead = false;//是否死亡

    private bool frontRoleHit  = false;//射线检测前方
    private bool frontBuildHit  = false;
    private bool playerHit0  = false;//射线检测玩家
    private bool playerHit1  = false;
    private bool brickHit0  = false; //射线检测的砖块
    private bool brickHit1  = false;

    private int runstate=0;//运行状态
    /// <summary>
    /// 0 = up, 1 = down, 2 = left, 3 = right, matching the cases in SetthisDir.
    /// </summary>
    private int lastDir=0;//上次方向
    private int TurnMax = 6;//转向最大次数
    private int burstCount = 0;//连发次数

    private Animator anim;
    private Transform myform;
    /// <summary>
    /// Lpt is compared as the low x/y corner and Rpt as the high corner; both are read once in
    /// Awake.
    /// </summary>
    private Vector3 ScreenLpt;
    private Vector3 ScreenRpt;

    private CEnemyLife myEnemyLife;

    void Awake() {
        anim = GetComponent<Animator>();
        myform = transform;

        ScreenLpt = CGameMain.Instance.GetScreenLpt();
        ScreenRpt = CGameMain.Instance.GetScreenRpt();

        myEnemyLife = GetComponent<CEnemyLife>();
    }

    // Use this for initialization
    void Start () {
        // Gives the first random turn a delay between 0.2 and 6 seconds.
        turnTimeMax = Random.Range(0.2f, TurnMax);
    }

    /// <summary>
    /// Points the sprite, sets velocity from CEnemyLife.speed and picks the animation for one
    /// direction. The animation is 1 for vertical and 0 for horizontal. In mode 2 the tank is also
    /// scaled down, and the right-facing case negates the x scale.
    /// </summary>
    public void SetthisDir(int dir) {

        lastDir = dir;
        switch (dir) {
            case 0: myform.rotation = Quaternion.identity;
                if (CGameMain.Instance.modevelu == 2) {
                    myform.localScale = new Vector3(0.66f, 0.9f, 1);
                }
                // Velocity is set once per turn and is not reapplied each frame, so DoStop's zero
                // velocity lasts until the next turn.
                rigidbody2D.velocity = new Vector2(0, myEnemyLife.speed);
                SetAnim(1);
                
                break;
            case 1: myform.rotation = Quaternion.Euler(0, 0, 180);
                if (CGameMain.Instance.modevelu == 2) {
                    myform.localScale = new Vector3(0.66f, 0.9f, 1);
                }
                rigidbody2D.velocity = new Vector2(0, -myEnemyLife.speed);
                SetAnim(1);
                
                break;
            case 2: myform.rotation = Quaternion.Euler(0, 0, 90);
                if (CGameMain.Instance.modevelu == 2) {
                    myform.localScale = new Vector3(0.9f, 0.66f, 1);
                }
                else {
                    myform.localScale = new Vector3(1, 1, 1);//因为左右方向坦克要翻转扫描仪
                }
                rigidbody2D.velocity = new Vector2(-myEnemyLife.speed, 0);
                SetAnim(0);
                
                break;
            case 3: myform.rotation = Quaternion.Euler(0, 0, 270);
                if (CGameMain.Instance.modevelu == 2) {
                    myform.localScale = new Vector3(-0.9f, 0.66f, 1);
                }
                else {
                    myform.localScale = new Vector3(-1, 1, 1);//因为左右方向坦克要翻转扫描仪
                }
                rigidbody2D.velocity = new Vector2(myEnemyLife.speed, 0);
                SetAnim(0);
                
                break;
        }
    }

    // Update is called once per frame
    void Update () {
        // States 0 and 2 do nothing here. State 4 only waits 20 seconds before a random turn.
        switch (runstate) {
            case 0: break;
            case 1:
                if ((IntervalTime -= Time.deltaTime) <= 0) {
                    IntervalTime = 0;
                }
                if ((bulletIntevalTime -= Time.deltaTime) <= 0) {
                    bulletIntevalTime = 0;
                }
                // Order matters: a turn from DoTimeTurn is checked against the new heading by
                // DoLinecast in the same frame before firing.
                DoTimeTurn();
                DoLinecast();
                DoShootEvt();
                break;
            case 2: break;
            case 3:
                //停止时的功能 
                if ((IntervalTime -= Time.deltaTime) <= 0) {
                    IntervalTime = 0;
                }
                if ((bulletIntevalTime -= Time.deltaTime) <= 0) {
                    bulletIntevalTime = 0;
                }
                DoShootEvt();
                // Once stopped in front of a target, the tank resumes after IntervalMax + 1
                // seconds; for example, with IntervalMax 2 it fires for 3 seconds, then turns
                // randomly and returns to state 1.
                if ((turnTime += Time.deltaTime) > myEnemyLife.IntervalMax + 1) {
                    RunTurn();
                    runstate = 1;
                    anim.speed = 1f;
                    turnTime = 0;
                }
                break;
            case 4:
                //停止时的功能 
                if ((turnTime += Time.deltaTime) > 20) {
                    RunTurn();
                    runstate = 1;
                    anim.speed = 1f;
                    turnTime = 0;
                }
                break;

        }     
    }

    void FixedUpdate() {
        switch (runstate) {
            // In mode 2 roaming starts at once; otherwise the tank stays in state 0 until
            // CheckthisOnMap sees it inside the screen margin.
            case 0:
                if (CGameMain.Instance.modevelu == 2) {
                    runstate = 1;
                }
                else {
                    CheckthisOnMap();
                }
                break;
            // Bounds are clamped only while roaming; in stopped states the velocity is zero.
            case 1:
                if (CGameMain.Instance.modevelu == 2) {
                    EndlessCheckFrameBound();
                }
                else {
                    CheckFrameBound();
                }
                break;
        }
    }

    void SetAnim(int state) {
        anim.SetInteger("animstate", state);
    }

    //射击事件
    void DoShootEvt() {
        // A burst is Ap shots spaced 0.3 s apart; after the last shot of a burst, the longer
        // IntervalMax cooldown starts and burstCount resets to 0.
        if (IntervalTime <= 0 && burstCount < myEnemyLife.Ap && bulletIntevalTime <= 0) {
            FireShooting();
            if (++burstCount >= myEnemyLife.Ap) {
                burstCount = 0;
                IntervalTime = myEnemyLife.IntervalMax;
            }
            bulletIntevalTime = 0.3f;
        }
    }
    //总控射击
    void FireShooting() {
        // Any Imageid not listed falls back to the single straight shot.
        switch (myEnemyLife.Imageid) {
            case 11: ThreeFire(); break;
            case 13: DoFlyFire(); break;
            case 14: FourFire(); break;
            case 15: SplashFire(); break;
            case 16: TwoFire(); break;
            default: DoFire(); break;
        }

    }
     //15Tank 分离技能
    void SplashFire() {
        Rigidbody2D bulletScript;
        // Spawned at the tank centre and then moved to the muzzle below; the range passed here
        // goes to CEnemyBullet3.
        bulletScript = Instantiate(m_Bullet, myform.position, myform.rotation) as Rigidbody2D;
        switch (lastDir) {
            case 0: bulletScript.velocity = new Vector2(0, bulletSp); break;
            case 1: bulletScript.velocity = new Vector2(0, -bulletSp); break;
            case 2: bulletScript.velocity = new Vector2(-bulletSp, 0); break;
            case 3: bulletScript.velocity = new Vector2(bulletSp, 0); break;
        }

        bulletScript.transform.position = myform.TransformPoint(0, firePos, 0);
        bulletScript.GetComponent<CEnemyBullet3>().SetTimeDist(myEnemyLife.ShootDist);

        Instantiate(Eff, bulletScript.transform.position, Quaternion.identity);


    }
    //四向坦克
    void FourFire() {
        Quaternion add;
        Rigidbody2D bulletScript=null;
        Vector3 pos= Vector3.zero;
        // Bullets spawn at the tank centre, rotated 0, 90, 180 and 270 degrees from the facing.
        // pos places only the muzzle flash, on the matching side.
        for (int i = 0; i < 4; i++) {
            add = Quaternion.Euler(0, 0, (i * 90)) * myform.rotation;
            switch (i) {
                case 0: pos = myform.TransformPoint(0, firePos, 0); break;
                case 1: pos = myform.TransformPoint(-firePos, 0, 0); break; 
                case 2: pos = myform.TransformPoint(0, -firePos, 0); break; 
                case 3: pos = myform.TransformPoint(firePos, 0, 0); break;
            } 
            bulletScript = Instantiate(m_Bullet, myform.position, add) as Rigidbody2D;
            // No velocity is set here, so any motion of these bullets has to come from their own
            // component.
            bulletScript.GetComponent<CEnemyBullet1>().SetTimeDist(myEnemyLife.ShootDist);

            Instantiate(Eff, pos, Quaternion.identity);
        }
    }
    //三向坦克
    void ThreeFire() {
        Quaternion add;
        Rigidbody2D bulletScript = null;
        Vector3 pos = Vector3.zero;
        // i runs -1, 0, 1: bullets are turned -20, 0 and +20 degrees and offset -0.2, 0 and +0.2
        // sideways at the muzzle.
        for (int i = -1; i < 2; i++) {
            add = Quaternion.Euler(0, 0, (i * 20)) * myform.rotation;
            pos = myform.TransformPoint(i * 0.2f, firePos, 0);
            bulletScript = Instantiate(m_Bullet, pos, add) as Rigidbody2D;
            bulletScript.GetComponent<CEnemyBullet1>().SetTimeDist(myEnemyLife.ShootDist);

            Instantiate(Eff, bulletScript.transform.position, Quaternion.identity);
        } 
    }
    //双向坦克
    void TwoFire() {
        Rigidbody2D bulletScript = null;
        Vector3 pos = Vector3.zero;
        // i takes only -1 and 1, giving two parallel bullets 0.2 left and right of the muzzle,
        // both moving along lastDir.
        for (int i = -1; i < 2; i += 2) {
            pos = myform.TransformPoint(i * 0.2f, firePos, 0);
            bulletScript = Instantiate(m_Bullet, pos, myform.rotation) as Rigidbody2D;
            switch (lastDir) {
                case 0: bulletScript.velocity = new Vector2(0, bulletSp); break;
                case 1: bulletScript.velocity = new Vector2(0, -bulletSp); break;
                case 2: bulletScript.velocity = new Vector2(-bulletSp, 0); break;
                case 3: bulletScript.velocity = new Vector2(bulletSp, 0); break;
            }
            bulletScript.GetComponent<CEnemyBullet>().SetTimeDist(myEnemyLife.ShootDist);

            Instantiate(Eff, bulletScript.transform.position, Quaternion.identity);
        }
    }
    //反射坦克
    void DoFire() {
        Rigidbody2D bulletScript;
        bulletScript = Instantiate(m_Bullet, myform.position, myform.rotation) as Rigidbody2D;
        switch (lastDir) {
            case 0: bulletScript.velocity = new Vector2(0, bulletSp); break;
            case 1: bulletScript.velocity = new Vector2(0, -bulletSp); break;
            case 2: bulletScript.velocity = new Vector2(-bulletSp, 0); break;
            case 3: bulletScript.velocity = new Vector2(bulletSp, 0); break;
        }

        bulletScript.transform.position = myform.TransformPoint(0, firePos, 0);
        bulletScript.GetComponent<CEnemyBullet>().SetTimeDist(myEnemyLife.ShootDist);

        Instantiate(Eff, bulletScript.transform.position, Quaternion.identity);
    }
    //13Tank 
    void DoFlyFire() {
        Rigidbody2D bulletScript;
        // Unlike DoFire, no velocity is given; only position, rotation and range are set.
        bulletScript = Instantiate(m_Bullet, myform.position, myform.rotation) as Rigidbody2D;

        bulletScript.transform.position = myform.TransformPoint(0, firePos, 0);
        bulletScript.GetComponent<CEnemyBullet>().SetTimeDist(myEnemyLife.ShootDist);

        Instantiate(Eff, bulletScript.transform.position, Quaternion.identity);
    }
    
    //检测是否还在地图上
    void CheckthisOnMap() {
        // A tank moving up is counted as on the map once y passes the low edge + 0.9; the other
        // directions work the same against their own edge. Horizontal margins are 2.1.
        switch (lastDir) {
            case 0:
                if (myform.localPosition.y > ScreenLpt.y + 0.9f) {
                    runstate = 1;
                }
                break;
            case 1:
                if (myform.localPosition.y < ScreenRpt.y - 0.9f) {
                    runstate = 1;
                }
                break;
            case 2:
                if (myform.localPosition.x < ScreenRpt.x - 2.1f) {
                    runstate = 1;
                }
                break;
            case 3:
                if (myform.localPosition.x > ScreenLpt.x + 2.1f) {
                    runstate = 1;
                }
                break;

        }
    }
    //分别射线检测玩家与墙的距离数值：
    void DoLinecast() {
        // A hit on either the role layer or the building layer on the front segment forces a
        // random turn. The player probes are skipped that frame.
        frontRoleHit = Physics2D.Linecast(RayRole[0].position, RayRole[1].position, 1 << LayerMask.NameToLayer("MapRoleLay"));
        frontBuildHit = Physics2D.Linecast(RayRole[0].position, RayRole[1].position, 1 << LayerMask.NameToLayer("BuildLayer"));

        if (frontRoleHit || frontBuildHit) {
            RunTurn();
            return;
        }

        // Both probe points cast toward RayPlayer, so the target counts as in sight if either line
        // reaches the player layer or the brick layer.
        playerHit0 = Physics2D.Linecast(RayRole[0].position, RayPlayer.position, 1 << LayerMask.NameToLayer("PlayerLay"));
        playerHit1 = Physics2D.Linecast(RayRole[1].position, RayPlayer.position, 1 << LayerMask.NameToLayer("PlayerLay"));

        brickHit0 = Physics2D.Linecast(RayRole[0].position, RayPlayer.position, 1 << LayerMask.NameToLayer("BrickLay"));
        brickHit1 = Physics2D.Linecast(RayRole[1].position, RayPlayer.position, 1 << LayerMask.NameToLayer("BrickLay"));

        // This runs every roaming frame until DoStop switches state, so the 0.2 s delays are set
        // just once per sighting.
        if (playerHit0 || playerHit1 || brickHit0 || brickHit1) {
            if (RayAtcPlayer) {
                // Makes the first shot come 0.2 s after stopping, overriding any longer remaining
                // cooldown.
                bulletIntevalTime = 0.2f;
                IntervalTime = 0.2f;
                DoStop(3);
            }
            else {
                DoStop(3);
            }
        }
    }

    //时间转向
    void DoTimeTurn() {
        // turnTimeMax is re-drawn after each turn, using the previous TurnMax as its upper bound.
        if ((turnTime += Time.deltaTime) > turnTimeMax) {
            RunTurn();
            turnTimeMax = Random.Range(0.2f, TurnMax);
            turnTime = 0;
            // Cycles the upper bound of the next random turn delay through 1..7: from the start
            // value 6 it goes 6 -> 1 -> 3 -> 5 -> 7 -> 2 -> 4 -> 6, so turn rhythm keeps
            // changing.
            TurnMax = (TurnMax + 1) % 7 + 1;
        }
    }

    //运行转向
    void RunTurn() {//上下左右
        // Any of the four directions may be picked, including the current one, so a "turn" can
        // keep the heading.
        lastDir = Random.Range(0, 4);
        SetthisDir(lastDir);
    }

    //检查边框
    void CheckFrameBound() {
        // The x and y checks are two separate if chains, so at a corner both can fire and the tank
        // turns twice in one step. Each clamp moves the tank 0.1 further inside than the trigger
        // line, so the next step does not trigger again.
        if (myform.localPosition.x < ScreenLpt.x + 2f) {
            myform.localPosition = new Vector3(ScreenLpt.x + 2.1f, myform.localPosition.y, myform.localPosition.z);
            RunTurn();
        }else if (myform.localPosition.x > ScreenRpt.x - 2f) {
            myform.localPosition = new Vector3(ScreenRpt.x - 2.1f, myform.localPosition.y, myform.localPosition.z);
            RunTurn();
        }if (myform.localPosition.y < ScreenLpt.y + 0.6f) {
            myform.localPosition = new Vector3(myform.localPosition.x, ScreenLpt.y + 0.7f, myform.localPosition.z);
            RunTurn();
        }
        else if (myform.localPosition.y > ScreenRpt.y - 0.6f) {
            myform.localPosition = new Vector3(myform.localPosition.x, ScreenRpt.y - 0.7f, myform.localPosition.z);
            RunTurn();
        }
    }
    /// <summary>
    /// Fixed half-extents of the mode-2 play area, centred on the local origin.
    /// </summary>
    float EdgeX = 2.6f;
    float EdgeY = 2.1f;
    //检查边框  
    void EndlessCheckFrameBound() {
        if (myform.localPosition.x < -EdgeX) {
            myform.localPosition = new Vector3(-EdgeX, myform.localPosition.y, myform.localPosition.z);
            RunTurn();
        }
        else if (myform.localPosition.x > EdgeX) {
            myform.localPosition = new Vector3(EdgeX, myform.localPosition.y, myform.localPosition.z);
            RunTurn();
        }if (myform.localPosition.y < -EdgeY) {
            myform.localPosition = new Vector3(myform.localPosition.x, -EdgeY, myform.localPosition.z);
            RunTurn();
        }
        else if (myform.localPosition.y > EdgeY) {
            myform.localPosition = new Vector3(myform.localPosition.x, EdgeY, myform.localPosition.z);
            RunTurn();
        }
    }

    //死亡处理
    IEnumerator DoDead(bool scorelike) {
        // The random start delay keeps tanks killed together from exploding in lockstep.
        yield return new WaitForSeconds(Random.Range(0.01f, 0.3f));
        AudioSource.PlayClipAtPoint(m_audio[0],  Vector3.zero);
        yield return new WaitForSeconds(1.5f); 
        AudioSource.PlayClipAtPoint(m_audio[1], Vector3.zero);
        Instantiate(Expoled, myform.position, Quaternion.identity); 
        // Destroy takes effect at the end of the frame, so myform and myEnemyLife are still usable
        // for the rest of this step.
        Destroy(gameObject);
        float scal = 0.5f;

        // Effect scale follows the prefab clone name: 0.4 for Tank0 and Tank1, 0.7 for Tank3, 4, 8
        // and 9, and 0.5 for every other name.
        switch (gameObject.name) {
            case "Tank0(Clone)":
            case "Tank1(Clone)":
                scal = 0.4f;
                break;
            case "Tank3(Clone)":
            case "Tank4(Clone)":
            case "Tank8(Clone)":
            case "Tank9(Clone)":
                scal = 0.7f;
                break;
        }

        Transform effectTransform = Instantiate(HoldEx, myform.position, Quaternion.Euler(0, 0, Random.Range(0.1f, 359.5f))) as Transform;
        effectTransform.localScale = new Vector3(scal, scal, 1);

        // Only kills by the player add to the per-type counter (indexed by Imageid) and the score,
        // and only those kills can drop an item.
        if (scorelike) { 
            CGameMain.Instance.enemyId[myEnemyLife.Imageid]++;
            CGameMain.Instance.Scroe += myEnemyLife.score;
            CreatItem();
        }
    }

    void OnCollisionEnter2D(Collision2D coll) {
        // IsDead stops a second hit from running the death sequence again during the delay before
        // Destroy.
        if (coll.gameObject.tag == "PlayerBulletTag" && !IsDead) {
            DoHiitBullet(true);
        }
    }
    void OnTriggerEnter2D(Collider2D coll) {
        if (coll.tag == "PlayerBulletTag" && !IsDead) {
            DoHiitBullet(true);
        }
        else if (coll.tag == "HelpBTag" && !IsDead) {//友方炸弹
            // A friendly bomb still kills, but with scorelike false the kill gives no score or
            // drop.
            DoHiitBullet(false);
        }
        
    }

    void DoHiitBullet(bool scorelike=true) {
        // Fetches the same component already cached in the field.
        CEnemyLife myEnemyLife = GetComponent<CEnemyLife>();
        if ((--myEnemyLife.Life) <= 0) { 
            // The live-enemy count drops at the moment of death, not when the object is destroyed
            // 1.5 s or more later.
            CGameMain.Instance.CurrentNum--;
            IsDead = true;//死亡
            InitExpoled();
            // With the default state 2, Update and FixedUpdate stop all behaviour, so the tank
            // neither moves nor fires while dying.
            DoStop();
            StartCoroutine(DoDead(scorelike));
        }
        else {
            myEnemyLife.AttackColor(); 
            AudioSource.PlayClipAtPoint(m_audio[3], myform.position);
        }
    }

    void InitExpoled() { 
        // Smoke is optional; without it no puffs spawn.
        if (Smoke) {
            float x = 0;
            float y = 0;
            Vector3 pos = Vector3.zero;
            // Two puffs are placed randomly within ±0.2 x and ±0.3 y and parented to the tank, so
            // they are removed along with it.
            for (int i = 0; i < 2; i++) {
                x = Random.Range(-0.2f, 0.2f);
                y = Random.Range(-0.3f, 0.3f);
                Transform effectTransform;
                pos = new Vector3(myform.position.x + x, myform.position.y + y, 0);
                effectTransform = Instantiate(Smoke, pos, Quaternion.identity) as Transform;
                effectTransform.parent = myform;
            }
        }
        
    }

    void CreatItem() {
        // With an empty Things array the index is 0, and the drop below would fail, so Things
        // needs at least one entry.
        int index = Random.Range(0, Things.Length);
        // Random.value > 0.4 gives roughly a 60% chance of a drop.
        if (Random.value > 0.4f) {
            Instantiate(Things[index], myform.position, Quaternion.identity);
            AudioSource.PlayClipAtPoint(m_audio[2],  Vector3.zero);
        }
    }
    /// <summary>
    /// Freezes animation and movement and resets turnTime, so the wait of the new state starts from
    /// zero.
    /// </summary>
    public void DoStop(int state=2) {
        turnTime = 0;
        anim.speed = 0f;
        runstate = state;
        rigidbody2D.velocity = Vector2.zero;
    }
}
