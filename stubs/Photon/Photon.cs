// Stand-in for Photon PUN classic (the client side): PhotonNetwork, PhotonView, Photon.MonoBehaviour,
// PhotonStream, PhotonPlayer, RoomInfo/Room and the PhotonTargets the scripts call. It talks to the
// in-process room service in PhotonServer.cs; results arrive as PUN's messages, sent by name to the
// scene's scripts on the next network tick. Written from the scripts' calls, not PUN's code.
using System.Collections.Generic;
using UnityEngine;

namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		public PhotonView photonView { get { return GetComponent<PhotonView>(); } }
	}
}

public enum PhotonTargets { All, Others, MasterClient, AllBuffered }

public class PhotonPlayer
{
	public readonly int ID;
	public PhotonPlayer(int actorID) { ID = actorID; }
}

public class PhotonMessageInfo { }

/// <summary>What OnPhotonSerializeView writes (sent to the others) or reads (what another client sent).</summary>
public class PhotonStream
{
	bool writing;
	List<object> data = new List<object>();
	int next;
	public PhotonStream(bool write, object[] incoming)
	{
		writing = write;
		if (incoming != null) data.AddRange(incoming);
	}
	public bool isWriting { get { return writing; } }
	public void SendNext(object obj) { data.Add(obj); }
	public object ReceiveNext() { return data[next++]; }
}

public class RoomInfo
{
	public string name { get; internal set; }
	public int MaxPlayers { get; internal set; }
	public int PlayerCount { get { return players.Count; } }
	public bool open = true, visible = true;
	internal List<PhotonPlayer> players = new List<PhotonPlayer>();
}

public class Room : RoomInfo
{
	internal int masterClientId, nextActor = 1;
}

/// <summary>A networked object's identity: viewID is owner ID * 1000 + n (scene views: owner 0, set by the scene).</summary>
public class PhotonView : UnityEngine.MonoBehaviour
{
	public int viewID;
	public int ownerId;
	/// <summary>Owned by this client; scene views (owner 0) belong to the master client.</summary>
	public bool isMine { get { return ownerId == 0 ? PhotonNetwork.isMasterClient : ownerId == PhotonNetwork.player.ID; } }

	/// <summary>Runs the [RPC] method here when the targets include this client, and records what goes to the others.</summary>
	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		if (!PhotonNetwork.inRoom)
		{
			Debug.Log("RPC " + methodName + " dropped: not in a room");
			return;
		}
		bool here = target == PhotonTargets.All || target == PhotonTargets.AllBuffered || (target == PhotonTargets.MasterClient && PhotonNetwork.isMasterClient);
		if (!(target == PhotonTargets.MasterClient && PhotonNetwork.isMasterClient))
			PhotonServer.Sent.Add(new PhotonServer.Message(viewID, methodName, target, parameters));
		if (here) Execute(methodName, parameters);
	}
	/// <summary>Calls the method marked [RPC] on each script of this object, as an RPC arriving here.</summary>
	internal void Execute(string methodName, object[] parameters)
	{
		bool found = false;
		foreach (UnityEngine.MonoBehaviour m in GetComponents<UnityEngine.MonoBehaviour>())
		{
			System.Reflection.MethodInfo mi = m.GetType().GetMethod(methodName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
			if (mi != null && mi.IsDefined(typeof(UnityEngine.RPC), true)) found = Host.Invoke(m, methodName, parameters) | found;
		}
		if (!found) Debug.Log("PhotonView " + viewID + " has no method " + methodName + " marked [RPC]");
	}
}

public static class PhotonGameObjectExtensions
{
	public static PhotonView GetPhotonView(this GameObject go) { return go.GetComponent<PhotonView>(); }
}

