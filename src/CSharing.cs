/*
 * Reads the shared settings once at start and, when they exist and the share flag is on, keeps the
 * unescaped share link; otherwise the object is hidden and its collider turned off so it cannot be
 * tapped.
 */
using UnityEngine;
using System.Collections;
using cn.bmob.io;
//传播界面对象  喘气页面
public class CSharing : MonoBehaviour {
		string loadurl=string.Empty;
		// Use this for initialization
		void Start () {
		StartCoroutine (SharedUpdate ());
	}
	IEnumerator SharedUpdate () {
		CShareddate pdate = CGameMain.Instance.tdate;
		if (pdate!=null) {
			if (pdate.Sharedbtnok1.Get()) {
				loadurl = WWW.UnEscapeURL (pdate.SharedAdd);
			} else {
				gameObject.collider2D.enabled = false;
				gameObject.renderer.enabled =false;
			}
		} else {
			gameObject.collider2D.enabled = false;
			gameObject.renderer.enabled =false;
		}
		
		yield return new WaitForSeconds(0.2f);
	}

	bool touched;
	/// <summary>
	/// Ignores further taps until Share clears the flag 0.8 seconds later.
	/// </summary>
	void OnMouseDown() {
		if (!touched) {
			StartCoroutine (Share ());
			touched=true;			
		}
	}
		IEnumerator Share () {
			CMads.sharding (loadurl);
			yield return new WaitForSeconds(0.8f);
			touched=false;
		}
	}
