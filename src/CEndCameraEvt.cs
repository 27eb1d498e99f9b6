using UnityEngine;

/// <summary>
/// Pans the camera right at a speed that eases toward a target value until setSp stops it.
/// </summary>
public class CEndCameraEvt : MonoBehaviour {
	float ctime;
	float rightspeed = 0.6f;
	float maxspeed = 0.6f;
	bool issp = true;
	// Use this for initialization
	void Awake()
	{
		// Fixes the camera aspect at 1.6 before Start runs.
		camera.aspect = 1.6f;
	}
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (issp) {
			transform.Translate (Vector3.right * Time.deltaTime*rightspeed );
			rightspeed = Mathf.Lerp (rightspeed,maxspeed,Time.deltaTime*maxspeed);
			// Every maxspeed*50 seconds, such as 30 s at the starting 0.6, a new target between
			// 0.4 and 1.1 is picked.
			if((ctime+= Time.deltaTime)>(maxspeed*50.0f))
			{
				ctime = 0.0f;
				maxspeed =Random.Range(0.4f,1.1f);
			}
		}
	}

	public void setSp()
	{
		issp = false;
	}
}
