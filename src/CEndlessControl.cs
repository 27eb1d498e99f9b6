/*
 * Runs the endless mode's scene loop: Start finds the number objects and loads a banner chosen by
 * screen height, Update waits 4 s and then keeps the background audio looping while the game is
 * not paused, and a button handler pauses the game and opens the menu.
 */
using UnityEngine;
using System.Collections;

public class CEndlessControl : MonoBehaviour {
	int iSta = 0;
	float ftime;
	float playtime=4.76f;
	// Use this for initialization
	void Start () {
		 CGameMain.Instance.FindNumObj ();
		 StartCoroutine (Loaded ());
	}
	IEnumerator Loaded() {
		if (Screen.height > 500) {
						CMads.loadBan ();
				} else {
						CMads.loadBan2 ();			
				}
		yield return new WaitForSeconds (0.5f);
	}

	// Update is called once per frame
	void Update () {
		switch (iSta) {
		case 0:
			if((ftime+=Time.deltaTime)>4.0f)
			{
				ftime=0.0f;
				iSta=1;
			}
			break;
		case 1:
			if(Time.timeScale > 0.0f)
			soundBgLoop();
			break;
		}
	}
	
	void soundBgLoop() {
		if (!audio.isPlaying) {
			// Each replay starts from 4.76 s into the clip rather than from its beginning.
			audio.time = playtime;
			audio.Play ();
				}
	}

	void OnEnable() {
		// The handler is added on enable and removed on disable and destroy so the static event
		// does not call a destroyed object.
		EasyButton.On_ButtonDown +=new EasyButton.ButtonDownHandler(On_ButtonDown);
	}
	
	void OnDisable() {
		EasyButton.On_ButtonDown -=new EasyButton.ButtonDownHandler(On_ButtonDown);
	}
	
	void OnDestroy() {
		EasyButton.On_ButtonDown -=new EasyButton.ButtonDownHandler(On_ButtonDown);	
	}
	
	void On_ButtonDown(string IName) {
		if(Time.timeScale > 0.0f &&  IName == "BtnStop")
		{
			// A time scale of 0 also stops the Update loop from restarting the audio.
			Time.timeScale = 0;
			audio.Pause();
			Instantiate(Resources.Load("MainMenu",typeof(GameObject)));
		}
	}
}
