/*
 * Drives an enemy bullet that bursts into four copies of the Expoled prefabs on contact or after a
 * set delay. Outside mode 2 it is removed once it leaves the screen area taken from CGameMain at
 * Start. In mode 2 it gets a fixed 20-second lifetime instead of the bounds check.
 */
using UnityEngine;
using System.Collections;


public class CEnemyBullet3 : MonoBehaviour
{
    /// <summary>
    /// Must hold at least four entries, because DoHitEvt reads indices 0 to 3.
    /// </summary>
    public Transform[] Expoled;

    private Vector3 scrlpt;
    private Vector3 scrrpt;

    private Transform thisTransform = null;

    private bool bHit = false;

	void Start () 
	{
        thisTransform = this.transform;

        scrlpt = CGameMain.Instance.GetScreenLpt();
        scrrpt = CGameMain.Instance.GetScreenRpt();
        if (CGameMain.Instance.modevelu == 2)
        {
            Destroy(this.gameObject, 20.0f);
        }
	}

    void FixedUpdate()
    {
        if (CGameMain.Instance.modevelu != 2)
        {
            //进行出框断定, 超出边界立即销毁
            CheckFrameBound();
        }
    }
    private void CheckFrameBound()
    {
        // The x bounds are pulled 1.5 units inward on both sides, while the y bounds use the
        // screen corners as given.
        if (thisTransform.localPosition.x < scrlpt.x + 1.5f)
        {
            GameObject.Destroy(this.gameObject);
        }
        else if (thisTransform.localPosition.x > scrrpt.x - 1.5f)
        {
            GameObject.Destroy(this.gameObject);
        }

        if (thisTransform.localPosition.y < scrlpt.y)
        {
            GameObject.Destroy(this.gameObject);
        }
        else if (thisTransform.localPosition.y > scrrpt.y)
        {
            GameObject.Destroy(this.gameObject);
        }
    }

    void OnTriggerEnter2D( Collider2D coll)
    {
        if (coll.tag == "BuildTag" || coll.tag == "Player" || coll.tag == "BrickTag")
        {
            DoHitEvt();
        }
    }

    /// <summary>
    /// Bursts the bullet after _lifeStime seconds unless a contact bursts it first.
    /// </summary>
    public void SetTimeDist(float _lifeStime)
    {
        StartCoroutine(DoBulletTime(_lifeStime));
    }

    IEnumerator DoBulletTime(float _stime)
    {
        yield return new WaitForSeconds(_stime);
        DoHitEvt();
    }

    private void DoHitEvt()
    {
        // Destroy waits for the end of the frame, so a second contact in the same step bursts nothing.
        if (bHit)
        {
            return;
        }
        bHit = true;
        for (int i = 0; i < 4; i++)
        {
            // Copy i is rotated i times 90 degrees, giving directions 0, 90, 180 and 270.
            Instantiate(Expoled[i], this.transform.position, Quaternion.Euler(0, 0, i * 90));
        }
        Destroy(this.gameObject);
    }


}
