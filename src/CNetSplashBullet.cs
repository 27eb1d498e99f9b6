/*
 * Splash projectile that moves along its local up at 5 units per second, shrinks toward 0.05 scale
 * and is destroyed after 0.35 s. It kills any player tank whose view ID differs from its
 * CNetBullet owner ID, then turns its collider off for 0.2 s.
 */
using UnityEngine;

public class CNetSplashBullet : MonoBehaviour {
	private float timeCount = 0;
	private bool bBroken = false;
	private float scaleFactor = 1;

	void Start () {
		Destroy(this.gameObject, 0.35f);
	}
	
	void Update () {
		transform.Translate (Vector3.up * 5 * Time.deltaTime);
		transform.localScale = new Vector3 (scaleFactor, scaleFactor, 1);
		scaleFactor = Mathf.Lerp (scaleFactor, 0.05f, Time.deltaTime*3);
		if (bBroken) {
			timeCount += Time.deltaTime;
			if (timeCount > 0.2f) {
				bBroken = false;
				gameObject.collider2D.enabled = true;
				timeCount = 0;
			}
		}
	}

	void OnTriggerEnter2D (Collider2D c) {
		if (c.tag == "Player") {
			int value = c.GetComponent<PhotonView>().viewID;
			int value2 = gameObject.GetComponent<CNetBullet>().GetViewId();
			// A matching view ID means the tank that fired it, which is skipped.
			if(value != value2) {
			c.GetComponent<CNetPlayer> ().SetDead ();
			gameObject.collider2D.enabled = false;
			bBroken = true;
			}
		}
	}
}
