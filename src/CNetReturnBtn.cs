/*
 * On the first click, plays the click animation, calls the parent's CNetWorkManage.DoReturnbtn and
 * loads t_Scene after 1.5 s; clicked blocks repeat clicks.
 */
using UnityEngine;
using System.Collections;

public class CNetReturnBtn : MonoBehaviour {
	public string t_Scene;
	private Animator theAnimator;
	private bool clicked;
	// Use this for initialization
	void Start () {
		theAnimator = GetComponent<Animator> ();
	}

	void OnMouseDown () {
		if(!clicked){
			theAnimator.SetTrigger("Clicked");
			StartCoroutine (LoadScene());
			transform.parent.GetComponent<CNetWorkManage> ().DoReturnbtn ();
			clicked = true;
		}
	}

	IEnumerator LoadScene () {
		yield return new WaitForSeconds (1.5f);
		Application.LoadLevel (t_Scene);
	}
}
