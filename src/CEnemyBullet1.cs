using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Same rules as CEnemyBullet, but it moves itself and plays no sounds.
/// </summary>
public class CEnemyBullet1 : MonoBehaviour {

	public Transform Expoled;

	Vector3 screenLeft;	
	Vector3 screenRight;
    
	Transform thisTransform;
	public bool IsDestroy = true;
	bool bHit = false;
	// Use this for initialization
	void Start () 
	{
		thisTransform = transform;
		screenLeft = CGameMain.Instance.GetScreenLpt();
		screenRight = CGameMain.Instance.GetScreenRpt();
		
		if (CGameMain.Instance.modevelu == 2)
			Destroy(gameObject, 20f);
	}
	
	// Update is called once per frame
	void Update () 
	{	
		// Moves at 2 units/s along its own up axis, so the spawn rotation sets its heading.
		transform.Translate(Vector3.up * Time.deltaTime * 2.0f);
		
		
		if (CGameMain.Instance.modevelu != 2)
			CheckFrameBound();
	}

	void CheckFrameBound()
	{
		// Same 1.5 unit side margins and vertical limits as CEnemyBullet.
		if (thisTransform.localPosition.x < screenLeft.x + 1.5f)
		{
			Destroy(gameObject);
		}	
		else if (thisTransform.localPosition.x > screenRight.x - 1.5f)
		{
			Destroy(gameObject);	
		}	
		
		if (thisTransform.localPosition.y < screenLeft.y)
		{
			Destroy(gameObject);
		}
		else if (thisTransform.localPosition.y > screenRight.y)
		{
			Destroy(gameObject);	
		}	
	}	
	void OnTriggerEnter2D(Collider2D c2d)
	{		
		
		if (c2d.tag == "BuildTag")//hit build
		{
			// With IsDestroy false, the shot passes through buildings.
			if (IsDestroy)
			{	
				DoHitEvt();
			}
		}
		else if (c2d.tag == "Player" || c2d.tag == "BrickTag")//hit player or brick
		{
			DoHitEvt();
		}
	}
	
	public void SetTimeDist(float fValue)
	{
		StartCoroutine(DoBulletTime(fValue));	
	}
	
	/// <summary>
	/// Explodes when the time runs out, unless something has already destroyed it.
	/// </summary>
	IEnumerator DoBulletTime(float fVar)
	{
		yield return new WaitForSeconds(fVar);
		DoHitEvt();
	}
	void DoHitEvt()
	{	
		// Destroy waits for the end of the frame, so a second contact in the same step bursts nothing.
		if (bHit)
			return;
		bHit = true;
		Instantiate(Expoled, thisTransform.position, Quaternion.identity);	
		Destroy(gameObject);
	}
}
