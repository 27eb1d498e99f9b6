/*
 * Pause overlay drawn with the immediate-mode GUI. A centered button opens a small window with two
 * buttons. The left one resets game data, removes the ads and returns to SceneGameMode; the right
 * one resumes play and destroys this object. Both restore Time.timeScale to 1.
 */
using UnityEngine;

public class CMainMenu : MonoBehaviour
{
	public Texture[] guipic;
	private bool mbWindow;
	private float mGuiScale;
	/// <summary>
	/// The screen size is read once, so later resolution changes are not picked up.
	/// </summary>
	private int mWidth = Screen.width;
	private int mHeight = Screen.height;
	private void Start()
	{
		mGuiScale = CGameMain.Instance.InitGUI ();
	}
	private void OnGUI()
	{
		if(mbWindow== false)
		{
			// Sizes scale by mGuiScale and are centered; on an 800-wide screen at scale 1, the
			// button's x is (800 - 256) / 2 = 272.
			if(GUI.Button(new Rect((mWidth - 256.0f * mGuiScale) * 0.5f,(mHeight - 128.0f * mGuiScale) * 0.5f,
			                      256.0f * mGuiScale,128.0f * mGuiScale),guipic[0])) {
				mbWindow = true;
			}
			
		}else{
			GUI.Window(0,new Rect((mWidth - 300.0f * mGuiScale) * 0.5f,(mHeight - 120.0f * mGuiScale) * 0.5f,
			                      300.0f * mGuiScale,120.0f * mGuiScale), MyWindow, guipic[1]);
		}
		
	}
	
	private void MyWindow (int windowID) 
	{ 
		if(GUI.Button(new Rect(20.0f * mGuiScale,60.0f * mGuiScale,100.0f * mGuiScale,40.0f * mGuiScale), guipic[2])) {
			Time.timeScale =1.0f;
			CMads.DeleteInSter();
			CMads.Deleteban();
			CGameMain.Instance.ReSetData();
			Application.LoadLevel("SceneGameMode");
		}
		if(GUI.Button(new Rect(160.0f * mGuiScale,60.0f * mGuiScale,100.0f * mGuiScale,40.0f * mGuiScale), guipic[3])) {
			mbWindow = false;
			Time.timeScale =1.0f;
			Destroy(gameObject);
		}
		
	} 
}
