/*
 * Runs a bullet that explodes when its lifetime ends or when it hits buildings, enemies or bricks,
 * and that is removed outside the screen bounds. SetTimeDist starts the lifetime, and its second
 * argument selects the collision behaviour; only 0 reacts to anything. Against enemy bullets, the
 * outcome depends on their BulletdestroyId.
 */
using UnityEngine;
using System.Collections;

public class CFrindBullet : MonoBehaviour {
    public Transform Expoled;
    Vector3 LPt, RPt;
    Transform myT;
    int iBoss;
    void Start()
    {
        myT = transform;
        // The bounds are read once here and never refreshed, and they are compared with
        // localPosition below.
        LPt = CGameMain.Instance.GetScreenLpt();
        RPt = CGameMain.Instance.GetScreenRpt();

    }
	// Update is called once per frame
	void FixedUpdate () {
     
        CheckFrameBound();
	}

    void CheckFrameBound()
    {
        // The x limits are pulled 1.5 units inward on both sides; the y limits use the points as
        // they are.
        if (myT.localPosition.x < LPt.x + 1.5f)
        {
            Destroy(this.gameObject);
        }
        else
            if (myT.localPosition.x > RPt.x - 1.5f)
            {
                Destroy(this.gameObject);

            }
        if (myT.localPosition.y < LPt.y)
        {
            Destroy(this.gameObject);
        }
        else
            if (myT.localPosition.y > RPt.y)
            {
                Destroy(this.gameObject);

            }



    }

    void OnTriggerEnter2D(Collider2D other)
    {
        int id = -1;
        // iBoss stays 0 until SetTimeDist sets it, so collisions are handled from the moment of
        // spawn.
        switch (iBoss)
        {
            case 0:
                if (other.tag == "BuildTag" || other.tag == "EnemyTag" || other.tag == "BrickTag")
                {
                    DoHitEvt();


                }
                else
                    if (other.tag == "EnemyBulletTag")
                    {
                        // An id of 0 cancels both bullets and spawns the hit effect; other ids let
                        // this bullet pass through.
                        id = other.gameObject.GetComponent<CDeleteObj>().BulletdestroyId;
                        if (id == 0)
                        {
                            Destroy(this.gameObject);
                            Destroy(other.gameObject);
                            CollisionBulletEvt("BulletHitEx");
                        }
                    }
                    else
                        if (other.tag == "ESBulletTag")
                        {
                            id = other.gameObject.GetComponent<CDeleteObj>().BulletdestroyId;
                            // Id 60 destroys only this bullet and leaves the other one in place.
                            if (id == 60)
                            {
                                Destroy(this.gameObject);
                                CollisionBulletEvt("BulletHitEx");
                            }
                        }

                break;
            case 1:
                break;
            default:
                break;
        }


    }
    public void SetTimeDist(float wt, int b)
    {
        iBoss = b;
        StartCoroutine(DoBulletTime(wt));
    }
    IEnumerator DoBulletTime(float waitTime)//依据设定时间删除物件
    {
        yield return new WaitForSeconds(waitTime);
        DoHitEvt();


    }

    void DoHitEvt()
    {
        Instantiate(Expoled, myT.position, Quaternion.identity);
        Destroy(this.gameObject);

    }
    void CollisionBulletEvt(string s)
    {




        // Loads the named prefab from Resources on each call and places it at the bullet's
        // position.
        GameObject notice = Instantiate(Resources.Load(s, typeof(GameObject))) as GameObject;
        notice.transform.position = myT.position;



    }
}
