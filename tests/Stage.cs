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

	// --- Level mode (jobs 7-11, 16) ---

	static AudioClip[] Clips(int n) { return Array.ConvertAll(new int[n], i => new AudioClip()); }
	static GameObject Tagged(GameObject go, string tag, int layer = 0) { go.tag = tag; go.layer = layer; return go; }
	static BoxCollider2D Box(GameObject go, float size, bool trigger, bool on = true)
	{
		BoxCollider2D b = go.AddComponent<BoxCollider2D>();
		b.size = new Vector2(size, size); b.isTrigger = trigger; b.enabled = on;
		return b;
	}

	/// <summary>The Player prefab (Resources "Player"): tower with 12 images, the six shells, effects, the air
	/// strike plane (CAirPlaneBoom dropping CAirBoom), the friend (CPlayerFriend with CFrindBullet) and the shield.</summary>
	static GameObject PlayerPrefab(Transform fx)
	{
		Transform eff = Obj("Eff", true).transform;
		Rigidbody2D[] shells = new Rigidbody2D[6];
		Type[] extra = { null, null, null, null, typeof(CFlyBullet), typeof(CLaseBullet) };
		GameObject splash = Tagged(Obj("Splash", true, typeof(SpriteRenderer), typeof(CSplashBullet)), "PlayerBulletTag");
		Box(splash, 0.5f, true);
		for (int i = 0; i < 6; i++)
		{
			GameObject b = Tagged(Obj("Bullet" + i, true, typeof(Rigidbody2D), typeof(CPlayerBullet)), "PlayerBulletTag");
			if (extra[i] != null) b.AddComponent(extra[i]);
			Box(b, 0.2f, true);
			shells[i] = b.rigidbody2D;
			b.GetComponent<CPlayerBullet>().Expoled = i == 3 ? splash.transform : fx;
		}
		CAirBoom boom = Obj("AirBoom", true, typeof(CAirBoom)).GetComponent<CAirBoom>();
		boom.eff = new[] { fx };
		CAirPlaneBoom plane = Obj("AirPlane", true, typeof(Rigidbody2D), typeof(CAirPlaneBoom)).GetComponent<CAirPlaneBoom>();
		plane.eff = new[] { boom.transform, fx }; plane.m_audio = Clips(2);

		GameObject f = Obj("Friend", true, typeof(SpriteRenderer), typeof(Animator), typeof(Rigidbody2D), typeof(CPlayerFriend));
		Box(f, 0.9f, false, false);
		CPlayerFriend pf = f.GetComponent<CPlayerFriend>();
		pf.RayRole = new[] { Host.Child(f.transform, "Ray0", 0, 0.6f).transform, Host.Child(f.transform, "Ray1", 0, 1.2f).transform };
		pf.RayPlayer = Host.Child(f.transform, "RayP", 0, 5).transform;
		GameObject fb = Tagged(Obj("FriendBullet", true, typeof(Rigidbody2D), typeof(CFrindBullet)), "HelpBTag");
		Box(fb, 0.2f, true);
		fb.GetComponent<CFrindBullet>().Expoled = fx;
		pf.m_Bullet = fb.rigidbody2D; pf.Expoled = fx; pf.Smoke = eff; pf.m_audio = Clips(6);

		GameObject p = Tagged(Resource("Player", typeof(SpriteRenderer), typeof(Animator), typeof(AudioSource), typeof(Rigidbody2D), typeof(CPlayer), typeof(CPlayerLife)), "Player", 8);
		Box(p, 0.9f, false, false);
		GameObject tower = Host.Child(p.transform, "Tower");
		tower.AddComponent<SpriteRenderer>();
		tower.AddComponent<CPlayerTowerCtrl>().sprites = Sheet("Tower", 12);
		CPlayer cp = p.GetComponent<CPlayer>();
		cp.m_Bullet = shells; cp.Eff = new[] { eff, eff, eff, eff, eff, plane.transform }; cp.objFriend = f.transform; cp.m_audio = Clips(11);
		CPlayerLife life = p.GetComponent<CPlayerLife>();
		life.m_audio = Clips(2); life.Expoled = fx;
		life.ThingsShield = Obj("Shield", true, typeof(SpriteRenderer), typeof(CColorAlphaCtrl)).transform;
		return p;
	}

	/// <summary>Enemy prefabs Tank0..Tank18 (Resources, tag EnemyTag, layer MapRoleLay) with the mover CLevelControl
	/// calls, switched off: how enemies roam and fire is not what the level stage tests.</summary>
	static void Tanks(Transform fx)
	{
		for (int i = 0; i < 19; i++)
		{
			Type mover = i == 5 ? typeof(CTank1) : i == 6 ? typeof(CTank2) : i == 12 ? typeof(CTank3) : i >= 17 ? typeof(CEnemyPlane) : typeof(CTank0);
			GameObject t = Tagged(Resource("Tank" + i, typeof(SpriteRenderer), typeof(Animator), typeof(Rigidbody2D), typeof(CEnemyLife), mover), "EnemyTag", 9);
			if (i == 5) Host.Child(t.transform, "Tank5").AddComponent<Animator>();
			Box(t, 0.9f, false);
			((Behaviour)t.GetComponent(mover)).enabled = false;
			CTank0 t0 = t.GetComponent<CTank0>();
			if (t0 != null) { t0.m_audio = Clips(4); t0.Expoled = t0.HoldEx = fx; }
		}
	}

	/// <summary>A level scene after ReSetData: CGameMain, the camera (screen x -8.3..8.3, y -5..5), LevelControl with the
	/// named StartPt children along y 4, SelectObj, CreatePtTag and the Player at (0, -5.5), the NumTxtTag HUD (two
	/// digits "NumImg" for properties 0-9, one bar "BarImg" for 10-13) and the prefabs and resources the level loads.</summary>
	public static CGameMain Level(int level, params string[] startPts)
	{
		GameObject fx = Resource("Expoled", typeof(CDeleteObj));
		Resource("BulletHitEx", typeof(CDeleteObj)); Resource("BulletHitEx1", typeof(CDeleteObj));
		Resource("GameOvertxt", typeof(CGameOver));
		GameObject player = PlayerPrefab(fx.transform);
		Tanks(fx.transform);
		Sheet("NumImg", 10); Sheet("BarImg", 5);
		CGameMain gm = null;
		Host.Build(() =>
		{
			gm = FirstScene.GameMain();
			gm.ReSetData(); gm.LevelNum = level;
			Camera();
			GameObject lc = Obj("LevelControl", false, typeof(AudioSource), typeof(CLevelControl));
			for (int i = 0; i < startPts.Length; i++) Host.Child(lc.transform, startPts[i], -6 + 4 * i, 4);
			Obj("SelectObj", false, typeof(SpriteRenderer)).transform.position = new Vector3(-7, 0, 0);
			Tagged(Obj("CreatePt", false), "CreatePtTag").transform.position = new Vector3(0, -5.5f, 0);
			for (int p = 0; p < 14; p++)
				for (int d = 0; d < (p < 10 ? 2 : 1); d++)
				{
					CGameNumControl c = Tagged(Obj("Num" + p, false, typeof(SpriteRenderer), typeof(CGameNumControl)), "NumTxtTag").GetComponent<CGameNumControl>();
					c.NumProperty = p; c.FirstNum = d == 0; c.resourceName = p < 10 ? "NumImg" : "BarImg";
				}
			GameObject pl = (GameObject)UnityEngine.Object.Instantiate(player);
			pl.name = "Player";
			pl.transform.position = new Vector3(0, -5.5f, 0);
		});
		return gm;
	}

	/// <summary>What the HUD shows for a property, read back from its digit sprites (a bar: its level).</summary>
	public static int Hud(int property)
	{
		int v = 0;
		foreach (GameObject g in GameObject.FindGameObjectsWithTag("NumTxtTag"))
		{
			CGameNumControl c = g.GetComponent<CGameNumControl>();
			Sprite s = g.GetComponent<SpriteRenderer>().sprite;
			if (c.NumProperty != property || s == null) continue;
			int d = int.Parse(s.name.Substring(s.name.LastIndexOf('_') + 1));
			v += c.FirstNum ? d : d * 10;
		}
		return v;
	}

	/// <summary>Live objects with the tag and, if given, the name.</summary>
	public static GameObject[] All(string tag, string name = null)
	{
		return Array.FindAll(GameObject.FindGameObjectsWithTag(tag), g => name == null || g.name == name);
	}

	/// <summary>An enemy shell (CEnemyBullet, a trigger unless told) at (x, y) moving at (vx, vy).</summary>
	public static GameObject Shell(float x, float y, float vx, float vy, string tag = "EnemyBulletTag", bool trigger = true)
	{
		GameObject s = Tagged(Obj("EnemyBullet", false, typeof(Rigidbody2D), typeof(CDeleteObj), typeof(CEnemyBullet)), tag);
		Box(s, 0.2f, trigger);
		s.transform.position = new Vector3(x, y, 0);
		s.rigidbody2D.velocity = new Vector2(vx, vy);
		CEnemyBullet b = s.GetComponent<CEnemyBullet>();
		b.Expoled = ((GameObject)Resources.Load("Expoled")).transform; b.m_audio = Clips(3);
		return s;
	}
}
