/*
 * Steers a bullet that flies along its own up axis at 2 units per second toward the first
 * Player-tagged object within 4 units. Steering starts 0.2 seconds after spawn and then runs only
 * in the first 0.6 seconds of each repeating 2.5-second cycle.
 */
using UnityEngine;
using System.Collections;

public class CEnemyBullet2 : MonoBehaviour
{
    private GameObject[] curenemy;

    private Transform thisTransform = null;

    private float curptime = 0;

    private bool isReady = false;

	void Start () 
	{
       thisTransform = this.transform;
       // Targets are gathered once, so Player objects spawned later are never chased.
       curenemy = GameObject.FindGameObjectsWithTag("Player");
       StartCoroutine( DoFollowTime());
	}

    IEnumerator DoFollowTime()
    {
        yield return new WaitForSeconds(0.2f);
        isReady = true;
    }

	
	void Update () 
    {

        thisTransform.Translate(Vector3.up * Time.deltaTime*2);

        curptime += Time.deltaTime;
        // Counter wraps every 2.5 seconds, giving steering windows such as 0 to 0.6, then 2.5 to
        // 3.1.
        if (curptime >= 2.5f )
        {
            curptime = 0;
        }

        if (isReady && curptime < 0.6f)
        {
            FindEnemy();
        }
	}

    void FindEnemy()
    {
        float dis;
        for (int i = 0; i < curenemy.Length; i++)
        {
            if (curenemy[i] == null) continue;

            dis = Vector3.Distance(thisTransform.position, curenemy[i].transform.position);
            if (dis < 4.0f)
            {
                // Atan yields -90 to 90 degrees. The plus or minus 90 makes local up face the
                // target; a target straight right gives 0 - 90 = -90.
                float angle = Mathf.Rad2Deg * Mathf.Atan((curenemy[i].transform.position.y - thisTransform.position.y) / (curenemy[i].transform.position.x - thisTransform.position.x));
                if (curenemy[i].transform.position.x - thisTransform.position.x < 0)
                {
                    //向左边 
                    angle += 90;
                }
                else
                {
                    //向右边
                    angle -= 90;
                }

                Quaternion targetRotation = Quaternion.Euler(new Vector3(0, 0,angle));
                // Slerp turns only part of the way each frame, so the bullet curves instead of
                // snapping.
                thisTransform.rotation = Quaternion.Slerp(thisTransform.rotation, targetRotation, Time.deltaTime *5);
                break;
            }
        }
    }

}
