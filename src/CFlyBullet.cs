/*
 * Moves a homing bullet along its local up at 4 units per second and, after a 0.2 s delay, steers
 * it toward an enemy within twice CGameMain's PlayerAp. Candidates are the objects tagged EnemyTag
 * when the bullet starts, so enemies that appear later are never targeted.
 */
using UnityEngine;
using System.Collections;

public class CFlyBullet : MonoBehaviour {
    GameObject[] ef;
    Transform myT;
    bool bFollow;
	// Use this for initialization
	void Start () {
        myT = transform;
        ef = GameObject.FindGameObjectsWithTag("EnemyTag");
        StartCoroutine(DoFollowTime());
	}
    IEnumerator DoFollowTime()
    {

        yield return new WaitForSeconds(0.2f);
        bFollow = true;
    }
	// Update is called once per frame
	void Update () {
        myT.Translate(Vector3.up * Time.deltaTime * 4.0f);
        if (bFollow)
            FindEnemy();
	}

    void FindEnemy()
    {
        // The first live enemy in range wins, not the nearest; destroyed ones compare equal to
        // null and are skipped.
        foreach (GameObject item in ef)
        {
            if (item == null)
                continue;
            if (Vector3.Distance(myT.position, item.transform.position) < CGameMain.Instance.PlayerAp * 2)
            {

                // Same angle conversion as the tower aim: local up turns toward the target, eased
                // by Slerp with deltaTime times 5.
                float angle = 180 / Mathf.PI * Mathf.Atan((item.transform.position.y - myT.position.y) / (item.transform.position.x - myT.position.x));
                if (item.transform.position.x - myT.position.x < 0)
                    angle += 90;
                else
                    angle -= 90;

                Quaternion q = Quaternion.Euler(new Vector3(0, 0, angle));
                myT.rotation = Quaternion.Slerp(myT.rotation, q, Time.deltaTime * 5f);
                break;
            }
        }
    }
	
}
