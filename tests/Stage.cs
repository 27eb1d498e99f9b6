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

	/// <summary>Blank prefabs the scripts only instantiate (effects, pickups, notices), tagged "Fx" and named name0, name1, ...</summary>
	public static Transform[] Fx(string name = "Fx", int n = 1)
	{
		Transform[] t = new Transform[n];
		for (int i = 0; i < n; i++) { t[i] = Host.Prefab(name + i).transform; t[i].tag = "Fx"; }
		return t;
	}
	public static AudioClip[] Clips(int n)
	{
		AudioClip[] c = new AudioClip[n];
		for (int i = 0; i < n; i++) c[i] = new AudioClip();
		return c;
	}

	public static GameObject Tagged(GameObject go, string tag, int layer = 0) { go.tag = tag; go.layer = layer; return go; }

	/// <summary>Gives an object a box collider of the given size, and a body when body is set.</summary>
	public static GameObject Box(GameObject go, float size, bool trigger, bool body = false)
	{
		BoxCollider2D b = go.AddComponent<BoxCollider2D>();
		b.size = new Vector2(size, size);
		b.isTrigger = trigger;
		if (body) go.AddComponent<Rigidbody2D>();
		return go;
	}

	const System.Reflection.BindingFlags Fields = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;
	/// <summary>Sets those of the named fields the script has, as the Inspector does; an effect array fills a single effect field.</summary>
	public static T Set<T>(T c, params object[] nameValue) where T : Component
	{
		for (int i = 0; i < nameValue.Length; i += 2)
		{
			System.Reflection.FieldInfo f = c.GetType().GetField((string)nameValue[i], Fields);
			if (f == null) continue;
			object v = nameValue[i + 1];
			if (f.FieldType == typeof(Transform) && v is Transform[]) v = ((Transform[])v)[0];
			f.SetValue(c, v);
		}
		return c;
	}
	public static object Get(Component c, string field) { return c.GetType().GetField(field, Fields).GetValue(c); }

	/// <summary>Live objects with the tag and, if given, the name (effects are tagged "Fx").</summary>
	public static GameObject[] All(string tag, string name = null)
	{
		return Array.FindAll(GameObject.FindGameObjectsWithTag(tag), g => name == null || g.name == name);
	}

	/// <summary>A shell prefab: tag, body, small trigger box, CDeleteObj and the given scripts with
	/// their effects (name + "Ex0".."Ex3") and sounds.</summary>
	public static Rigidbody2D Shell(string name, string tag, params Type[] scripts)
	{
		GameObject go = Tagged(Box(Obj(name, true, typeof(SpriteRenderer), typeof(CDeleteObj)), 0.2f, true, true), tag);
		foreach (Type t in scripts) Set(go.AddComponent(t), "Expoled", Fx(name + "Ex", 4), "m_audio", Clips(3));
		return go.rigidbody2D;
	}

	/// <summary>A live copy of a shell prefab at (x, y) with the given velocity.</summary>
	public static GameObject Fire(Rigidbody2D shell, float x, float y, float vx, float vy)
	{
		Rigidbody2D b = (Rigidbody2D)UnityEngine.Object.Instantiate(shell, new Vector3(x, y, 0), Quaternion.identity);
		b.velocity = new Vector2(vx, vy);
		return b.gameObject;
	}

	/// <summary>A player tank's Tower child, whose picture CPlayerTowerCtrl picks from the sprites.</summary>
	static void Tower(GameObject tank, Sprite[] sprites)
	{
		GameObject t = Host.Child(tank.transform, "Tower");
		t.AddComponent<SpriteRenderer>();
		t.AddComponent<CPlayerTowerCtrl>().sprites = sprites;
	}

	/// <summary>The cloud settings row shardApp/row1 (escaped share address, the three switches), the network reachable.</summary>
	public static void SharedRow(bool share, bool openAds, bool banner, string address = "")
	{
		Bmob.Tables.Put("shardApp", "row1", new System.Collections.Generic.Dictionary<string, object> {
			{ "sharedAdd", address }, { "Sharedbtnok", share }, { "openAppAds", openAds }, { "showbanner", banner } });
		WWW.Route("www.baidu.com", u => "ok");
	}

	/// <summary>The three leaderboards with the codes CBroad/CBroad1/CBroad2 use, served at dreamlo.com, and their objects BoradObj0..2.</summary>
	public static void Boards()
	{
		Leaderboard.Board("DREAMLO_PRIVATE_CODE", "DREAMLO_PUBLIC_CODE");
		Leaderboard.Board("DREAMLO_PRIVATE_CODE_1", "DREAMLO_PUBLIC_CODE_1");
		Leaderboard.Board("DREAMLO_PRIVATE_CODE_2", "DREAMLO_PUBLIC_CODE_2");
		WWW.Route("dreamlo.com", Leaderboard.Answer);
		new GameObject("BoradObj0").AddComponent<CBroad>();
		new GameObject("BoradObj1").AddComponent<CBroad1>();
		new GameObject("BoradObj2").AddComponent<CBroad2>();
	}

	/// <summary>CRanking with GUIText rows and its notices (info[0] "Loaded", info[1] "Failed").</summary>
	public static CRanking Ranking(int rows)
	{
		GameObject go = new GameObject("Ranking");
		for (int i = 0; i < rows; i++) Host.Child(go.transform, "Row" + i).AddComponent<GUIText>();
		CRanking r = go.AddComponent<CRanking>();
		r.info = new Transform[] { Host.Prefab("Loaded").transform, Host.Prefab("Failed").transform };
		return r;
	}

	/// <summary>An object with the component and SpriteRenderer children prefix0..n-1.</summary>
	public static T Digits<T>(string name, int n, string prefix = "CoinNum") where T : Component
	{
		GameObject go = new GameObject(name);
		go.AddComponent<SpriteRenderer>();
		for (int i = 0; i < n; i++) Host.Child(go.transform, prefix + i).AddComponent<SpriteRenderer>();
		return go.AddComponent<T>();
	}

	/// <summary>The digits the children prefix0..n-1 show, top first, read from sheet sprite names.</summary>
	public static string Shown(Component c, int n, string prefix = "CoinNum")
	{
		string s = "";
		for (int i = n - 1; i >= 0; i--)
		{
			Sprite sp = c.transform.FindChild(prefix + i).GetComponent<SpriteRenderer>().sprite;
			s += sp == null ? "-" : sp.name.Substring(sp.name.LastIndexOf('_') + 1);
		}
		return s;
	}

	/// <summary>The results screen on the sheet "Num": OverSceneObj with one inactive onward object (returned),
	/// the score roll-up, the last score, the coins and the kill counter of enemy type 2.</summary>
	public static GameObject OverScene()
	{
		Sprite[] num = Sheet("Num", 10);
		GameObject next = new GameObject("Next");
		next.SetActive(false);
		Obj("OverSceneObj", false, typeof(COverScene)).GetComponent<COverScene>().OverObj = new GameObject[] { next };
		Digits<CScoretxtEvt>("Score", 7).resourceName = "Num";
		Digits<CHiScore>("HiScore", 7).resourceName = "Num";
		Digits<CCoinNumEvt>("Coins", 4).resourceName = "Num";
		CDeadNumCtrl dead = Digits<CDeadNumCtrl>("Dead", 1, "Num");
		Host.Child(dead.transform, "Num").AddComponent<SpriteRenderer>();
		dead.resourceName = "Num"; dead.numId = 2; dead.Image = num;
		return next;
	}

	// --- Menus, loading screens, pause and endless mode ---

	/// <summary>A menu button: an object with its Animator, a collider for clicks and the given script.</summary>
	public static T Clickable<T>(string name) where T : Component
	{
		GameObject go = Obj(name, false, typeof(Animator), typeof(BoxCollider2D), typeof(SpriteRenderer));
		return go.AddComponent<T>();
	}

	/// <summary>SceneGameMode: the exit button and the mode buttons, the locked one with its lock picture.</summary>
	public static void ModeScene()
	{
		Camera();
		Clickable<CGameExit>("Exit").guipic = new Texture[3];
		Clickable<CStartMode>("StartMode").t_Scene = "LoadingScene";
		Clickable<CEndlessStart>("EndlessStart").t_Scene = "EndLoadingScene";
		Clickable<CBtnCmdControll>("NetMode").t_Scene = "NetScene";
		CRockEvt rock = Clickable<CRockEvt>("RockMode");
		rock.t_Scene = "RockScene";
		rock.txtInfo = Fx("LockedNotice")[0];
		Host.Child(rock.transform, "Lock").AddComponent<SpriteRenderer>();
	}

	/// <summary>After Reset: the first scene's CGameMain (kept), then SceneGameMode loaded and started.</summary>
	public static CGameMain ToModeScene()
	{
		CGameMain gm = FirstScene.GameMain();
		Host.Scene("SceneGameMode", ModeScene);
		Application.LoadLevel("SceneGameMode");
		Host.Run(0.1f);
		return gm;
	}

	/// <summary>The pause menu prefab under Resources.</summary>
	public static void MainMenu() { Resource("MainMenu", typeof(CMainMenu)).GetComponent<CMainMenu>().guipic = new Texture[4]; }

	/// <summary>The endless tank under Resources: joystick-driven CEndlessplayer and CEndlessLife, its tower child, six shells.</summary>
	public static GameObject EndlessPlayer()
	{
		GameObject p = Resource("EndlessPlayer", typeof(SpriteRenderer), typeof(Animator), typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(CEndlessplayer), typeof(CEndlessLife));
		Tagged(p, "Player", 8).GetComponent<BoxCollider2D>().enabled = false;
		CEndlessplayer ep = p.GetComponent<CEndlessplayer>();
		ep.m_Bullet = new Rigidbody2D[6];
		for (int i = 0; i < 6; i++) ep.m_Bullet[i] = Shell("PlayerShell" + i, "PlayerBulletTag", typeof(CPlayerBullet));
		ep.Eff = Fx("Fx", 6); ep.m_audio = new AudioClip[11];
		CEndlessLife life = p.GetComponent<CEndlessLife>();
		life.m_audio = new AudioClip[2]; life.Expoled = Fx()[0];
		life.ThingsShield = Obj("Shield", true, typeof(SpriteRenderer), typeof(CColorAlphaCtrl)).transform;
		Tower(p, new Sprite[12]);
		return p;
	}

	/// <summary>Enemy tank prefabs Tank0..Tank16 under Resources, as endless segments spawn them, each with the shell its
	/// type fires (11 and 14 CEnemyBullet1, 15 CEnemyBullet3); their shells are untagged and hurt nothing.</summary>
	public static void EndlessTanks()
	{
		Rigidbody2D shell = Shell("Shell", "Untagged", typeof(CEnemyBullet)), shell1 = Shell("Shell1", "Untagged", typeof(CEnemyBullet1)), shell3 = Shell("Shell3", "Untagged", typeof(CEnemyBullet3));
		for (int i = 0; i < 17; i++)
		{
			GameObject t = Tagged(Resource("Tank" + i, typeof(SpriteRenderer), typeof(Animator), typeof(Rigidbody2D), typeof(CEnemyLife), typeof(CTank0)), "EnemyTag");
			CTank0 c = t.GetComponent<CTank0>();
			c.m_Bullet = i == 11 || i == 14 ? shell1 : i == 15 ? shell3 : shell; c.Eff = c.Expoled = c.HoldEx = Fx()[0]; c.Things = Fx(); c.m_audio = new AudioClip[4];
			c.RayRole = new Transform[] { Host.Child(t.transform, "Ray0", 0, 0.4f).transform, Host.Child(t.transform, "Ray1", 0, 1f).transform };
			c.RayPlayer = Host.Child(t.transform, "RayPlayer", 0, 3f).transform;
		}
	}

	/// <summary>Two endless segment prefabs that chain into each other: a trigger strip and CEndlessObjevt.</summary>
	public static Transform[] Segments()
	{
		Transform[] seg = new Transform[2];
		for (int i = 0; i < 2; i++)
		{
			seg[i] = Obj("Segment" + i, true, typeof(BoxCollider2D), typeof(CEndlessObjevt)).transform;
			seg[i].GetComponent<BoxCollider2D>().isTrigger = true;
			seg[i].GetComponent<BoxCollider2D>().size = new Vector2(0.2f, 6f);
		}
		seg[0].GetComponent<CEndlessObjevt>().endlssobj = new Transform[] { seg[1] };
		seg[1].GetComponent<CEndlessObjevt>().endlssobj = new Transform[] { seg[0] };
		return seg;
	}

	/// <summary>A CEndlessTower turret: its Tower0 barrel, harmless shells, effects and one pickup.</summary>
	public static CEndlessTower EndlessTower(float x)
	{
		GameObject t = Tagged(Obj("EndlessTower", false, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(CEnemyLife)), "EnemyTag");
		t.transform.position = new Vector3(x, 0, 0);
		Host.Child(t.transform, "Tower0");
		CEndlessTower ct = t.AddComponent<CEndlessTower>();
		ct.m_Bullet = Shell("TowerShell", "Untagged", typeof(CEnemyBullet1));
		ct.Eff = Fx("Fx", 3); ct.m_audio = new AudioClip[6]; ct.Things = Fx();
		return ct;
	}

	/// <summary>EndlessScene: the scrolling camera with the spawn point and the Endless strip at its right, the control with its
	/// music, the weapon marker, the tank under the camera, the first segment; EndlessPlayer, EndlessOvertxt and tanks under Resources.</summary>
	public static void EndlessScene()
	{
		Camera cam = Camera();
		cam.gameObject.AddComponent<CEndCameraEvt>();
		Tagged(Host.Child(cam.transform, "CreatePt", -3.4f, 0), "CreatePtTag");
		GameObject edge = Tagged(Host.Child(cam.transform, "EndlessEdge", 3.5f, 0), "Endless");
		edge.AddComponent<Rigidbody2D>();
		edge.AddComponent<BoxCollider2D>().isTrigger = true;
		edge.GetComponent<BoxCollider2D>().size = new Vector2(0.2f, 6f);
		Obj("EndlessControl", false, typeof(AudioSource), typeof(CEndlessControl));
		Obj("SelectObj", false, typeof(SpriteRenderer));
		Resource("EndlessOvertxt", typeof(CEndlessOvertxt));
		EndlessTanks();
		((GameObject)UnityEngine.Object.Instantiate(EndlessPlayer(), new Vector3(-3.4f, 0, 0), Quaternion.identity)).transform.parent = cam.transform;
		UnityEngine.Object.Instantiate(Segments()[0], new Vector3(4f, 0, 0), Quaternion.identity);
	}

	// --- The level scene: what the level scene and its prefabs hold ---

	/// <summary>A fresh level scene after ReSetData: CGameMain at the level, the camera (screen x -8.3..8.3, y -5..5), the
	/// NumTxtTag HUD, found (two digits "Num" + property on sheet "NumImg" for properties 0-9, one bar on "BarImg" for 10-13),
	/// and the shell-hit effects under Resources. With play, as the level runs: LevelControl with the named StartPt children
	/// along y 4, SelectObj, CreatePtTag and the Player at (0, -5.5), and the prefabs and resources the level loads.</summary>
	public static CGameMain Level(int level, bool play, params string[] startPts)
	{
		Reset();
		Resource("BulletHitEx", typeof(CDeleteObj)); Resource("BulletHitEx1", typeof(CDeleteObj));
		Sheet("NumImg", 10); Sheet("BarImg", 5);
		GameObject player = null;
		if (play)
		{
			Transform fx = Resource("Expoled", typeof(CDeleteObj)).transform;
			Resource("GameOvertxt", typeof(CGameOver));
			player = PlayerPrefab(fx);
			Tanks(fx);
		}
		CGameMain gm = null;
		Host.Build(() =>
		{
			gm = FirstScene.GameMain();
			gm.ReSetData(); gm.LevelNum = level;
			Camera();
			for (int p = 0; p < 14; p++)
				for (int d = 0; d < (p < 10 ? 2 : 1); d++)
				{
					CGameNumControl c = Tagged(Obj("Num" + p, false, typeof(SpriteRenderer), typeof(CGameNumControl)), "NumTxtTag").GetComponent<CGameNumControl>();
					c.NumProperty = p; c.FirstNum = d == 0; c.resourceName = p < 10 ? "NumImg" : "BarImg";
				}
			if (!play) return;
			Transform lc = LevelControl().transform;
			for (int i = 0; i < startPts.Length; i++) Host.Child(lc, startPts[i], -6 + 4 * i, 4);
			Obj("SelectObj", false, typeof(SpriteRenderer)).transform.position = new Vector3(-7, 0, 0);
			Tagged(Obj("CreatePt", false), "CreatePtTag").transform.position = new Vector3(0, -5.5f, 0);
			((GameObject)UnityEngine.Object.Instantiate(player, new Vector3(0, -5.5f, 0), Quaternion.identity)).name = "Player";
		});
		gm.FindNumObj();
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

	/// <summary>The level's control object that the game-over banner stops.</summary>
	public static CLevelControl LevelControl()
	{
		return Obj("LevelControl", false, typeof(AudioSource), typeof(CLevelControl)).GetComponent<CLevelControl>();
	}

	/// <summary>The Player prefab (Resources "Player"): tower with 12 images, the six shells, effects, the air
	/// strike plane (CAirPlaneBoom dropping CAirBoom), the friend (CPlayerFriend with CFrindBullet) and the shield.</summary>
	static GameObject PlayerPrefab(Transform fx)
	{
		Transform eff = Obj("Eff", true).transform;
		Rigidbody2D[] shells = new Rigidbody2D[6];
		Transform splash = Box(Tagged(Obj("Splash", true, typeof(SpriteRenderer), typeof(CSplashBullet)), "PlayerBulletTag"), 0.5f, true).transform;
		for (int i = 0; i < 6; i++)
		{
			shells[i] = Shell("Bullet" + i, "PlayerBulletTag", typeof(CPlayerBullet));
			if (i >= 4) shells[i].gameObject.AddComponent(i == 4 ? typeof(CFlyBullet) : typeof(CLaseBullet));
			shells[i].GetComponent<CPlayerBullet>().Expoled = i == 3 ? splash : fx;
		}
		CAirBoom boom = Obj("AirBoom", true, typeof(CAirBoom)).GetComponent<CAirBoom>();
		boom.eff = new[] { fx };
		CAirPlaneBoom plane = Obj("AirPlane", true, typeof(Rigidbody2D), typeof(CAirPlaneBoom)).GetComponent<CAirPlaneBoom>();
		plane.eff = new[] { boom.transform, fx }; plane.m_audio = Clips(2);

		GameObject f = Obj("Friend", true, typeof(SpriteRenderer), typeof(Animator), typeof(Rigidbody2D), typeof(CPlayerFriend));
		Box(f, 0.9f, false).collider2D.enabled = false;
		CPlayerFriend pf = f.GetComponent<CPlayerFriend>();
		pf.RayRole = new[] { Host.Child(f.transform, "Ray0", 0, 0.6f).transform, Host.Child(f.transform, "Ray1", 0, 1.2f).transform };
		pf.RayPlayer = Host.Child(f.transform, "RayP", 0, 5).transform;
		pf.m_Bullet = Shell("FriendBullet", "HelpBTag", typeof(CFrindBullet)); pf.Expoled = fx; pf.Smoke = eff; pf.m_audio = Clips(6);

		GameObject p = Tagged(Resource("Player", typeof(SpriteRenderer), typeof(Animator), typeof(AudioSource), typeof(Rigidbody2D), typeof(CPlayer), typeof(CPlayerLife)), "Player", 8);
		Box(p, 0.9f, false).collider2D.enabled = false;
		Tower(p, Sheet("Tower", 12));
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
			GameObject t = Box(Tagged(Resource("Tank" + i, typeof(SpriteRenderer), typeof(Animator), typeof(Rigidbody2D), typeof(CEnemyLife), mover), "EnemyTag", 9), 0.9f, false);
			if (i == 5) Host.Child(t.transform, "Tank5").AddComponent<Animator>();
			((Behaviour)t.GetComponent(mover)).enabled = false;
			CTank0 t0 = t.GetComponent<CTank0>();
			if (t0 != null) { t0.m_audio = Clips(4); t0.Expoled = t0.HoldEx = fx; }
		}
	}

	/// <summary>The player's tank as the others see it: tagged Player, on PlayerLay, with a body and a box.</summary>
	public static GameObject Target(float x, float y)
	{
		GameObject p = Tagged(Box(new GameObject("PlayerTank"), 0.8f, false, true), "Player", 8);
		p.transform.position = new Vector3(x, y, 0);
		return p;
	}

	/// <summary>An enemy prefab kept under Resources: tagged EnemyTag on MapRoleLay with a sprite,
	/// animator, body, box, CEnemyLife and its driving script with shells, rays, effects, drops and sounds.</summary>
	public static GameObject Enemy(string name, Type script, Rigidbody2D shell, params Transform[] things)
	{
		GameObject go = Tagged(Box(Resource(name, typeof(SpriteRenderer), typeof(Animator)), 0.8f, false, true), "EnemyTag", 9);
		Set(go.AddComponent<CEnemyLife>(), "Life", 2, "speed", 2f, "IntervalMax", 1f);
		Component c = go.AddComponent(script);
		Transform[] ray = { Host.Child(go.transform, "Ray0", 0, 0.5f).transform, Host.Child(go.transform, "Ray1", 0, 0.9f).transform };
		Set(c, "m_Bullet", shell, "Eff", Fx(name + "Eff", 7), "RayRole", ray, "RayPlayer", Host.Child(go.transform, "RayP", 0, 5).transform,
			"Raybrick", Host.Child(go.transform, "RayB", 0, 5).transform, "Expoled", Fx(name + "Ex"), "Smoke", Fx(name + "Smoke"),
			"HoldEx", Fx(name + "Hold"), "Deadexpoled", Fx(name + "Ex"), "Deadsmoke", Fx(name + "Smoke"),
			"Deadholdex", Fx(name + "Hold"), "Things", things, "m_audio", Clips(7));
		return go;
	}

	/// <summary>A scene enemy (tower, boss, boss tower) at (x, y) under parent (or a holder of its own): sprite,
	/// box tagged EnemyTag, CEnemyLife firing one shot a second, and the script with its shell, effects and sounds.</summary>
	public static GameObject Turret(string name, Type script, Transform parent, float x, float y, int life, int score, Rigidbody2D shell)
	{
		if (parent == null) parent = new GameObject(name + "Base").transform;
		GameObject go = Tagged(Box(Host.Child(parent, name, x, y), 0.8f, false), "EnemyTag");
		go.AddComponent<SpriteRenderer>();
		Set(go.AddComponent<CEnemyLife>(), "Life", life, "score", score, "IntervalMax", 1f, "ShootDist", 3f);
		Set(go.AddComponent(script), "m_Bullet", shell, "Eff", Fx(name + "Eff", 7), "m_audio", Clips(7));
		return go;
	}

	/// <summary>Brings an enemy in as CLevelControl does: a Resources copy at (x, y), its Imageid, counted, driving in dir.</summary>
	public static GameObject Spawn(string name, int id, float x, float y, int dir)
	{
		GameObject t = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(name, typeof(GameObject)));
		t.transform.position = new Vector3(x, y, 0);
		t.GetComponent<CEnemyLife>().Imageid = id;
		CGameMain.Instance.CurrentNum++;
		foreach (MonoBehaviour m in t.GetComponents<MonoBehaviour>()) Host.Invoke(m, "SetthisDir", dir);
		return t;
	}

	/// <summary>The base: sprite, animator, box tagged BuildTag, CPlayerHome with its cracks, effects and
	/// the GameOvertxt banner (CGameOver), and a Brick_22 home brick child.</summary>
	public static CPlayerHome Home(float x, float y)
	{
		GameObject banner = Obj("GameOvertxt", true, typeof(CGameOver));
		Set(banner.GetComponent<CGameOver>(), "m_audio", new AudioClip());
		Transform[] fx = Fx("HomeEx", 8);
		for (int i = 0; i < 3; i++) fx[i].name = i == 0 ? "Riftexpoled" : "Riftexpoled" + i;
		fx[7] = banner.transform;
		GameObject home = null;
		Host.Build(() =>
		{
			home = Tagged(Box(Obj("PlayerHome", false, typeof(SpriteRenderer), typeof(Animator)), 1f, false), "BuildTag");
			home.transform.position = new Vector3(x, y, 0);
			Set(home.AddComponent<CPlayerHome>(), "Expoled", fx);
			GameObject brick = Tagged(Box(Host.Child(home.transform, "Brick_22", 1.5f, 0), 0.5f, false), "BrickTag");
			brick.AddComponent<SpriteRenderer>();
			Set(brick.AddComponent<CBrickCtrl>(), "Homebrick", true, "Expoled", Fx("BrickEx", 6));
		});
		return home.GetComponent<CPlayerHome>();
	}

	/// <summary>The random pickup prefab (CRndItem, trigger box) with its icon effect (CPlayerTowerCtrl, 18 sprites).</summary>
	public static GameObject Pickup()
	{
		GameObject icon = Obj("Icon", true, typeof(SpriteRenderer), typeof(CPlayerTowerCtrl));
		icon.GetComponent<CPlayerTowerCtrl>().sprites = Sheet("Icons", 18);
		GameObject item = Box(Obj("RndItem", true, typeof(CRndItem)), 0.5f, true);
		Set(item.GetComponent<CRndItem>(), "RndEff", icon.transform, "m_audio", new AudioClip());
		return item;
	}

	// --- Network mode ---

	/// <summary>A fresh engine with CGameMain, the scenes NetLobby, LevelNet_0..5 and NetOverScene, and the
	/// NetPlayer prefab (shells, effects) under Resources.</summary>
	public static void Net()
	{
		Reset();
		FirstScene.GameMain();
		Host.Scene("NetLobby", NetLobby);
		for (int i = 0; i < 6; i++) Host.Scene("LevelNet_" + i, NetLevel);
		Host.Scene("NetOverScene", () => Obj("NetOver", false, typeof(SpriteRenderer), typeof(CNetOverEvt)));
		Transform fx = Resource("Expoled").transform;
		Rigidbody2D shell = Shell("NetShell", "PlayerBulletTag", typeof(CNetBullet)), splash = Shell("NetSplash", "PlayerBulletTag", typeof(CNetBullet));
		splash.GetComponent<CNetBullet>().Expoled = Shell("SplashPart", "PlayerBulletTag", typeof(CNetBullet), typeof(CNetSplashBullet)).transform;
		Rigidbody2D fly = Shell("NetFly", "PlayerBulletTag", typeof(CNetBullet), typeof(CNetFlyBullet));
		GameObject p = Tagged(Resource("NetPlayer", typeof(PhotonView), typeof(Rigidbody2D), typeof(Animator),
			typeof(SpriteRenderer), typeof(AudioSource), typeof(CNetPlayer), typeof(CNetLife)), "Player");
		Box(p, 1.4f, false).collider2D.enabled = false;
		CNetPlayer np = p.GetComponent<CNetPlayer>();
		np.m_Bullet = new Rigidbody2D[] { shell, shell, shell, splash, fly, shell };
		np.Eff = new Transform[] { fx, fx, fx, fx, fx, fx };
		np.m_audio = new AudioClip[8];
		p.GetComponent<CNetLife>().m_audio = new AudioClip[2];
		p.GetComponent<CNetLife>().Expoled = fx;
		Tower(p, new Sprite[12]);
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
		GameObject go = Tagged(Obj("NetGameManage", false, typeof(AudioSource), typeof(PhotonView), typeof(CNetGameManage)), "CreatePtTag");
		go.GetComponent<PhotonView>().viewID = 1;
		CNetGameManage m = go.GetComponent<CNetGameManage>();
		m.m_audio = Clips(4);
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
