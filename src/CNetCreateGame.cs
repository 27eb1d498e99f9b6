/*
 * Clickable lobby button. A click shows the pressed sprite; 0.2 s later the normal sprite returns
 * and the action picked by evtIndex runs. Action 0 creates a room, 1 joins one if any room has a
 * free place, and 2 starts the match on a random LevelNet_0 to LevelNet_5. moveFlag blocks
 * repeated clicks and is cleared only after a failed join or a match start.
 */
using UnityEngine;
using System.Collections;

public class CNetCreateGame : MonoBehaviour
{
	public Transform obj;
	public int evtIndex;
	public Sprite[] sprites;
	private bool moveFlag;
	// Use this for initialization
	private void Start ()
	{
	
	}
	private void OnMouseDown()
	{
		if(!moveFlag){
			GetComponent<SpriteRenderer>().sprite = sprites[1];
			StartCoroutine(ClickEvt());
			moveFlag =true;
		}
	}
	private void DoEvtId()
	{
		CNetWorkManage tmpcnm = obj.GetComponent<CNetWorkManage>();
		switch(evtIndex){
		case 0:
			tmpcnm.MyRoomCreate();
			break;
		case 1:
			RoomInfo[] roomlist = PhotonNetwork.GetRoomList();
			if(roomlist.Length >0){
				if(CheckRoom(roomlist)){
					tmpcnm.JoinMyRoom();
				}else{
					tmpcnm.DoInfotxt("暂时不能加入...请稍候重试");
					moveFlag =false;
				}
			}else{
				tmpcnm.DoInfotxt("暂时不能加入...请稍候重试");
				moveFlag =false;
			}
			break;
		case 2:
			tmpcnm.SetStartBtn();
			// Random.Range with ints excludes 6, so the index is 0 to 5.
			int index = Random.Range (0,6);
			PhotonNetwork.LoadLevel("LevelNet_"+index);
			moveFlag =false;
			break;
		}
	}
	private bool CheckRoom(RoomInfo[] roomlist)
	{
		bool btmp = false;
		foreach(RoomInfo tmpinfo in roomlist)
		{
			// A room counts as open when its player count is below its maximum.
			if(tmpinfo.MaxPlayers > tmpinfo.PlayerCount)
			{
				btmp = true;
				break;
			}
		}
		return btmp;
	}
	IEnumerator ClickEvt()
	{
		yield return new WaitForSeconds(0.2f);
		GetComponent<SpriteRenderer>().sprite = sprites[0];
		DoEvtId ();
	}
}
