// Stand-in for Photon PUN classic: declarations only, so the build compiles (behaviour: issue 5).
using UnityEngine;

namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		public PhotonView photonView { get { return GetComponent<PhotonView>(); } }
	}
}

public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered }

public class PhotonView : UnityEngine.MonoBehaviour
{
	public int viewID;
	public int ownerId;
	public bool isMine { get { return true; } }
	public void RPC(string methodName, PhotonTargets target, params object[] parameters) { }
}

public static class PhotonGameObjectExtensions
{
	public static PhotonView GetPhotonView(this GameObject go) { return go.GetComponent<PhotonView>(); }
}

public class PhotonPlayer { }
public class PhotonMessageInfo { }
public class PhotonStream
{
	public bool isWriting { get { return true; } }
	public void SendNext(object obj) { }
	public object ReceiveNext() { return null; }
}
public class RoomInfo
{
	public int MaxPlayers { get { return 2; } }
	public int PlayerCount { get { return 0; } }
}

public static class PhotonNetwork
{
	public static bool isMasterClient { get { return true; } }
	public static RoomInfo[] GetRoomList() { return new RoomInfo[0]; }
	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group) { return null; }
	public static void Destroy(GameObject go) { }
	public static void Disconnect() { }
	public static bool LeaveRoom() { return false; }
	public static void LoadLevel(string levelName) { }
}
