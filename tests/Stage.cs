// The one shared helper: builds what the game's scenes and prefabs would hold, in code, on the
// engine stand-in, and steps time.
using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Stage
{
	/// <summary>A fresh engine with the game's layers, and the reachability check answered as offline.</summary>
	public static void Reset()
	{
		Host.Reset();
		Host.Layer("PlayerLay", 8); Host.Layer("MapRoleLay", 9); Host.Layer("BrickLay", 10); Host.Layer("BuildLayer", 11);
		WWW.Route("www.baidu.com", u => { throw new Exception("offline"); });
	}

	public static Camera Camera(float x = 0, float y = 0)
	{
		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(x, y, -10);
		cam.AddComponent<AudioSource>();
		return cam.AddComponent<Camera>();
	}

	/// <summary>An object with the given components, live in the scene or, with prefab, kept as an asset.</summary>
	public static GameObject Obj(string name, bool prefab, params Type[] components)
	{
		GameObject go = prefab ? Host.Prefab(name) : new GameObject(name);
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	/// <summary>A prefab registered under Resources by its name.</summary>
	public static GameObject Resource(string name, params Type[] components)
	{
		GameObject go = Obj(name, true, components);
		Host.Resource(name, go);
		return go;
	}

	/// <summary>A blank sprite sheet of n placeholders under the given Resources path.</summary>
	public static Sprite[] Sheet(string path, int n)
	{
		Sprite[] s = new Sprite[n];
		for (int i = 0; i < n; i++) s[i] = new Sprite { name = path + "_" + i };
		Host.Resource(path, s);
		return s;
	}

	public static void Run(float seconds) { Host.Run(seconds); }

	// --- Network mode (jobs 23, 24) ---

	/// <summary>A fresh engine with CGameMain, the scenes NetLobby, LevelNet_0..5 and NetOverScene, and the
	/// NetPlayer prefab (shells, effects) under Resources.</summary>
	public static void Net()
	{
		Reset();
		FirstScene.GameMain();
		Host.Scene("NetLobby", NetLobby);
		for (int i = 0; i < 6; i++) Host.Scene("LevelNet_" + i, NetLevel);
		Host.Scene("NetOverScene", () => Obj("NetOver", false, typeof(SpriteRenderer), typeof(CNetOverEvt)));
		Transform fx = Host.Prefab("Eff").transform;
		Host.Resource("Expoled", fx.gameObject);
		Transform part = Shell("SplashPart", fx, typeof(CNetSplashBullet)).transform;
		Rigidbody2D shell = Shell("NetShell", fx), splash = Shell("NetSplash", part), fly = Shell("NetFly", fx, typeof(CNetFlyBullet));
		GameObject p = Resource("NetPlayer", typeof(PhotonView), typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(Animator),
			typeof(SpriteRenderer), typeof(AudioSource), typeof(CNetPlayer), typeof(CNetLife));
		p.tag = "Player";
		p.GetComponent<BoxCollider2D>().size = new Vector2(1.4f, 1.4f);
		p.GetComponent<BoxCollider2D>().enabled = false;
		CNetPlayer np = p.GetComponent<CNetPlayer>();
		np.m_Bullet = new Rigidbody2D[] { shell, shell, shell, splash, fly, shell };
		np.Eff = new Transform[] { fx, fx, fx, fx, fx, fx };
		np.m_audio = new AudioClip[8];
		p.GetComponent<CNetLife>().m_audio = new AudioClip[2];
		p.GetComponent<CNetLife>().Expoled = fx;
		GameObject tower = Host.Child(p.transform, "Tower");
		tower.AddComponent<SpriteRenderer>();
		tower.AddComponent<CPlayerTowerCtrl>().sprites = new Sprite[12];
	}
	static Rigidbody2D Shell(string name, Transform expoled, params Type[] more)
	{
		GameObject s = Obj(name, true, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(CNetBullet));
		foreach (Type t in more) s.AddComponent(t);
		s.tag = "PlayerBulletTag";
		s.GetComponent<BoxCollider2D>().isTrigger = true;
		s.GetComponent<BoxCollider2D>().size = new Vector2(0.2f, 0.2f);
		s.GetComponent<CNetBullet>().Expoled = expoled;
		return s.GetComponent<Rigidbody2D>();
	}

	/// <summary>The lobby: CNetWorkManage with its info text, the create/join/start buttons (CNetCreateGame 0/1/2) and the return button.</summary>
	public static void NetLobby()
	{
		GameObject lobby = new GameObject("NetLobby");
		CNetWorkManage nm = lobby.AddComponent<CNetWorkManage>();
		nm.infotxt = Host.Child(lobby.transform, "Infotxt").AddComponent<GUIText>();
		string[] names = { "BtnCreate", "BtnJoin", "BtnStart" };
		for (int i = 0; i < 3; i++)
		{
			GameObject b = Host.Child(lobby.transform, names[i]);
			b.AddComponent<SpriteRenderer>();
			CNetCreateGame g = b.AddComponent<CNetCreateGame>();
			g.obj = lobby.transform; g.evtIndex = i; g.sprites = new Sprite[2];
		}
		nm.startbtn = lobby.transform.FindChild("BtnStart").gameObject;
		GameObject ret = Host.Child(lobby.transform, "BtnReturn");
		ret.AddComponent<Animator>();
		ret.AddComponent<CNetReturnBtn>().t_Scene = "SceneGameMode";
	}

	/// <summary>A LevelNet_ scene: camera, SelectObj arrow, the start points and CNetGameManage (a scene PhotonView,
	/// tagged CreatePtTag, with its win/lose texts: 0 win, 1 lose, 2 time over, 3 stop prompt).</summary>
	public static void NetLevel()
	{
		Camera();
		Obj("SelectObj", false, typeof(SpriteRenderer));
		GameObject pts = new GameObject("StartPts");
		string[] names = { "StartPtUp", "StartPtDown", "StartPtLeft", "StartPtLeft0", "StartPtUpL", "StartPtDownL", "StartPtRightL", "StartPtRightL0" };
		float[] xy = { -3, -5.5f, -3, 5.5f, -6, 0, -6, 2, 3, -5.5f, 3, 5.5f, 6, 0, 6, -2 };
		for (int i = 0; i < 8; i++) Host.Child(pts.transform, names[i], xy[2 * i], xy[2 * i + 1]);
		GameObject go = Obj("NetGameManage", false, typeof(AudioSource), typeof(PhotonView), typeof(CNetGameManage));
		go.tag = "CreatePtTag";
		go.GetComponent<PhotonView>().viewID = 1;
		CNetGameManage m = go.GetComponent<CNetGameManage>();
		m.m_audio = new AudioClip[4];
		m.ptobjs = pts.transform;
		m.wintxt = new Transform[4];
		string[] texts = { "WinTxt", "LoseTxt", "TimeOverTxt", "StopTxt" };
		for (int i = 0; i < 4; i++) m.wintxt[i] = Host.Prefab(texts[i]).transform;
	}

	/// <summary>This client in a two-player room, as its master (another player joined) or as the guest of another
	/// player's room, then LevelNet_0 loaded; returns the other player.</summary>
	public static PhotonPlayer NetMatch(bool host)
	{
		Net();
		CGameMain.Instance.NetSetData();
		PhotonNetwork.ConnectUsingSettings("1.0");
		Host.Step();
		PhotonPlayer other = host ? null : PhotonServer.AddRoom("other", 2, 1);
		if (host) PhotonNetwork.CreateRoom(null, true, true, 2); else PhotonNetwork.JoinRandomRoom();
		Host.Step();
		if (host) other = PhotonServer.Join();
		UnityEngine.Random.seed = 3;
		Application.LoadLevel("LevelNet_0");
		Host.Step();
		return other;
	}
}
