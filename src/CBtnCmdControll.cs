/*
 * On the first click, sets the Clicked animation trigger and loads t_Scene 0.7 seconds later; the
 * Clicked flag ignores any further clicks.
 */
using UnityEngine;
using System.Collections;

public class CBtnCmdControll : MonoBehaviour 
{
	public string t_Scene;

	Animator anim;
	bool  Clicked = false;
	
	void Start () 
	{
		anim = GetComponent<Animator>();
	}
	
	void OnMouseDown()
	{
		if(!Clicked)
		{
			anim.SetTrigger("Clicked");
			StartCoroutine(LoadScene());
			Clicked = true;
		}
	}
	
	IEnumerator LoadScene()
	{
		yield return new WaitForSeconds(0.7f);
		Application.LoadLevel(t_Scene);
	}
}
