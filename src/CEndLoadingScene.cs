/*
 * Shows a loading bar by scaling its x toward a progress value while "EndlessScene" loads in the
 * background with activation held back. Start stops sound, loads an ad and begins the load; Update
 * eases the bar and lets the scene activate once the bar passes 0.98.
 */
using UnityEngine;
using System.Collections;

public class CEndLoadingScene : MonoBehaviour 
{
	float ctime;
	float progress =0.08f;
	float nextProgress =0.08f;
	float progressRate =0.002f;
	AsyncOperation aync;
	// Use this for initialization
	void Start () {
		CGameMain.Instance.soundstop ();
		progressRate = Random.Range (0.002f, 0.006f);
		StartCoroutine (Loaded ());
	}

	IEnumerator Loaded() {
		CShareddate tdate = CGameMain.Instance.tdate;
		if (tdate != null) {
			if(tdate.gopenappAds.Get())
			{
				CMads.loadAds();		
			} else {
				CMads.LoadInster();
			}
		}
		else {CMads.LoadInster();}

		aync = Application.LoadLevelAsync ("EndlessScene");
		aync.allowSceneActivation = false;
		yield return new WaitForSeconds (3.5f);
		// After 3.5 s the target jumps to 1, and Update stops copying aync.progress because the
		// target now exceeds 0.9.
		nextProgress = 1.0f;
		yield return aync;
	}


	// Update is called once per frame
	void Update () {
		// While activation is held, Unity's load progress stops at 0.9, so the bar cannot pass
		// that point before the 3.5 s step.
		if (aync != null && nextProgress <= 0.9f) {
			nextProgress = aync.progress;		
		}
		ctime += Time.deltaTime;
		transform.localScale = new Vector3 (progress, 1.0f, 1.0f);
		// The lerp factor grows with ctime, so the bar moves faster the longer the screen stays
		// up.
		progress = Mathf.Lerp (progress, nextProgress, ctime * progressRate);

		if (progress >= 0.98f) {
			aync.allowSceneActivation = true;		
		}
	}
}
