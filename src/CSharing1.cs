/*
 * Does the same as the other share button, except that it shows itself whenever the shared
 * settings exist, without checking the share flag. A tap passes the unescaped link to
 * CMads.sharding and blocks repeat taps for 0.8 seconds.
 */
using UnityEngine;
using System.Collections;
//传播界面对象 炸弹页面
public class CSharing1 : MonoBehaviour {
		string loadurl=string.Empty;
		// Use this for initialization
		void Start () {
				StartCoroutine (SharedUpdate ());
		}
		IEnumerator SharedUpdate () {
				CShareddate pdate = CGameMain.Instance.tdate;
				if (pdate!=null) {
						loadurl = WWW.UnEscapeURL (pdate.SharedAdd);
				} else {
						gameObject.collider2D.enabled = false;
						gameObject.renderer.enabled =false;
				}
				yield return new WaitForSeconds(0.2f);
		}
		
		bool touched;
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
