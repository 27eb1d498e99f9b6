/*
 * A pickup that rolls one of 90 outcomes when spawned. When it touches the player, it plays its
 * sound, applies the rolled reward to counters on CGameMain.Instance and removes itself. Counter
 * rewards refresh a display slot through SetGuiText, and most outcomes spawn an effect showing a
 * sprite chosen per outcome.
 */
using UnityEngine;

public class CRndItem : MonoBehaviour {


	public Transform RndEff;

	public AudioClip m_audio;

	int rnd;
	
	void Start () {

		// Integer Range excludes the upper bound, so rnd is 0 to 89.
		rnd=Random.Range(0,90);
		// Uncollected pickups are destroyed after 10 s.
		Destroy(gameObject,10);
	
	}
	
	void OnTriggerEnter2D(Collider2D Coll)
	{
		if(Coll.tag=="Player")
		{
			// The sound plays at the world origin, not at the pickup.
			AudioSource.PlayClipAtPoint(m_audio,Vector3.zero);
			
			CheckPlayerHit();
			Destroy(gameObject);
		}
	}
	
	void InitEff(int num)
	{
		var CopyObj=Instantiate(RndEff, transform.position,Quaternion.identity)as Transform;
		// num indexes the effect prefab's sprites array and must be within its length.
		CopyObj.GetComponent<CPlayerTowerCtrl>().SetImage(num);	
	}
	
	void CheckPlayerHit()
	{
		// 62 values map to explicit cases; the other 28 (such as 2, 16, 17, 26 to 31 and 82 to 89)
		// fall to default, giving it a 28 in 90 chance.
		switch(rnd)
		{
			case 0:
			case 1:
			case 3:
			case 4:
			case 5:
				// Cases 0, 1, 3, 4 and 5 give 3; value 2 is not among them.
				CGameMain.Instance.PlayerNum+=3;
				CGameMain.Instance.SetGuiText(0,CGameMain.Instance.PlayerNum);
				InitEff(15);
				break;
			case 6:
				CGameMain.Instance.PlayerNum+=2;
				CGameMain.Instance.SetGuiText(0,CGameMain.Instance.PlayerNum);
				InitEff(7);
				break;
			case 7:
				// Counters are capped at 99: MineNum 95 plus 6 becomes 101 and is reset to 99.
				if((CGameMain.Instance.MineNum+=6)>=99){CGameMain.Instance.MineNum=99;}
				CGameMain.Instance.SetGuiText(3,CGameMain.Instance.MineNum);
				InitEff(8);
				break;
			case 8:
				if((CGameMain.Instance.SplashNum+=6)>=99){CGameMain.Instance.SplashNum=99;}
				CGameMain.Instance.SetGuiText(4,CGameMain.Instance.SplashNum);
				InitEff(10);
				break;
			case 9:
				// Using > rather than >= here caps at the same value, 99.
				if((CGameMain.Instance.TurnNum+=6)>99){CGameMain.Instance.TurnNum=99;}
				CGameMain.Instance.SetGuiText(6,CGameMain.Instance.TurnNum);
				InitEff(11);
				break;
			case 10:
				if((CGameMain.Instance.LaseNum+=6)>99){CGameMain.Instance.LaseNum=99;}
				CGameMain.Instance.SetGuiText(7,CGameMain.Instance.LaseNum);
				InitEff(13);
				break;
			case 11:
				if((CGameMain.Instance.FlyNum+=6)>=99){CGameMain.Instance.FlyNum=99;}
				CGameMain.Instance.SetGuiText(5,CGameMain.Instance.FlyNum);
				InitEff(14);
				break;
			case 12:
				if((CGameMain.Instance.FriendNum+=2)>=99){CGameMain.Instance.FriendNum=99;}
				CGameMain.Instance.SetGuiText(8,CGameMain.Instance.FriendNum);
				InitEff(0);
				break;
			case 13:
			case 14:
			case 15:
				if((CGameMain.Instance.FriendNum+=3)>=99){CGameMain.Instance.FriendNum=99;}
				CGameMain.Instance.SetGuiText(8,CGameMain.Instance.FriendNum);
				InitEff(1);
				break;
			case 18:
			case 19:
			case 20:
			case 21:
			case 22:
			case 23:
			case 24:
			case 25:
				if((CGameMain.Instance.FriendNum+=6)>=99){CGameMain.Instance.FriendNum=99;}
				CGameMain.Instance.SetGuiText(8,CGameMain.Instance.FriendNum);
				InitEff(2);
				break;
			case 32:
			case 33:
			case 34:
			case 35:
			case 36:
			case 37:
				if((CGameMain.Instance.MineNum+=10)>=99){CGameMain.Instance.MineNum=99;}
				CGameMain.Instance.SetGuiText(3,CGameMain.Instance.MineNum);
				InitEff(3);
				break;
			case 40:
			case 41:
			case 42:
			case 43:
			case 44:
			case 45:
			case 46:
				if((CGameMain.Instance.TurnNum+=10)>99){CGameMain.Instance.TurnNum=99;}
				CGameMain.Instance.SetGuiText(6,CGameMain.Instance.TurnNum);
				InitEff(4);
				break;
			case 50:
			case 51:
			case 52:
			case 53:
			case 54:
			case 55:
			case 56:
				if((CGameMain.Instance.SplashNum+=10)>=99){CGameMain.Instance.SplashNum=99;}
				CGameMain.Instance.SetGuiText(4,CGameMain.Instance.SplashNum);
				InitEff(5);
				break;
			case 58:
			case 59:
			case 60:
			case 61:
			case 62:
			case 63:
			case 64:
				if((CGameMain.Instance.LaseNum+=10)>99){CGameMain.Instance.LaseNum=99;}
				CGameMain.Instance.SetGuiText(7,CGameMain.Instance.LaseNum);
				InitEff(6);
				break;
			case 67:
			case 68:
			case 69:
			case 70:
			case 71:
			case 72:
				if((CGameMain.Instance.FlyNum+=10)>=99){CGameMain.Instance.FlyNum=99;}
				CGameMain.Instance.SetGuiText(5,CGameMain.Instance.FlyNum);
				InitEff(9);
				break;
			case 75:
			case 76:
			case 77:
			case 78:
					// In mode 2 the Icons reward is replaced by a score popup and 200 points.
					if(CGameMain.Instance.modevelu==2)
					{
						InitPlusscore();	
					}else{
						CGameMain.Instance.Icons+=20;
						InitEff(17);
					}
				break;
			case 80:
			case 81:
					if(CGameMain.Instance.modevelu==2)	
					{
						InitPlusscore();	
					}else{
						CGameMain.Instance.Icons+=10;	
						InitEff(12);
					}
				break;
			default:
					if(CGameMain.Instance.modevelu==2)	
					{
						InitPlusscore();
					}else{
						CGameMain.Instance.Icons+=6;		
						InitEff(16);
					}
				break;
			
		}
	}

    void InitPlusscore()
    {
		
		// Loads the PlusScore prefab by name from Resources and places it at the pickup.
		var CoPos=Instantiate(Resources.Load("PlusScore",typeof(GameObject)))as GameObject;
		CoPos.transform.position=transform.position;
		CGameMain.Instance.Scroe+=200;	
	}	
}
