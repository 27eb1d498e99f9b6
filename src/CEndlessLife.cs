/*
 * Handles hits on the player in endless mode. Each enemy bullet lowers the shared HpLife in
 * CGameMain.Instance, flashes the sprite red for 0.1 s and updates text slot 11. A drop below zero
 * hides SelectObj, calls ReEndData, spawns an explosion and destroys this object. SetShield blocks
 * damage for a time and counts overlapping shields so that only the last one to expire clears the
 * flag.
 */
using UnityEngine;
using System.Collections;

public class CEndlessLife : MonoBehaviour {
	public AudioClip[] m_audio;
	bool isshield;
	Color m_color;
	Color chColor;
	int shieldCount;
	public Transform Expoled;
	public Transform ThingsShield;
	// Use this for initialization
	void Start () {
		m_color = GetComponent<SpriteRenderer>().color;
		// The flash keeps the original red channel but zeroes green and blue at half alpha.
		chColor = new Color (m_color.r, 0, 0, 0.5f);
	}

	void OnCollisionEnter2D(Collision2D col) {
		if (col.gameObject.tag == "EnemyBulletTag" && !isshield) {
			// HpLife is decremented before the test, so a hit at HpLife 0 takes it to -1 and
			// kills, while a hit at 2 leaves 1.
			if(-- CGameMain.Instance.HpLife < 0)
			{
				GameObject goBall = GameObject.Find("SelectObj");
				goBall.renderer.enabled=false;
				CGameMain.Instance.ReEndData();
				Instantiate(Expoled,transform.position,Quaternion.identity);
				Destroy(gameObject);
				// PlayClipAtPoint uses its own temporary source, and Destroy only takes effect at
				// frame end, so the sound still plays.
				AudioSource.PlayClipAtPoint(m_audio[1],transform.position);
			}else {
				AudioSource.PlayClipAtPoint(m_audio[0],transform.position);
				renderer.material.color = chColor;
				StartCoroutine(DoColor());
				CGameMain.Instance.SetProgessText(11,CGameMain.Instance.HpLife);
			}

		}
	}

	void OnTriggerEnter2D(Collider2D col) {
		if(col.tag == "EnemyBulletTag")
		{
			if(!isshield)
			{
				if(-- CGameMain.Instance.HpLife < 0)
				{
					GameObject goball = GameObject.Find("SelectObj");
					goball.renderer.enabled=false;
					CGameMain.Instance.ReEndData();
					Instantiate(Expoled,transform.position,Quaternion.identity);
					Destroy(gameObject);	
					AudioSource.PlayClipAtPoint(m_audio[1],transform.position);
				}else {
					AudioSource.PlayClipAtPoint(m_audio[0],transform.position);
					renderer.material.color = chColor;
					StartCoroutine(DoColor());
					CGameMain.Instance.SetProgessText(11,CGameMain.Instance.HpLife);
				}
			}

		}
		else if (col.tag == "ESBulletTag" && !isshield) {
			GameObject goball = GameObject.Find("SelectObj");
			goball.renderer.enabled=false;
			CGameMain.Instance.ReEndData();
			Instantiate(Expoled,transform.position,Quaternion.identity);
			Destroy(gameObject);	
			AudioSource.PlayClipAtPoint(m_audio[1],transform.position);
		}
	}
	
	IEnumerator DoColor() {
		yield return new WaitForSeconds (0.1f);
		renderer.material.color = m_color;
	}

	public void SetShield(float tprotect) {
		++shieldCount;
		Transform m_thing=(Transform )Instantiate(ThingsShield,transform.position,transform.rotation);
		// The shield visual starts its fade after tprotect seconds, while the protection itself
		// lasts tprotect+1 seconds.
		m_thing.GetComponent<CColorAlphaCtrl> ().Alphatime = tprotect;
		m_thing.parent = transform;
		isshield = true;
		StartCoroutine (DoShielding (tprotect));
	}

	IEnumerator DoShielding(float shVar) {
		yield return new WaitForSeconds (shVar+1.0f);
		// With two shields started, the first expiry lowers the count to 1 and keeps protection,
		// so only the last expiry turns it off.
		if(--shieldCount <= 0)
		{
			shieldCount = 0;
		isshield = false;
		}
	}
}
