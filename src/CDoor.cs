/*
 * Moves the object up or down at 8 units per second, as isup chooses, and destroys it once its
 * local y is more than 3 units past the screen y bounds taken from CGameMain.Instance in Start.
 */
using UnityEngine;

public class CDoor : MonoBehaviour {
	//damejyuの上と下の設定
	public bool isup;
	 Vector3 startpt;
	 Vector3 endpt;
	Transform thistran;
	// Use this for initialization
	void Start () {
		thistran = transform;
		startpt = CGameMain.Instance.GetScreenLpt();
		endpt = CGameMain.Instance.GetScreenRpt();
	}
	
	// Update is called once per frame
	void Update () {
		if (isup) {
			thistran.Translate(Vector3.up * 8.0f * Time.deltaTime);		
		} else {
			thistran.Translate(Vector3.down * 8.0f * Time.deltaTime);		
		}
		CheckFrameBound ();

	}

	void CheckFrameBound() {
		if (thistran.localPosition.y < startpt.y - 3.0f) {
			Destroy (gameObject);
		} else if (thistran.localPosition.y > endpt.y + 3.0f) {
			Destroy (gameObject);		
		}
	}
}
