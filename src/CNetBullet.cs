/*
 * Bullet for the networked mode. Its type id and the shooter's PhotonView id are set through
 * SetTimeDist, which also starts a lifetime after which the bullet detonates, or through SetId,
 * which sets no lifetime. What a trigger hit does depends on the type. Types 0 and 4 explode on
 * buildings or on any player but the shooter, and type 3 splits into four fragments. Type 5 kills
 * other players and ignores buildings, while types 1, 2 and 6 do nothing.
 */
using UnityEngine;
using System.Collections;

public class CNetBullet : MonoBehaviour
{
	//子弹信息
	//氢弹(0)火炮(4)导弹(1)散弹(2)爆炸弹(3)激光(5)
	private Transform mThisTransform;
	//子弹类型id
	private int mThisid;
	//发弹者viewid
	private int mViewId;
	public Transform Expoled;
	
	private void Start()
	{
		mThisTransform = transform;
	}
	private void OnCollisionEnter2D(Collision2D collisionInfo)
	{
		if(collisionInfo.gameObject.tag == "Player"){
			// A solid collision kills any player other than the shooter, whatever the bullet type.
			int tmpid =collisionInfo.gameObject.GetPhotonView().viewID;
			if(mViewId != tmpid){
				collisionInfo.gameObject.GetComponent<CNetPlayer>().SetDead();
			}
		}
	}
	private void OnTriggerEnter2D(Collider2D hit) 
	{
		switch(mThisid)
		{
		case 0:
			if(hit.tag=="BuildTag"){
				DoHitEvt();
			}else if(hit.tag=="Player"){
				int tmpid = hit.GetComponent<PhotonView>().viewID;
				if(mViewId != tmpid){
					hit.GetComponent<CNetPlayer>().SetDead();
					DoHitEvt();
				}
			}
			break;
		case 1:
			break;
		case 2:
			break;
		case 3:
			if(hit.tag=="BuildTag"){
				DoSplash();
			}else if(hit.tag=="Player"){
				int tmpid = hit.GetComponent<PhotonView>().viewID;
				if(mViewId != tmpid){
					hit.GetComponent<CNetPlayer>().SetDead();
					DoSplash();
				}
			}
			break;
		case 4:
			if(hit.tag=="BuildTag"){
				DoHitEvt();
			}else if(hit.tag=="Player"){
				int tmpid = hit.GetComponent<PhotonView>().viewID;
				if(mViewId != tmpid){
					hit.GetComponent<CNetPlayer>().SetDead();
					DoHitEvt();
				}
			}
			break;
		case 5:
			if(hit.tag=="Player"){
				int tmpid =hit.GetComponent<PhotonView>().viewID;
				if(mViewId != tmpid){
					hit.GetComponent<CNetPlayer>().SetDead();
				}
			}
			break;
		case 6:
			break;
		}
	}
	private void DoSplash()
	{
		Quaternion tmprot = Quaternion.identity;
		// Four Expoled copies are spread at 0, 90, 180 and 270 degrees and given type 6 with the
		// shooter's id, so they do nothing on trigger.
		for(int i =0;i < 4; i++){
			tmprot = Quaternion.Euler(0, 0, i * 90);
			Transform t = Instantiate(Expoled,mThisTransform.position,tmprot ) as Transform;
			if(t){
				t.GetComponent<CNetBullet>().SetId(6,mViewId);
			}
		}
		CollisionBulletEvt ("Expoled");
		Destroy(gameObject);
	}
	public void SetTimeDist(float limTime,int thisid,int viewid)
	{
		mThisid = thisid;
		mViewId = viewid;
		StartCoroutine(DoBulletTime(limTime));
	}
	public void SetId(int thisid,int viewid)
	{
		mThisid = thisid;
		mViewId = viewid;
	}
	
	public int GetViewId()
	{
		return mViewId;
	}

	IEnumerator DoBulletTime(float limTime)
	{
		yield return new WaitForSeconds(limTime);
		// When the lifetime runs out, type 3 splits and every other type explodes.
		if(mThisid ==3){   
			DoSplash();
		}else{
			DoHitEvt();
		}
		
	}
	private void DoHitEvt()
	{
		if(mThisid == 5){
			// The laser's explosion is placed 1.2 units ahead along its local up axis and keeps
			// the laser's rotation.
			Instantiate (Expoled, mThisTransform.TransformPoint(0.0f,1.2f,0.0f), mThisTransform.rotation);
		}else{
			Instantiate (Expoled, mThisTransform.position, Quaternion.identity);
		}
		Destroy (gameObject);
	}
	private void CollisionBulletEvt(string soundName)
	{
		GameObject soundPrefab =Instantiate(Resources.Load (soundName, typeof(GameObject))) as GameObject;
		soundPrefab.transform.position = mThisTransform.position;
	}
}
