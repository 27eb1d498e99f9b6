/*
 * Loading screen that loads the next level scene in the background and grows a bar (this object's
 * x scale) toward the load progress. Scene activation is held back until the bar passes 0.98. The
 * bar's target follows the reported progress up to 0.9 and is set to 1 after 3.5 s.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 异步载入数据
/// </summary>
public class CLoadingScene : MonoBehaviour
{
	private int mLevel;
	private float mProgress = 0.08f;
	private float mTime;
	//需要异步跳转的目标场景 ,加载过程中为黑屏
	private AsyncOperation mAsyncScene;
	private float mTargetProgress = 0.08f;
	private float mAddSpeed = 0.002f;
	private void Start ()
	{
		CGameMain.Instance.audio.Stop ();
		mAddSpeed = Random.Range (0.002f, 0.006f);
		// Levels wrap every 36, with 0 mapped to 36, so LevelNum 36 loads Level_36 and LevelNum 37
		// loads Level_1.
		mLevel = CGameMain.Instance.LevelNum % 36;
		StartCoroutine (Loaded ());
	}

	IEnumerator Loaded ()
	{
		CShareddate tmpdate = CGameMain.Instance.tdate;
		if (tmpdate != null) {
			if (tmpdate.gopenappAds.Get ()) {
				CMads.loadAds ();
			} else {
				CMads.LoadInster ();
			}
		} else {
			CMads.LoadInster ();
		}
		if (mLevel == 0) {
			mLevel = 36;
		}
		mAsyncScene = Application.LoadLevelAsync ("Level_" + mLevel);
		mAsyncScene.allowSceneActivation = false;
		yield return new  WaitForSeconds (3.5f);
		mTargetProgress = 1.0f;
		yield return mAsyncScene;
	}

	private void Update ()
	{
		if (mAsyncScene != null) {
			if (mTargetProgress <= 0.9f) {
				mTargetProgress = mAsyncScene.progress;
			}
		}
		mTime += Time.deltaTime;
		transform.localScale = new Vector3 (mProgress, 1.0f, 1.0f);
		// The Lerp factor grows with elapsed time, so the bar speeds up; with mAddSpeed at 0.004
		// the factor is 0.04 after 10 s.
		mProgress = Mathf.Lerp (mProgress, mTargetProgress, mTime * mAddSpeed);
		if (mProgress >= 0.98f) {
			
			mAsyncScene.allowSceneActivation = true;
		}
		
	}
}
