/*
 * On the first click, sets mode 2, fires the "Clicked" animation trigger, resets game data and
 * loads t_Scene after 0.7 s; islosd blocks any further clicks.
 */
using UnityEngine;
using System.Collections;

public class CEndlessStart : MonoBehaviour {
	public string t_Scene;
	Animator svrAnimatetion;
	bool islosd;
	// Use this for initialization
	void Start () {
		svrAnimatetion = GetComponent<Animator> ();
	}
	void OnMouseDown() {
		if (!islosd) {
			CGameMain.Instance.modevelu = 2;
			svrAnimatetion.SetTrigger("Clicked");
			StartCoroutine(LoadScene());
			islosd = true;
			CGameMain.Instance.ReSetData();	
		}

	}
	IEnumerator LoadScene() {
		CMads.Setuser();
		yield return new WaitForSeconds (0.7f);
		yield return Application.LoadLevelAsync (t_Scene);
	}
}
