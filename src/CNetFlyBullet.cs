/*
 * Homing bullet that moves 4 units per second along its local up axis. From 0.2 s after it
 * appears, it turns toward the first player within 3 units that is not its shooter. The player
 * list is taken once at Start, and players destroyed since then are skipped.
 */
using UnityEngine;
using System.Collections;

public class CNetFlyBullet : MonoBehaviour
{
	private GameObject[] objPlayer;
	private Transform mThisTransform;
	private bool bFollow;
	// Use this for initialization
	private void Start ()
	{
		mThisTransform = transform;
		objPlayer = GameObject.FindGameObjectsWithTag ("Player");
		StartCoroutine (DoFollowTime ());
	}
	IEnumerator DoFollowTime()
	{
		yield return new WaitForSeconds(0.2f);
		bFollow = true;
	}
	// Update is called once per frame
	private void Update ()
	{
		mThisTransform.Translate(Vector3.up *Time.deltaTime *4);
		if (bFollow) {
			FindEnemy ();
		}
	}
	
	private void FindEnemy ()
	{
		foreach (GameObject tmpobj in objPlayer) {
			if(tmpobj == null){
				continue;
			}
			int tmpId =tmpobj.GetComponent<PhotonView>().viewID;
			// The shooter's id comes from the CNetBullet on the same object, so this bullet never
			// homes in on its own shooter.
			int thisId =GetComponent<CNetBullet>().GetViewId();
			if(thisId == tmpId){
				continue;
			}
			if(Vector3.Distance(mThisTransform.position,tmpobj.transform.position) < 3.0f ){
				// The arctangent gives the angle of the line to the target, and adding or
				// subtracting 90 turns it into a z rotation that points local up at the target.
				// For example, a target straight to the right gives 0 - 90 = -90.
				float jiao = Mathf.Rad2Deg * Mathf.Atan((tmpobj.transform.position.y - mThisTransform.position.y)/(tmpobj.transform.position.x - mThisTransform.position.x));
				if(tmpobj.transform.position.x - mThisTransform.position.x < 0.0f){
					jiao+=90;
				}else{
					jiao-=90;
				}
				Quaternion post = Quaternion.Euler(new Vector3(0.0f,0.0f,jiao));
				// Each frame turns only a fraction of the way, and only the first target in range
				// steers the bullet.
				mThisTransform.rotation = Quaternion.Slerp(mThisTransform.rotation, post, Time.deltaTime*5);
				break;
			}
		}
	}
}
