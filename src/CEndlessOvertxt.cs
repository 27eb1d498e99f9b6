/*
 * Slides the object up at 4 units per second until its y passes 0.5, snaps it to (0, 0.5, 0),
 * waits 3 s, and then loads "OverScene" once by moving to a state that no case handles.
 */
using UnityEngine;

public class CEndlessOvertxt : MonoBehaviour {
	int istepto;
	float ctime;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		switch(istepto)
		{
		case 0:
			transform.Translate(Vector3.up*4.0f*Time.deltaTime);
			if(transform.position.y >0.5f)
			{
				transform.position = new Vector3(0,0.5f,0);
				istepto=1;		
			}
			break;
		case 1:
			if((ctime+=Time.deltaTime)>3.0f){
				ctime=0.0f;
				istepto=2;
				Application.LoadLevelAsync("OverScene");			
			}
			break;
		}
	}
}
