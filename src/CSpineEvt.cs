/*
 * Cycles an animation and collider on random timers, and removes itself at start when Option[9] is
 * 0. State 0 waits, then enables the collider and sets animstate 1; state 1 disables it after 1.1
 * seconds and sets animstate 2; state 2 waits again and returns to 0.
 */
using UnityEngine;

public class CSpineEvt : MonoBehaviour {
		Animator m_anim;
		int state;
		float time = 0, maketimes = 6f;
		// Use this for initialization
		void Start () {
				if (CGameMain.Instance.Option[9]==0) {
						Destroy (gameObject);
				} else {
						maketimes = Random.Range (1.1f, 4.1f);
						m_anim = GetComponent<Animator> ();
				}
		}
		void Update () {
				switch (state) {
				case 0:
						time = time + Time.deltaTime;
						if (time > maketimes) {
								gameObject.collider2D.enabled = true;
								SetAnim (1, 1);
								time = 0;
						}
						break;
				case 1:
						time = time + Time.deltaTime;
						if (time > 1.1f) {
								gameObject.collider2D.enabled = false;
								SetAnim (2, 2);
								time = 0;
						}
						break;
				case 2:
						time = time + Time.deltaTime;
						if (time > maketimes) {
								SetAnim (0, 0);
								time = 0;
						}
						break;
				}
		}
		void SetAnim (int animState,int nextState) {
				m_anim.SetInteger ("animstate", animState);
				this.state = nextState;
				// Every state change picks a new wait between 1.1 and 4.1 seconds.
				maketimes = Random.Range (1.1f, 4.1f);
		}
}