public static class PhotonNetwork
{
	/// <summary>When set, the other players load the level the master client loads.</summary>
	public static bool automaticallySyncScene;
	/// <summary>OnPhotonSerializeView calls per second for owned views.</summary>
	public static int sendRateOnSerialize = 10;
	public static bool connected { get; internal set; }
	public static bool insideLobby { get; internal set; }
	public static Room room { get; internal set; }
	public static PhotonPlayer player { get; internal set; }
	public static bool inRoom { get { return room != null; } }
	public static bool isMasterClient { get { return room != null && room.masterClientId == player.ID; } }
	// The room service hooks the host's reset and step loop from its static constructor.
	static PhotonNetwork() { System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(PhotonServer).TypeHandle); }

	/// <summary>Connects to the room service; OnConnectedToPhoton and OnJoinedLobby follow.</summary>
	public static bool ConnectUsingSettings(string gameVersion)
	{
		if (connected) return false;
		PhotonServer.Later(() =>
		{
			connected = true;
			insideLobby = true;
			Host.Broadcast("OnConnectedToPhoton");
			Host.Broadcast("OnJoinedLobby");
		});
		return true;
	}

	/// <summary>The service's visible rooms (full ones too), as the lobby lists them.</summary>
	public static RoomInfo[] GetRoomList()
	{
		if (!insideLobby) return new RoomInfo[0];
		return PhotonServer.rooms.FindAll(r => r.visible).ToArray();
	}

	/// <summary>Creates a room (a name is made up when null); this client joins it as master client.</summary>
	public static bool CreateRoom(string roomName, bool isVisible, bool isOpen, int maxPlayers)
	{
		if (!insideLobby) return false;
		PhotonServer.Later(() =>
		{
			Room r = PhotonServer.Open(roomName ?? "room" + (PhotonServer.rooms.Count + 1), maxPlayers);
			r.visible = isVisible;
			r.open = isOpen;
			Enter(r);
			Host.Broadcast("OnCreatedRoom");
			Host.Broadcast("OnJoinedRoom");
		});
		return true;
	}

	/// <summary>Joins an open room with space, or answers OnPhotonRandomJoinFailed.</summary>
	public static bool JoinRandomRoom()
	{
		if (!insideLobby) return false;
		PhotonServer.Later(() =>
		{
			Room r = PhotonServer.rooms.Find(x => x.open && x.visible && x.PlayerCount < x.MaxPlayers);
			if (r == null)
			{
				Host.Broadcast("OnPhotonRandomJoinFailed");
				return;
			}
			Enter(r);
			Host.Broadcast("OnJoinedRoom");
		});
		return true;
	}
	static void Enter(Room r)
	{
		player = new PhotonPlayer(r.nextActor++);
		r.players.Add(player);
		if (r.PlayerCount == 1) r.masterClientId = player.ID;
		room = r;
		insideLobby = false;
	}
	static void Exit()
	{
		PhotonServer.Remove(room, player);
		room = null;
		player = new PhotonPlayer(-1);
	}

	/// <summary>Leaves the room back to the lobby; OnLeftRoom follows.</summary>
	public static bool LeaveRoom()
	{
		if (!inRoom) return false;
		PhotonServer.Later(() =>
		{
			if (!inRoom) return;
			Exit();
			insideLobby = true;
			Host.Broadcast("OnLeftRoom");
		});
		return true;
	}

	/// <summary>Leaves any room and the service; OnDisconnectedFromPhoton follows.</summary>
	public static void Disconnect()
	{
		if (!connected) return;
		PhotonServer.Later(() =>
		{
			if (!connected) return;
			if (inRoom) Exit();
			connected = false;
			insideLobby = false;
			Host.Broadcast("OnDisconnectedFromPhoton");
		});
	}

	/// <summary>Clones the Resources prefab with its PhotonView owned by this client.</summary>
	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group)
	{
		if (!inRoom)
		{
			Debug.Log("Instantiate of " + prefabName + " failed: not in a room");
			return null;
		}
		return PhotonServer.Spawn(player, prefabName, position, rotation);
	}

	public static void Destroy(GameObject go) { Object.Destroy(go); }

	/// <summary>Loads the level through the engine; the master client's load is sent to the others when synced.</summary>
	public static void LoadLevel(string levelName)
	{
		if (automaticallySyncScene && isMasterClient)
			PhotonServer.Sent.Add(new PhotonServer.Message(0, "LoadLevel", PhotonTargets.Others, new object[] { levelName }));
		Application.LoadLevel(levelName);
	}
}
