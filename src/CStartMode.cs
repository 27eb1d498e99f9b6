/*
 * Starts the game from the title screen on the first tap: it may load a banner, resets mode and
 * game data, plays the click animation and loads the target scene in the background.
 */
using UnityEngine;
using System.Collections;
//显示开始场景图片 跳转到选模式场景
public class CStartMode : MonoBehaviour {
		public string t_Scene;
	private Animator m_anim;
	
	// Use this for initialization
	void Start () {
		m_anim = GetComponent<Animator>();
	}
		void showbanner() {
				CShareddate pdate = CGameMain.Instance.tdate;
				if (pdate!=null) {
						if (pdate.shbanner.Get ()) {
								// Screen height in pixels picks which banner loader runs; nothing
								// loads if the settings are missing or the flag is off.
								if (Screen.height >500) {
										CMads.loadBan ();			
								} else {
										CMads.loadBan2();
								}
						}
				}
		}

		/// <summary>
		/// Never cleared, so only the first tap has any effect.
		/// </summary>
		bool touched;//bool touched用来限制OnMouseDown中语句的连续执行

		void OnMouseDown() {
				if (!touched){
						showbanner ();
						CGameMain.Instance.modevelu = 0;
						m_anim.SetTrigger ("Clicked");
						// The coroutine runs up to its first yield here, so CMads.Setuser is
						// called before ReSetData below.
						StartCoroutine (LoadScene ());
						touched = true;
						CGameMain.Instance.ReSetData ();
				}
		}
		IEnumerator LoadScene () {
				CMads.Setuser ();
				yield return new WaitForSeconds(0.7f);
				//AsyncOperation 类型(异步操作)允许在后台加载关卡的同时在前台出创建一个连续的动画
				AsyncOperation async_game = Application.LoadLevelAsync (t_Scene);
				//允许异步操作完成之前从关卡加载中返回
				yield return async_game;
		}
}
