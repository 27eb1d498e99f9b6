/*
 * A clickable that loads t_Scene once openLev[6] is 1 and otherwise shows an info popup, with
 * hasClicked blocking repeat clicks.
 */
using UnityEngine;
using System.Collections;

public class CRockEvt : MonoBehaviour {

    public string t_Scene;
	public Transform txtInfo;
	
	Animator _anim;
	bool hasClicked=false;
	
	void Start () {
	
		_anim=GetComponent<Animator>();
		if(CGameMain.Instance.openLev[6]==1){
			// The first child's renderer is shown only while openLev[6] is not 1.
			transform.GetChild(0).renderer.enabled=false;
		}else{
			transform.GetChild(0).renderer.enabled=true;
		}

	}
	
	void OnMouseDown()
	{
		if(!hasClicked)
		{	
			if(CGameMain.Instance.openLev[6]==1){
				_anim.SetTrigger("Clicked");	
				CGameMain.Instance.ReSetData();
				StartCoroutine(LoadScene());	
			}else{
				var pos=transform.position;
				Instantiate(txtInfo,new Vector3(pos.x+2.1f,transform.position.y,0),Quaternion.identity);
				StartCoroutine(DclickedCoroutine())	;
			}
			
			// After a load starts, hasClicked is never reset; the popup path clears it after 2.2
			// s.
			hasClicked=true;
		}
		
	}
	
	IEnumerator DclickedCoroutine()
	{
	
		yield return new WaitForSeconds(2.2f);
		hasClicked=false;	
	}

	
	IEnumerator LoadScene()
	{
		yield return new WaitForSeconds(0.7f);
		yield return Application.LoadLevelAsync(t_Scene);
		
	}
}
