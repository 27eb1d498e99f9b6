/*
 * A player bullet whose reaction to hits depends on an integer type, set by SetId or SetTimeDist,
 * with 0 as the default. Start caches the screen corners and every object tagged "Player". Outside
 * game mode 2, FixedUpdate destroys the bullet at the screen edges; in mode 2 it is removed after
 * 20 seconds instead. OnTriggerEnter2D branches on the type, then on the other collider's tag and,
 * for enemy bullets, on their BulletdestroyId. Each hit ends in DoHitEvt, DoSplash or
 * CollisionBulletEvt, which spawn effect objects.
 */
using UnityEngine;
using System.Collections;
// 玩家子弹

public class CPlayerBullet : MonoBehaviour {
	private Vector3 mLpt, mRpt;
	public Transform Expoled;

	// player
	public GameObject[] tPlayers;

	private Transform trans;
	/// <summary>
	/// Type 2 (cross) has an empty case in OnTriggerEnter2D, so it ignores every collision and ends
	/// only at a bound or when its timer runs out.
	/// </summary>
	private int mBom; // 子弹类型
	/*
	 * BomId
	 * 0 普通子弹
	 * 1 双向
	 * 2 十字
	 * 3 爆炸
	 * 4 反射
	 * 5 大炮
	 */

	void Start(){
		trans = transform;
		mLpt = CGameMain.Instance.GetScreenLpt();
		mRpt = CGameMain.Instance.GetScreenRpt();

		// A one-time snapshot; players spawned later are not in it, and destroyed ones are skipped
		// by the null check in SetPlayerBulletnum.
		tPlayers= GameObject.FindGameObjectsWithTag("Player");
		if(CGameMain.Instance.modevelu==2)Destroy(this.gameObject,20f);
	}

	void FixedUpdate(){
		if(CGameMain.Instance.modevelu!=2){
			CheckFrameBound();
		}

	}
	// --------------------------------
	// 子弹销毁
	// --------------------------------
	void SetPlayerBulletnum(){
		foreach (GameObject go in tPlayers) {
			if(go==null)continue;
			// Only type 0 bullets call this, and only objects named exactly Player or
			// Player(Clone) are told through SetBulletnNum.
			if(go.name=="Player" || go.name=="Player(Clone)"){
				go.GetComponent<CPlayer>().SetBulletnNum();
			}
		}
	}

	// --------------------------------
	// 边界
	// --------------------------------
	void CheckFrameBound(){
		// Sides keep a 1.5 margin, top and bottom none; with mLpt.x = -8 the bullet is destroyed
		// once x drops below -6.5.
		if(trans.localPosition.x<mLpt.x+1.5f){
			Destroy(gameObject);
		}else if(trans.localPosition.x>mRpt.x-1.5f){
			Destroy(gameObject);
		}
		if(trans.localPosition.y<mLpt.y){
			Destroy(gameObject);
		}else if(trans.localPosition.y>mRpt.y){
			Destroy(gameObject);
		}
	}

