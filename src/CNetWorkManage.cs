using UnityEngine;
using System.Collections;

/// <summary>
/// 网络大厅: connects to Photon when the lobby starts and creates, joins and leaves the two-player room.
/// </summary>
public class CNetWorkManage : MonoBehaviour
{
	public void MyRoomCreate()
	{
	}
	public void JoinMyRoom()
	{
	}
	public void DoInfotxt(string info)
	{
	}
	public void SetStartBtn()
	{
	}
	public void DoReturnbtn()
	{
	}
}
