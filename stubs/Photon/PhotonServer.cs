// Stand-in for Photon's server: an in-process room service that the PhotonNetwork stand-in connects to
// (rooms, players, view ids, the network tick), and the host side that plays the other player: their
// room, their joining and leaving, their networked objects, RPCs and streams, and their level loads,
// so a two-player match runs in one process. Not Photon's code.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class PhotonServer
{
	/// <summary>An RPC (or a synced level load) that went from this client to the other players.</summary>
	public class Message
	{
		public readonly int viewID;
		public readonly string method;
		public readonly PhotonTargets target;
		public readonly object[] args;
		public Message(int viewID, string method, PhotonTargets target, object[] args)
		{
			this.viewID = viewID; this.method = method; this.target = target; this.args = args ?? new object[0];
		}
		public override string ToString() { return method + "(" + string.Join(", ", args) + ") to " + target; }
	}
	/// <summary>What this client sent to the others, oldest first.</summary>
	public static readonly List<Message> Sent = new List<Message>();
	internal static readonly List<Room> rooms = new List<Room>();
	static readonly List<Action> answers = new List<Action>();
	static int lastView;
	static float lastTick;

	static PhotonServer() { Host.Resetting += Reset; Reset(); }
	static void Reset()
	{
		Sent.Clear(); rooms.Clear(); answers.Clear(); lastView = 0; lastTick = 0;
		PhotonNetwork.connected = false; PhotonNetwork.insideLobby = false; PhotonNetwork.room = null;
		PhotonNetwork.player = new PhotonPlayer(-1);
		PhotonNetwork.automaticallySyncScene = false; PhotonNetwork.sendRateOnSerialize = 10;
		Host.Stepping -= Tick;
		Host.Stepping += Tick;
	}

	/// <summary>The service's answer to an operation, delivered on the next network tick.</summary>
	internal static void Later(Action answer) { answers.Add(answer); }

	// Each step: the service's answers, then (sendRateOnSerialize times a second) a writing stream for each owned view.
	static void Tick()
	{
		Action[] due = answers.ToArray();
		answers.Clear();
		foreach (Action a in due) a();
		if (!PhotonNetwork.inRoom || Time.realtimeSinceStartup - lastTick < 1f / PhotonNetwork.sendRateOnSerialize - 1e-4f) return;
		lastTick = Time.realtimeSinceStartup;
		foreach (PhotonView v in Views())
			if (v.isMine) Host.Send(v.gameObject, "OnPhotonSerializeView", new PhotonStream(true, null), new PhotonMessageInfo());
	}
	static List<PhotonView> Views()
	{
		List<PhotonView> views = new List<PhotonView>();
		foreach (GameObject go in Host.Live())
			if (go.GetComponent<PhotonView>() != null) views.Add(go.GetComponent<PhotonView>());
		return views;
	}

	/// <summary>Clones the Resources prefab; its PhotonView gets the owner and a fresh view id before Awake.</summary>
	internal static GameObject Spawn(PhotonPlayer owner, string prefabName, Vector3 position, Quaternion rotation)
	{
		GameObject prefab = (GameObject)Resources.Load(prefabName, typeof(GameObject));
		PhotonView pv = prefab.GetComponent<PhotonView>();
		pv.ownerId = owner.ID;
		pv.viewID = owner.ID * 1000 + ++lastView;
		GameObject go = (GameObject)Host.Clone(prefab, position, rotation);
		pv.ownerId = pv.viewID = 0;
		return go;
	}

	internal static Room Open(string name, int maxPlayers)
	{
		Room r = new Room { name = name, MaxPlayers = maxPlayers };
		rooms.Add(r);
		return r;
	}

	/// <summary>Takes the player out of the room; returns whether the master client changed.</summary>
	internal static bool Remove(Room r, PhotonPlayer p)
	{
		r.players.Remove(p);
		if (r.PlayerCount == 0) rooms.Remove(r);
		if (r.PlayerCount == 0 || r.masterClientId != p.ID) return false;
		r.masterClientId = r.players[0].ID;
		return true;
	}

	// --- The host side: the other player ---

	/// <summary>Another player's room with the given number of players in it already; returns the first, its master.</summary>
	public static PhotonPlayer AddRoom(string name, int maxPlayers, int players)
	{
		Room r = Open(name, maxPlayers);
		for (int i = 0; i < players; i++) r.players.Add(new PhotonPlayer(r.nextActor++));
		if (players > 0) r.masterClientId = r.players[0].ID;
		return players > 0 ? r.players[0] : null;
	}

	/// <summary>Another player joins this client's room (OnPhotonPlayerConnected).</summary>
	public static PhotonPlayer Join()
	{
		PhotonPlayer p = new PhotonPlayer(PhotonNetwork.room.nextActor++);
		PhotonNetwork.room.players.Add(p);
		Host.Broadcast("OnPhotonPlayerConnected", p);
		return p;
	}

	/// <summary>Another player leaves this client's room: their networked objects go, then OnMasterClientSwitched
	/// when they were master, then OnPhotonPlayerDisconnected.</summary>
	public static void Leave(PhotonPlayer p)
	{
		foreach (PhotonView v in Views())
			if (v.ownerId == p.ID) UnityEngine.Object.Destroy(v.gameObject);
		Room r = PhotonNetwork.room;
		if (Remove(r, p)) Host.Broadcast("OnMasterClientSwitched", r.players.Find(x => x.ID == r.masterClientId));
		Host.Broadcast("OnPhotonPlayerDisconnected", p);
	}

	/// <summary>The master client (another player) loads a level: this client follows when scenes are synced.</summary>
	public static void LoadLevel(string levelName)
	{
		if (PhotonNetwork.automaticallySyncScene && PhotonNetwork.inRoom) Application.LoadLevel(levelName);
	}

	/// <summary>Another player's networked object, as their PhotonNetwork.Instantiate makes it appear here.</summary>
	public static GameObject Instantiate(PhotonPlayer owner, string prefabName, Vector3 position, Quaternion rotation)
	{
		return Spawn(owner, prefabName, position, rotation);
	}

	/// <summary>An RPC from another player runs on the view here.</summary>
	public static void RPC(PhotonView view, string methodName, params object[] parameters)
	{
		view.Execute(methodName, parameters);
	}

	/// <summary>What another player's OnPhotonSerializeView wrote, read by the view here.</summary>
	public static void Feed(PhotonView view, params object[] values)
	{
		Host.Send(view.gameObject, "OnPhotonSerializeView", new PhotonStream(false, values), new PhotonMessageInfo());
	}
}
