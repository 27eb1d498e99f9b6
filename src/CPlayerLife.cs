/*
 * Applies enemy-bullet damage to the shared HpLife counter, flashing the sprite on a survivable
 * hit and running the death sequence otherwise. The collision and trigger callbacks share these
 * rules, and SetShield suspends them for a while, counting overlapping shields so an early expiry
 * does not drop a later one.
 */
using UnityEngine;
using System.Collections;

public class CPlayerLife : MonoBehaviour {
	
	public AudioClip[] m_audio;
	public Transform Expoled;
	public Transform ThingsShield;
	
	bool bShield=false;
	Color initColor;
	Color hitColor;
	
	int nShieldCount=0;
	
	void Start () {
		
		initColor=GetComponent<SpriteRenderer>().color;
		// The hit tint keeps the original red, zeroes green and blue, and uses half alpha.
		hitColor=new Color(initColor.r,0,0,0.5f);
		
	}

	void OnCollisionEnter2D(Collision2D Coll){
		
		if(Coll.gameObject.tag=="EnemyBulletTag" && !bShield){
			// Death needs HpLife below zero after the decrement: 0 becomes -1 and kills, while 2
			// becomes 1 and only flashes.
			if( --CGameMain.Instance.HpLife < 0 )
			{
				
				GetComponent<CPlayer>().SetThisstate();
				
				GameObject.Find("SelectObj").renderer.enabled=false;
				CGameMain.Instance.ReDate();
				Instantiate (Expoled, transform.position, Quaternion.identity);
				Destroy(gameObject);
				AudioSource.PlayClipAtPoint(m_audio[1],transform.position);
				
			}else{
				AudioSource.PlayClipAtPoint(m_audio[0],transform.position);
				renderer.material.color=hitColor;
				StartCoroutine(DoColor());
				CGameMain.Instance.SetProgessText(11,CGameMain.Instance.HpLife);
			}
			
		
		}
		
	}

	void OnTriggerEnter2D(Collider2D Coll)
	{
		if(Coll.tag=="EnemyBulletTag"){
			if(!bShield)
			{
				if( --CGameMain.Instance.HpLife < 0 )
				{
					
					GetComponent<CPlayer>().SetThisstate();
					
					GameObject.Find("SelectObj").renderer.enabled=false;
					CGameMain.Instance.ReDate();
					Instantiate (Expoled, transform.position, Quaternion.identity);
					Destroy(gameObject);
					AudioSource.PlayClipAtPoint(m_audio[1],transform.position);
					
				}else{
					AudioSource.PlayClipAtPoint(m_audio[0],transform.position);
					renderer.material.color=hitColor;
					StartCoroutine(DoColor());
					CGameMain.Instance.SetProgessText(11,CGameMain.Instance.HpLife);
				}
			}
			
		}
		else if(Coll.tag=="ESBulletTag")
		{
			// This bullet runs the death sequence whatever HpLife is, without decrementing it or
			// calling SetThisstate.
			if(!bShield)
			{
				
				GameObject.Find("SelectObj").renderer.enabled=false;
				
				CGameMain.Instance.ReDate();
				Instantiate (Expoled, transform.position, Quaternion.identity);
				Destroy(gameObject);
				AudioSource.PlayClipAtPoint(m_audio[1],transform.position);
				
			}
			
		}
		
	}
	
	public void SetShield(float time)
	{
		this.nShieldCount+=1;
		
		var CopyObj=Instantiate(ThingsShield,transform.position,transform.rotation)as Transform;
		CopyObj.GetComponent<CColorAlphaCtrl>().Alphatime=time;	
		CopyObj.parent=transform;
		bShield=true;
		StartCoroutine(DoShielding(time));
	}
	
	IEnumerator DoShielding(float time)
	{
		yield return new WaitForSeconds(time+1);
		// With shields of 5 s at t=0 and t=3, the coroutines end at 6 and 9; the first leaves the
		// count at 1, so bShield clears only at 9.
		if((this.nShieldCount-=1)<= 0){
			this.nShieldCount=0;
			this.bShield=false;
		}
		
	}
	
	IEnumerator DoColor(){
		yield return new WaitForSeconds(0.1f);
		renderer.material.color = initColor;
	}

}
