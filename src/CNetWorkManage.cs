using UnityEngine;
using System.Collections;

/// <summary>
/// 网络大厅: connects to Photon when the lobby starts and creates, joins and leaves the two-player room.
/// </summary>
public class CNetWorkManage : MonoBehaviour
{
	public GUIText infotxt;      //提示文字
	public GameObject startbtn;  //开始按钮 (主机, 对手加入后显示)

	void Start ()
	{
		CGameMain.Instance.NetSetData(); //网络模式数据
		startbtn.SetActive(false);
		// The guest loads the level the host loads.
		PhotonNetwork.automaticallySyncScene = true;
		if (PhotonNetwork.connected) {
			OnJoinedLobby();
		} else {
			PhotonNetwork.ConnectUsingSettings("1.0");
			DoInfotxt("正在连接服务器...");
		}
	}
	void OnJoinedLobby ()
	{
		DoInfotxt("已连接,请创建或加入房间");
	}
	void OnJoinedRoom ()
	{
		if (PhotonNetwork.isMasterClient) {
			DoInfotxt("房间已创建,等待对手加入...");
		} else {
			DoInfotxt("已加入房间,等待主机开始...");
		}
	}
	void OnPhotonPlayerConnected (PhotonPlayer other)
	{
		startbtn.SetActive(true);
		DoInfotxt("对手已加入,请开始游戏");
	}
	void OnPhotonPlayerDisconnected (PhotonPlayer other)
	{
		startbtn.SetActive(false);
		DoInfotxt("对手已离开,等待对手加入...");
	}
	public void MyRoomCreate()
	{
		// Two players: the host's and the guest's spawn points.
		PhotonNetwork.CreateRoom(null, true, true, 2);
	}
	public void JoinMyRoom()
	{
		PhotonNetwork.JoinRandomRoom();
	}
	public void DoInfotxt(string info)
	{
		infotxt.text = info;
	}
	public void SetStartBtn()
	{
		startbtn.SetActive(false);
		// No one joins a match that has started.
		PhotonNetwork.room.open = false;
	}
	public void DoReturnbtn()
	{
		PhotonNetwork.Disconnect();
	}
}
