/*
 * Enemy projectile that explodes and removes itself when it touches a building, the player or a
 * brick, or when the SetTimeDist timer expires. It is also removed, with no explosion, on leaving
 * the screen area. In mode 2 the bounds check is skipped and the object lives for at most 20 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CEnemyBullet : MonoBehaviour {

	public Transform Expoled;
	public AudioClip[] m_audio;
	
	Vector3 screenLeft;	
	Vector3 screenRight;
	
	Transform thisTransform;
	/// <summary>
	/// When false, the bullet passes through BuildTag colliders.
	/// </summary>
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

	void FixedUpdate()
	{
		if (CGameMain.Instance.modevelu != 2)
			CheckFrameBound();
	}
	
	void CheckFrameBound()
	{
		// Horizontal limits sit 1.5 inside the screen edges. Vertical limits use the edges as they
		// are.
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
		// Destroy waits for the end of the frame, so a second contact in the same step is ignored.
		if (bHit)
			return;
		if (c2d.tag == "BuildTag")//hit build
		{
			if (IsDestroy)
			{
				DoHitEvt();
				AudioSource.PlayClipAtPoint(m_audio[0], Vector3.zero);			
			}
		}
		else if (c2d.tag == "Player")//hit player
		{
			DoHitEvt();
		}
		else if (c2d.tag == "BrickTag")//hit brick
		{
			AudioSource.PlayClipAtPoint(m_audio[1], Vector3.zero);
			DoHitEvt();
		}
	}
	
	/// <summary>
	/// After fValue seconds, the bullet plays m_audio[2] and explodes.
	/// </summary>
	public void SetTimeDist(float fValue)
	{
		StartCoroutine(DoBulletTime(fValue));	
	}
	
	IEnumerator DoBulletTime(float fVar)
	{
		yield return new WaitForSeconds(fVar);
		AudioSource.PlayClipAtPoint(m_audio[2], Vector3.zero);
		DoHitEvt();
	}
	
	void DoHitEvt()
	{		
		bHit = true;
		Instantiate(Expoled, thisTransform.position, Quaternion.identity);	
		Destroy(gameObject);
	}
}
