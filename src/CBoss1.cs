/*
 * Moves a multi-part boss along the points of a CDrowPath and runs its death sequence. ShowId
 * picks the pattern. With 25 the boss heads to random points at random speeds, with 26 it walks
 * the points in order and turns itself and its CBossTower children at each, and with 27 it walks
 * them in order. The public CheckDead counts calls up to childcount, then starts state 2, where
 * sixteen random explosions play 0.3 s apart before the kill is counted and the object destroyed.
 * DoStop(4) freezes the boss for 20 seconds before path movement resumes.
 */
using UnityEngine;

/// <summary>
/// boss_关卡1
/// </summary>
public class CBoss1 : MonoBehaviour
{
 
    /// <summary>
    /// Index into CGameMain's showId, faceLevId and enemyId, and the selector for the movement
    /// pattern in Update.
    /// </summary>
    public int ShowId = 25;
    //路线
    public CDrowPath targetPath;
    //爆炸物
    public Transform[] Eff;
    public AudioClip[] m_audio;

    private float moveSp = 0.7f;  //移动速度

    private Transform m_Transform;
    private int tempaction = 0;
    private int path = 0;       //路点
    /// <summary>
    /// Counts CheckDead calls, then is reset and reused to count death explosions.
    /// </summary>
    private int deadcount;
    private float delaydead;
    /// <summary>
    /// Number of CheckDead calls that kill the boss. For ShowId 27, one child is not counted.
    /// </summary>
    private int childcount;
    private Animator tempani;

    // Use this for initialization
    void Start()
    {
        if (CGameMain.Instance.showId[ShowId] == 0)
        {
            CGameMain.Instance.showId[ShowId] = 1;
        }

        CGameMain.Instance.faceLevId[ShowId] = 1;
        m_Transform = transform;
        tempani = GetComponent<Animator>();
        if (ShowId == 25)
        {
            // Only ShowId 25 starts at a random point and speed; the others start at point 0 with
            // speed 0.7.
            path = Random.Range(0, targetPath.m_Pathpt.Length);
            moveSp = Random.Range(0.7f, 1.5f);
        }

        childcount = m_Transform.childCount;

        if (ShowId == 27)
        {
            childcount = m_Transform.childCount - 1;
        }
         
    }

    void Update()
    {
        switch (tempaction)
        {
            case 0:
                
                // MoveTowards never overshoots, so the point is always reached. CheckMinDist
                // compares a squared distance, so 0.1 means about 0.32 units.
                m_Transform.position = Vector3.MoveTowards(m_Transform.position, targetPath.m_Pathpt[path].position, Time.deltaTime * moveSp);
                if (CheckMinDist(0.1f, targetPath.m_Pathpt[path]))
                {
                    switch (ShowId)
                    {
                        case 25:
                            path = Random.Range(0, targetPath.m_Pathpt.Length); 
                            moveSp = Random.Range(0.7f, 1.2f);
                            break;
                        case 26:
                            // Wraps after the last point; with six points the sequence goes 4, 5,
                            // 0, 1.
                            path = (++path) % targetPath.m_Pathpt.Length;
                            // CheckDir reads the new index, so the facing is set for the point now
                            // being headed to.
                            CheckDir();
                            moveSp = Random.Range(0.7f, 1.2f);
                            break;
                        case 27:
                            path = (++path) % targetPath.m_Pathpt.Length;
                            break;
                        default:
                            break;
                    }
                     
                }
                break;
            case 1:
                break;
            case 2:    //死亡
                if ((delaydead += Time.deltaTime) > 0.3f)
                {
                    delaydead = 0;
                    //制造随机爆炸物
                    DeadExpoled();

                    if (++deadcount > 15)
                    {
                        deadcount = 0;
                        tempaction = 100;
                        CGameMain.Instance.enemyId[ShowId]++;
                        Destroy(gameObject);
                    } 
                }
                break;

            case 3:
                break;

            case 4:
                if ((delaydead += Time.deltaTime) > 20)
                {
                    tempaction = 0;
                    tempani.speed = 1;
                    delaydead = 0;
                }
                break;

        }

    }

    void CheckDir()
    {
        // The towers' fire angle is always the body rotation plus 180 mod 360: 90 gives 270, 270
        // gives 90, and 0 gives 180. Any index above 5 leaves both unchanged.
        switch (path)
        {
            case 0:
            case 1:
                m_Transform.rotation = Quaternion.Euler(0, 0, 90);
                SetChildAngle(270);
                break;
            case 3:
            case 4:
                m_Transform.rotation = Quaternion.Euler(0, 0, 270);
                SetChildAngle(90);
                break;
            case 2:
            case 5:
                m_Transform.rotation = Quaternion.identity;
                SetChildAngle(180);
                break;
            default:
                break;
        }
    }

    void SetChildAngle(int fireAng)
    {
        // Enumerating the Transform visits direct children only.
        foreach(Transform chi in m_Transform)
        {
            // A destroyed tower's blast is parented here too and has no CBossTower, so it is skipped.
            if(chi == null || chi.GetComponent<CBossTower>() == null)
            {
                continue;
            }
            chi.GetComponent<CBossTower>().fireAngle = fireAng;
        }
    }

    


    /// <summary>
    /// 最小判断
    /// </summary>
    bool CheckMinDist(float disvlu, Transform othertrs)
    {
        bool breturn = false;

        //计算与目标的距离
        float dist = (m_Transform.position - othertrs.position).sqrMagnitude;
        // disvlu is therefore a squared distance, not a plain one.
        if (dist <= disvlu)
        {
            breturn = true;
        }
         
        return breturn;
    }

    void DeadExpoled()
    {
        float disRand = 0;
        float disRand1 = 0;
        // One index picks both the effect and the clip, so m_audio is read at every index of Eff.
        int whch = Random.Range(0,Eff.Length);
        Vector3 lpt = Vector3.zero;

        disRand = Random.Range(-1.3f, 1.3f);
        disRand1 = Random.Range(-0.6f, 0.6f);
        lpt = new Vector3(m_Transform.position.x + disRand, m_Transform.position.y + disRand1, 0);
        Instantiate(Eff[whch], lpt, Quaternion.identity);
        AudioSource.PlayClipAtPoint(m_audio[whch], Vector3.zero);

    }

    //停止
    public void DoStop(int state = 2)
    {
        // No velocity is touched, because movement here is MoveTowards in state 0 only, so any
        // other state already stands still.
        delaydead = 0;
        tempani.speed = 0;
        tempaction = state;
    }

    public void CheckDead()
    {
        // With a childcount of 3, the third call starts death. deadcount is zeroed so that it can
        // count explosions from zero, and ShowId 26 also sets the animator's animstate to 1.
        if (++deadcount >= childcount)
        {
            deadcount = 0;
            DoStop(2);
            if (ShowId == 26)
            {
                tempani.SetInteger("animstate", 1);
            }

        }

    }

    /// <summary>
    /// Spawns Eff[3] within 1.3 by 0.6 units of the centre, the same area used by the death
    /// explosions.
    /// </summary>
    public void initfire()
    {
        float disRand = Random.Range(-1.3f, 1.3f);
        float disRand1 = Random.Range(-0.6f, 0.6f);

        Vector3 lpt = new Vector3(m_Transform.position.x + disRand, m_Transform.position.y + disRand1, 0);

        Instantiate(Eff[3], lpt, Quaternion.identity);
    }

}