	void OnTriggerEnter2D(Collider2D other){
		// Stays -1 unless a branch below reads the other bullet's CDeleteObj id.
		int bulletid=-1;
		switch (mBom) {
			case 0: // normal
				if(other.tag=="BuildTag" || other.tag=="EnemyTag" || other.tag=="BrickTag"){
					SetPlayerBulletnum();
					DoHitEvt();
				}else if(other.tag=="EnemyBulletTag"){
					// 子弹
					bulletid=other.gameObject.GetComponent<CDeleteObj>().BulletdestroyId;
					// A normal bullet cancels only enemy bullets with id 0; those with other ids
					// pass through it.
					if(bulletid==0){
						SetPlayerBulletnum();
						Destroy(gameObject);
						Destroy(other.gameObject);
						CollisionBulletEvt("BulletHitEx");
					}
				}else if(other.tag=="ESBulletTag"){
					// 小型子弹
					bulletid=other.gameObject.GetComponent<CDeleteObj>().BulletdestroyId;
					// A small bullet with id 60 destroys this bullet but survives itself.
					if(bulletid==60){
						SetPlayerBulletnum();
						Destroy(gameObject);
						CollisionBulletEvt("BulletHitEx");
						
					}
				}
				break;
			case 1: // streight
				if(other.tag=="BuildTag" || other.tag=="BrickTag"){
					DoHitEvt();
				}else if(other.tag=="EnemyTag"){
					// The straight bullet passes through these two enemy prefabs without
					// exploding.
					if(other.name!="Tank17(Clone)" && other.name!="Tank18(Clone)"){
						DoHitEvt();
					}
				}else if(other.tag=="EnemyBulletTag" || other.tag=="ESBulletTag"){
					bulletid=other.gameObject.GetComponent<CDeleteObj>().BulletdestroyId;
					// Id 50 destroys both bullets, since DoHitEvt also destroys this one; id 60
					// removes only this bullet.
					if(bulletid==50){
						CollisionBulletEvt("BulletHitEx1");
						Destroy(other.gameObject);
						DoHitEvt();
					}else if(bulletid==60){
						Destroy(gameObject);
						CollisionBulletEvt("BulletHitEx1");
					}
				}
				break;
			case 2: // cross
				break;
			case 3: // boom
				if(other.tag=="BuildTag" || other.tag=="EnemyTag" || other.tag=="BrickTag"){
					DoSplash();
				}else if(other.tag=="EnemyBulletTag"){
					bulletid=other.gameObject.GetComponent<CDeleteObj>().BulletdestroyId;
					// Any id of 1 or less, 0 included, is cleared and triggers the splash.
					if(bulletid<=1){
						Destroy(other.gameObject);
						DoSplash();
					}
				}else if(other.tag=="ESBulletTag"){
					bulletid=other.gameObject.GetComponent<CDeleteObj>().BulletdestroyId;
					if(bulletid==60){
						Destroy(gameObject);
						CollisionBulletEvt("BulletHitEx1");
					}
				}
				break;
			case 4: // reflex
				if(other.tag=="BuildTag" || other.tag=="EnemyTag" || other.tag=="BrickTag"){
					DoHitEvt();
				}else if(other.tag=="EnemyBulletTag"){
					bulletid=other.gameObject.GetComponent<CDeleteObj>().BulletdestroyId;
					// Id 1 destroys both bullets; id 0 is removed while this bullet keeps flying.
					if(bulletid==1){
						Destroy(gameObject);
						Destroy(other.gameObject);

						CollisionBulletEvt("BulletHitEx1");
					}else if(bulletid==0){
						Destroy(other.gameObject);
						CollisionBulletEvt("BulletHitEx1");
					}
				}else if(other.tag=="ESBulletTag"){
					bulletid=other.gameObject.GetComponent<CDeleteObj>().BulletdestroyId;
					if(bulletid==60){
						Destroy(gameObject);
						CollisionBulletEvt("BulletHitEx1");
					}
				}
				break;
			case 5: // cannon
				// The cannon ignores buildings and bricks and explodes only on enemies.
				if(other.tag=="EnemyTag"){
					DoHitEvt();
				}else if(other.tag=="EnemyBulletTag"){
					bulletid=other.gameObject.GetComponent<CDeleteObj>().BulletdestroyId;
					// The cannon shell survives this hit, and the effect appears at the enemy
					// bullet rather than at the shell.
					if(bulletid==0){
						Destroy(other.gameObject);
						// hit ex
						GameObject obj = Instantiate(Resources.Load("BulletHitEx", typeof(GameObject))) as GameObject;
						obj.transform.position = other.transform.position;
					}
				}else if(other.tag=="ESBulletTag"){
					bulletid=other.gameObject.GetComponent<CDeleteObj>().BulletdestroyId;
					if(bulletid==50){
						DoHitEvt();
						Destroy(other.gameObject);
						// hit ex
						GameObject obj = Instantiate(Resources.Load("BulletHitEx1", typeof(GameObject))) as GameObject;
						obj.transform.position = other.transform.position;
					}else if(bulletid==60){
						DoHitEvt();
					}
				}
				break;
		}
	}

	// 爆炸效果
	void DoSplash(){
		for (int i = 0; i < 4; i++) {
			// Four blasts rotated 0, 90, 180 and 270 degrees form a cross around the bullet.
			Instantiate(Expoled, trans.position, Quaternion.Euler(0f,0f,i*90));
		}
		
		CollisionBulletEvt("Expoled");
		Destroy(gameObject);
	}

	// 炸弹时长
	public void SetTimeDist(float t,int val){
		mBom = val;
		// After t seconds a type 3 bullet splashes and every other type runs DoHitEvt; the
		// coroutine dies with the object if the bullet is destroyed earlier.
		StartCoroutine(DoBulletTime(t));
	}
	/// <summary>
	/// Sets the type without starting a timer, so the bullet then ends only on a hit or a bound.
	/// </summary>
	public void SetId(int val){
		mBom = val;

	}
	IEnumerator DoBulletTime(float t){
		yield return new WaitForSeconds(t); // 时间到
		if(mBom==3){
			DoSplash();
		}else{
			DoHitEvt();
		}
	}

	// -------------------------------------------------------
	// damage event
	// ------------------------------------------------------- 
	void DoHitEvt(){
		if(mBom==5){
			// The cannon blast spawns 1.2 units ahead along the bullet's local y and keeps its
			// rotation.
			Instantiate(Expoled,trans.TransformPoint(0f,1.2f,0f), trans.rotation);
		}else{
			Instantiate(Expoled, trans.position, Quaternion.identity);
		}

		Destroy(gameObject);
	}
	void CollisionBulletEvt(string objname){
		// Loads the prefab by name from a Resources folder on each call and places it at this
		// bullet.
		GameObject obj = Instantiate(Resources.Load(objname, typeof(GameObject))) as GameObject;
		obj.transform.position = trans.position;
	}
}
