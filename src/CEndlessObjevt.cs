/*
 * Spawns a random tank as a child of this segment in Start. When a trigger tagged "Endless"
 * enters, it adds 100 to the score, places a random next segment 6.9 units to the right, and from
 * then on destroys itself once it is 10 units behind the camera.
 */
using UnityEngine;
using System.Collections;

public class CEndlessObjevt : MonoBehaviour {
	public Transform[] endlssobj;
	Transform cameratr;
	bool isCreater;
	// Use this for initialization
	void Start () {
		cameratr = Camera.main.transform;
		CreateTank ();
	}

	void OnTriggerEnter2D(Collider2D other) {
		if (other.tag.CompareTo ("Endless") == 0) {
			CGameMain.Instance.Scroe +=100;	
			StartCoroutine (Cppyobj());
			isCreater = true;
		}
	}

	IEnumerator Cppyobj () {
		// The integer Random.Range excludes its upper bound, so the pick covers every index of
		// endlssobj.
		int num = Random.Range (0, endlssobj.Length);
		Instantiate(endlssobj[num],new Vector3(transform.position.x + 6.9f,0,0),
		            Quaternion.identity);
		yield return new WaitForSeconds (0.2f);
	}


	void CreateTank() {

		int dir = Random.Range (0, 4);
		int type = 0;
		// The score chooses the tank pool: under 10000 gives types 0–4, under 30000 gives 7–11,
		// and higher scores give 13–16; a score of 15000, for example, picks from 7 to 11.
		if(CGameMain.Instance.Scroe < 10000)
		{
			type = Random.Range(0,5);	
		}else if(CGameMain.Instance.Scroe >= 10000 && CGameMain.Instance.Scroe < 30000)
				{
			type = Random.Range(7,12);	
				}else {
			type = Random.Range(13,17);	
				}

		GameObject go = Instantiate(Resources.Load("Tank"+type,typeof(GameObject))) as GameObject;
		go.transform.parent = transform;
		//属性類をセット
		go.GetComponent<CEnemyLife>().Imageid = type;
		go.GetComponent<CTank0>().SetthisDir(dir);
		go.transform.position = transform.position;
		// The type indexes faceLevId and showId, so both arrays must be larger than the highest
		// type, 16.
		CGameMain.Instance.faceLevId[type] = 1;
		if (CGameMain.Instance.showId [type] == 0) 
		{
			CGameMain.Instance.showId[type] = 1;
		}
	}

	// Update is called once per frame
	void Update () {
		if (isCreater) {
			DeleteObj();		
		}
	}

	void DeleteObj() {
		if (transform.position.x - cameratr.position.x < -10) {
			Destroy (gameObject);		
		}
	}
}
