/*
 * Drives an air-strike plane that flies upward at 8 units per second. Every 0.3 seconds it drops
 * two blast effects in a band around itself, plays one random clip, and hits every enemy at or
 * below its height. Enemies it hits are either skipped, damaged or destroyed, depending on their
 * object name. The plane destroys itself once it is 2 units past the y of the screen's right
 * point.
 */
using UnityEngine;

public class CAirPlaneBoom : MonoBehaviour {

    public Transform[] eff;
    public AudioClip[] m_audio;
    

    private float tf;
    private Vector3 m_screenrpt;
    private GameObject[] m_enemies;
    //飞机
    void Start()
    {
        rigidbody2D.velocity = new Vector2(0, 8);
        m_screenrpt = CGameMain.Instance.GetScreenRpt();
        // Enemies are gathered only once, here. Enemies spawned later are never hit, and ones
        // destroyed since then compare equal to null and are skipped.
        m_enemies = GameObject.FindGameObjectsWithTag("EnemyTag");
    }

    void Update()
    {

        if ((tf += Time.deltaTime) > 0.3f)
        {
            float disRand = 0; 
            float disRand1 = 0;
            // The clip is chosen once per tick, so both blasts of a tick share one sound.
            int clipIndex = Random.Range(0, m_audio.Length);
            Vector3 lpt = Vector3.zero;
            for (int i = 0; i < 2; i++)
            {
                disRand = Random.Range(-3.8f, 3.8f);
                disRand1 = Random.Range(-1.1f, 1.1f);
                lpt = new Vector3(transform.position.x + disRand, transform.position.y + disRand1, 0);
                Instantiate(eff[0], lpt, Quaternion.identity);
            }

            tf = 0;
            //攻击身下的怪
            AttatckEnemy();
            //声音
            AudioSource.PlayClipAtPoint(m_audio[clipIndex], Vector3.zero); 
        }

        if(transform.localPosition.y > m_screenrpt.y + 2)
        {
            Destroy(gameObject);
        }
	}

    void AttatckEnemy()
    {
        foreach (GameObject g in m_enemies)
        {
            if (g == null)
            {
                continue;
            }

            // The test runs on every tick, so an enemy that has lost only one life stays in the
            // list and loses another life on each later tick while the plane is above it.
            if (transform.position.y >= g.transform.position.y)
            {

                // BTank1 to BTank3 are left alone. The listed tougher enemies lose one life per
                // tick. Any other enemy is destroyed and lowers CurrentNum, which is clamped so it
                // never goes below zero.
                switch (g.name)
                {
                    case "BTank1":
                    case "BTank2":
                    case "BTank3":
                        //不销毁
                        continue;
                    case "Tank17(Clone)":
                    case "Tank18(Clone)":
                    case "BTank0_D":
                    case "BTank0_L":
                    case "BTank0_U":
                    case "BTank0_R":
                    case "BossTower":
                    case "BossTower1":
                        g.GetComponent<CEnemyLife>().Life--;
                        Instantiate(eff[1], g.transform.position, Quaternion.identity);
                        break;
                    default:
                        // Unity defers Destroy until the end of the frame, so reading
                        // g.transform.position on the next line still works.
                        Destroy(g);
                        Instantiate(eff[1], g.transform.position, Quaternion.identity);

                        //杀死note怪
                        if (--CGameMain.Instance.CurrentNum <= 0)
                        {
                            CGameMain.Instance.CurrentNum = 0;
                        }
                        break;
                }   
            }
        }
    }
}
