/*
 * Grows a beam's height from 0.1 toward 1, then moves it up at five units per second.
 */
using UnityEngine;

public class CLaseBullet : MonoBehaviour {
	private float time=0;
	private float scaleY=0.1f;
	void Start () {

	}	
	// Update is called once per frame
	void Update () 
	{
		time+=Time.deltaTime;
		transform.localScale=new Vector3(1.0f,scaleY,1.0f);
		// The Lerp factor reaches 1 after 1.25 seconds, so scaleY reaches 1 then.
		scaleY=Mathf.Lerp(scaleY,1.0f,time*0.8f);
		if(scaleY>=0.95f)
		{
			transform.Translate(Vector3.up* 5 * Time.deltaTime);
		}
	}
}
