/*
 * A brick that loses Hp to player and enemy bullets, and is destroyed at once by ESBulletTag hits.
 * Each surviving hit spawns a random child effect, and zero Hp spawns two effects before
 * destroying it. Home bricks take 5 Hp when Option[7] is 0, else 3, and react to player bullets
 * only when Option[6] is 1 and the bullet is not a Bullet000 clone.
 */
using UnityEngine;

public class CBrickCtrl : MonoBehaviour 
{
	public Transform[] Expoled;
	public  int Hp = 3;
	public bool Homebrick;
	
	bool sheild = false;
	
	void Awake()
	{
		// About one brick in five (Random.value above 0.8) moves to layer 10.
		if(Random.value > 0.8f)
			gameObject.layer = 10;
	}
	
	void Start()
	{
		if(Homebrick)
		{
			if(CGameMain.Instance.Option[7] == 0)
			{
				Hp = 5;
			}
			else
			{
				Hp = 3;
			}
		}
	}
	void OnCollisionEnter2D(Collision2D other) 
	{
		if(other.gameObject.tag == "PlayerBulletTag")
		{
			if(Homebrick)
			{
				if(CGameMain.Instance.Option[6] == 1)
				{
					if(other.gameObject.name == "Bullet000(Clone)")
					{
						;
					}
					else
					{	
						DoHit();
					}
				}
			}
			else
			{
				DoHit();
			}
		}
		else if(other.gameObject.tag == "EnemyBulletTag")
		{
			DoHit();
		}
		else if(other.gameObject.tag == "ESBulletTag")
		{
			DestroyObj();
		}
	}
	
	void OnTriggerEnter2D(Collider2D other) 
	{
		if(other.tag == "PlayerBulletTag")
		{
			if(Homebrick)
			{
				if(CGameMain.Instance.Option[6] == 1)
				{
					if(other.name == "Bullet000(Clone)")
					{
						;
					}
					else
					{	
						DoHit();
					}
				}
			}
			else
			{
				DoHit();
			}
		}
		else if(other.tag == "EnemyBulletTag")
		{
			DoHit();
		}
		else if(other.tag == "ESBulletTag")
		{
			DestroyObj();
		}
	}
	
	void DoHit()
	{
		
		// While the shield flag set by DeleteRiftex is on, hits change nothing.
		if(!sheild)
		{
			Hp -- ;
			if(Hp <= 0)
			{
				DestroyObj();
			}
			else
			{
				InitRift();
			}
		}
	}
	
	void DestroyObj()
	{
		Instantiate(Expoled[3],transform.position,Quaternion.identity);
		Instantiate(Expoled[4],transform.position,Quaternion.identity);
		Destroy(gameObject);
	}
	
	void InitRift()
	{
		int point = Random.Range(0,3);
		// Picks one of Expoled 0..2 and parents it to the brick, so DeleteRiftex can later find it
		// among the children by clone name.
		Transform boom =  Instantiate(Expoled[point],transform.position,Quaternion.identity) as Transform;
		boom.parent = transform;
		Instantiate(Expoled[5],transform.position,Random.rotation);
	}
	
	public void SetSheild(Color color)
	{
		sheild = false;
		renderer.material.color = color;
	}
	
	/// <summary>
	/// Resets Hp and turns the shield on until SetSheild clears it; removes children matching the
	/// three listed clone names.
	/// </summary>
	public void DeleteRiftex(int life,Color color)
	{
		renderer.material.color = color;
		Hp = life;
		sheild = true;
		foreach( Transform child in transform)
		{
			switch(child.name)
			{
				case "Riftexpoled(Clone)":
					Destroy(child.gameObject);
					break;
				case "Riftexpoled1(Clone)":
					Destroy(child.gameObject);
					break;
				case "Riftexpoled2(Clone)":
					Destroy(child.gameObject);
					break;
			}
		}
	}
}
