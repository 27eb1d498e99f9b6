/*
 * Moves a short-lived shot upward and shrinks it each frame, and turns its collider off for 0.2
 * seconds after touching an enemy or brick.
 */
using UnityEngine;

public class CSplashBullet : MonoBehaviour {
	
	float time;
	bool coltri = false;
		float bulletSCL = 1;
	// Use this for initialization
	void Start () {
		Destroy(gameObject,0.35f);
	}
	
	// Update is called once per frame
	void Update () {
		transform.Translate (Vector3.up * 5 * Time.deltaTime);
				transform.localScale = new Vector3 (bulletSCL, bulletSCL, 1);
				// Lerp toward 0.05 shrinks fast at first and slower later; the new scale shows on
				// the next frame.
				bulletSCL = Mathf.Lerp (bulletSCL, 0.05f, Time.deltaTime * 3);
		if (coltri == true) {
				time = time + Time.deltaTime;
				if (time > 0.2f) {
						coltri = false;
						gameObject.collider2D.enabled = true;
						time = 0;
				}
		}
	}
	void OnTriggerEnter2D(Collider2D c) {
		if (c.tag == "EnemyTag" || c.tag == "BrickTag") {
				gameObject.collider2D.enabled = false;
				coltri = true;
		}
	}
}
