/*
 * After a 1.5-second delay, reads the saved player name and opens the name screen if it is empty,
 * or the mode scene otherwise.
 */
using UnityEngine;
using System.Collections;

public class CGameStart : MonoBehaviour {
	string player=string.Empty;
	// Use this for initialization
	void Start () {
		StartCoroutine (Loaded());
	}
	IEnumerator Loaded(){
		yield return new WaitForSeconds (1.5f);
		CMads.init ();
		// PlayerPrefs.GetString returns an empty string when no name has been saved.
		player=PlayerPrefs.GetString("UGITANKNAME01");
		player=WWW.UnEscapeURL(player);
		
		
		string stageName = "SceneGameMode";
		if (player==string.Empty) {
			stageName ="UIScene";
		}else{
			CGameMain.Instance.PlayerName= player; 
		}
		Application.LoadLevel (stageName);
	
	}
	
}
