/*
 * The player's home base, which loses one life per qualifying bullet hit. When Option[5] is 0,
 * Start detaches the children so they stay in the scene and removes the base. Otherwise the base
 * has 5 lives when Option[7] is 0 and 3 when it is not. Enemy bullets always damage it, player
 * bullets only when Option[6] is 1, and nothing does while it is shielded or already destroyed. A
 * non-fatal hit adds a crack child, and the last hit runs DestroyObj. SetShield restores life,
 * clears the cracks and grants timed immunity.
 */
using UnityEngine;
using System.Collections;

public class CPlayerHome : MonoBehaviour {
	/// <summary>
	/// Index 0 to 2 are crack effects parented to the base, 3 is the hit burst, 4 to 6 the
	/// destruction effects, and 7 is spawned once at game over.
	/// </summary>
	public Transform[] Expoled;
	public Transform Objshield;
	/// <summary>
	/// Counts shield pickups in the current shield period; DoShielding resets it to 0 when the
	/// period ends.
	/// </summary>
	private int mShieldCount;
	private bool m_clear, m_shield;

	private Animator anim;

	private int mlife=3;
	private Color ays, mbays;

	// -------------------------------------------------------------
	// init
	// -------------------------------------------------------------
	void Start () {
		anim = GetComponent<Animator>();
		if (CGameMain.Instance.Option[5] == 0) {
			transform.DetachChildren();
			Destroy(gameObject);
		} else {
			if (CGameMain.Instance.Option[7] == 0) {
				mlife=5;
			}
			ays = GetComponent<SpriteRenderer>().color;
			// The shield tint keeps the sprite's red and green, zeroes blue, and uses half alpha.
			mbays = new Color(ays.r,ays.g, 0f, 0.5f);

		}
	}

	// -------------------------------------------------------------
	// 碰撞
	// -------------------------------------------------------------
	void OnCollisionEnter2D(Collision2D other){
		if(other.gameObject.tag=="EnemyBulletTag"){
			if(!m_clear && !m_shield){
				if((mlife-=1)<=0){
					m_clear = true;
					DestroyObj();
				}else{
					// damage
					InitRift();
				}
			}
		}else if(other.gameObject.tag=="PlayerBulletTag"){
			// can damage
			if(CGameMain.Instance.Option[6]==1){
				if(!m_clear && !m_shield){
					if((mlife-=1)<=0){
						m_clear = true;
						DestroyObj();
					}else{
						// damage
						InitRift();
					}
				}
			}
		}
	}
	void OnTriggerEnter2D(Collider2D other){
		if(other.tag=="EnemyBulletTag" ||
		   other.tag=="ESBulletTag"){
			if(!m_clear && !m_shield){
				if((mlife-=1)<=0){
					m_clear = true;
					DestroyObj();
				}else{
					// damage
					InitRift();
				}
			}
		}else if(other.tag=="PlayerBulletTag"){
			// can damage
			if(CGameMain.Instance.Option[6]==1){
				// Only the trigger path exempts this bullet name; the collision path has no such
				// exception.
				if(other.name=="Bullet000(Clone)"){
					return;
				}
				if(!m_clear && !m_shield){
					if((mlife-=1)<=0){
						m_clear = true;
						DestroyObj();
					}else{
						// damage
						InitRift();
					}
				}
			}
		}
	}

	void DestroyObj(){
		// 销毁
		anim.speed =0f;
		renderer.enabled = false;
		// effect
		for(var i=4;i<7;i++){
			Instantiate(Expoled[i],transform.position,Quaternion.identity);
		}
		// game end
		if(!CGameMain.Instance.Isover){
			CGameMain.Instance.Isover=true;
			Instantiate(Expoled[7],transform.position,Quaternion.identity);
		}
	}

	void InitRift(){
		// 闪烁
		int val = Random.Range(0,3);
		Transform obj = Instantiate(Expoled[val],transform.position,Quaternion.identity) as Transform;
		// Parenting lets the crack move with the base and lets DeleteRiftex find it by its clone
		// name.
		obj.localScale = new Vector3(0.9f,0.6f,1f);
		obj.parent = this.transform;

		Instantiate(Expoled[3],transform.position,Random.rotation);
	}

	void DeleteRiftex(){
		if(CGameMain.Instance.Option[7]==0){
			mlife=5;
		}else{
			mlife=3;
		}
		// Removes the crack clones by name and passes the restored life and shield tint to a child
		// named Brick_22.
		foreach (Transform child in transform) {
			switch (child.name) {
			case "Riftexpoled(Clone)":
				Destroy(child.gameObject);
				break;
			case "Riftexpoled1(Clone)":
				Destroy(child.gameObject);
				break;
			case "Riftexpoled2(Clone)":
				Destroy(child.gameObject);
				break;
			case "Brick_22":
				child.GetComponent<CBrickCtrl>().DeleteRiftex(mlife,mbays);
				break;
			}
		}
	}

	public void SetShield(){
		mShieldCount++;
		renderer.material.color = mbays;
		DeleteRiftex();
		// clone shield
		Instantiate(Objshield, transform.position, Quaternion.identity);
		// on
		m_shield= true;
		// Only the first pickup of a period starts the timer; later pickups bump the count that
		// DoShielding checks.
		if(mShieldCount==1){
			StartCoroutine(DoShielding());
		}
	}
	IEnumerator DoShielding(){
		yield return new WaitForSeconds(11f);
		// A single shield lasts 16 s. A second shield within the first 11 s makes it last 27.5 s
		// from the first; only the first pickup of a run starts this coroutine, so a later one
		// cannot switch the shield off early.
		if(mShieldCount<2){
			yield return new WaitForSeconds(5f);
			// off
			m_shield = false;
			mShieldCount=0;
			renderer.material.color = ays;
			InitRift();
		}else{
			mShieldCount=0;
			yield return new WaitForSeconds(16.5f);
			// off
			m_shield = false;
			renderer.material.color = ays;
			InitRift();
		}
	}
}
