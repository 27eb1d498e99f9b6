/*
 * A box that breaks after two bullet hits, or at once when hit by an ESBulletTag bullet, and then
 * drops a random item. Collisions and triggers are handled the same way.
 */
using UnityEngine;

public class CItemBox: MonoBehaviour {
	public Sprite image;
	public Transform[] Expoled;	//爆炸图片粒子
	public Transform[] things;	//食物
	private int	strength=2;
	private SpriteRenderer sprite;

	// Use this for initialization
	void Start () {
		sprite=GetComponent<SpriteRenderer>();
	}
	void OnCollisionEnter2D(Collision2D hit){
		if (hit.gameObject.tag == "PlayerBulletTag"||hit.gameObject.tag == "EnemyBulletTag")
		{
			DoHit();
		}else if (hit.gameObject.tag == "ESBulletTag")
		{
			DestroyObj();
		}
  	}
	void OnTriggerEnter2D(Collider2D CL)
	{
		if (CL.tag == "PlayerBulletTag"||CL.tag == "EnemyBulletTag")
		{
			DoHit();
		}else if(CL.tag=="ESBulletTag"){
			DestroyObj();
		}

	}
	void DoHit()
	{
		// The first hit brings strength from 2 to 1 and only shows the damaged sprite; the second
		// destroys the box.
		if ((strength-=1)<=0)
		{		
			DestroyObj();
		}
		else
		{	
			InitRift();		
		}
	}
	void DestroyObj(){
		Instantiate(Expoled[0],transform.position,Quaternion.identity);
		CreateItem ();
		Destroy(gameObject);
	}
	void InitRift(){
		sprite.sprite=image;
		Instantiate(Expoled[1],transform.position, Random.rotation);
	}
	void CreateItem()
	{
		// Random.Range with ints excludes the upper bound, so every index in things can be picked.
		int i =Random.Range(0, things.Length);
		Instantiate(things[i], transform.position, Quaternion.identity);
	}
}
