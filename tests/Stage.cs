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

	// --- The level scene (jobs 12-15): what the level scene and its prefabs hold ---

	/// <summary>A level scene's start: camera, CGameMain after ReSetData (Option flags as a level
	/// starts), the shell-hit effects under Resources, given HUD digits (NumTxtTag, sheet "Num"), and the HUD found.</summary>
	public static CGameMain Level(params int[] hud)
	{
		Reset();
		Camera();
		CGameMain gm = FirstScene.GameMain();
		gm.ReSetData();
		Resource("BulletHitEx"); Resource("BulletHitEx1");
		Sheet("Num", 10);
		foreach (int p in hud)
			for (int f = 0; f < 2; f++)
			{
				GameObject d = Obj("Num" + p + "_" + f, false, typeof(SpriteRenderer));
				d.tag = "NumTxtTag";
				Set(d.AddComponent<CGameNumControl>(), "NumProperty", p, "FirstNum", f == 1, "resourceName", "Num");
			}
		gm.FindNumObj();
		return gm;
	}

	const System.Reflection.BindingFlags Fields = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;
	/// <summary>Sets a script's fields by name, as the Inspector does.</summary>
	public static T Set<T>(T c, params object[] nameValue) where T : Component
	{
		for (int i = 0; i < nameValue.Length; i += 2) c.GetType().GetField((string)nameValue[i], Fields).SetValue(c, nameValue[i + 1]);
		return c;
	}
	public static object Get(Component c, string field) { return c.GetType().GetField(field, Fields).GetValue(c); }

	/// <summary>Blank effect prefabs named name0, name1, ...</summary>
	public static Transform[] Fx(string name, int n)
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

	/// <summary>Gives an object a box collider of the given size, and a body when body is set.</summary>
	public static GameObject Box(GameObject go, float size, bool trigger, bool body)
	{
		BoxCollider2D b = go.AddComponent<BoxCollider2D>();
		b.size = new Vector2(size, size);
		b.isTrigger = trigger;
		if (body) go.AddComponent<Rigidbody2D>();
		return go;
	}

	/// <summary>A shell prefab: tag, body, small trigger box, CDeleteObj and the given script with
	/// its effect and sounds.</summary>
	public static Rigidbody2D Shell(string name, string tag, Type script)
	{
		GameObject go = Box(Obj(name, true, typeof(SpriteRenderer), typeof(CDeleteObj)), 0.2f, true, true);
		go.tag = tag;
		Wire(go.AddComponent(script), "Expoled", Fx(name + "Ex", 4), "m_audio", Clips(3));
		return go.rigidbody2D;
	}

	/// <summary>A live copy of a shell prefab at (x, y) with the given velocity.</summary>
	public static GameObject Fire(Rigidbody2D shell, float x, float y, float vx, float vy)
	{
		Rigidbody2D b = (Rigidbody2D)UnityEngine.Object.Instantiate(shell, new Vector3(x, y, 0), Quaternion.identity);
		b.velocity = new Vector2(vx, vy);
		return b.gameObject;
	}

	/// <summary>The player's tank as the others see it: tagged Player, on PlayerLay, with a body and a box.</summary>
	public static GameObject Target(float x, float y)
	{
		GameObject p = Box(new GameObject("PlayerTank"), 0.8f, false, true);
		p.tag = "Player";
		p.layer = 8;
		p.transform.position = new Vector3(x, y, 0);
		return p;
	}

	/// <summary>An enemy prefab kept under Resources: tagged EnemyTag on MapRoleLay with a sprite,
	/// animator, body, box, CEnemyLife and its driving script with shells, rays, effects, drops and sounds.</summary>
	public static GameObject Enemy(string name, Type script, Rigidbody2D shell, params Transform[] things)
	{
		GameObject go = Box(Resource(name, typeof(SpriteRenderer), typeof(Animator)), 0.8f, false, true);
		go.tag = "EnemyTag";
		go.layer = 9;
		Set(go.AddComponent<CEnemyLife>(), "Life", 2, "speed", 2f, "IntervalMax", 1f);
		Component c = go.AddComponent(script);
		Transform[] ray = { Host.Child(go.transform, "Ray0", 0, 0.5f).transform, Host.Child(go.transform, "Ray1", 0, 0.9f).transform };
		Wire(c, "m_Bullet", shell, "Eff", Fx(name + "Eff", 7), "RayRole", ray, "RayPlayer", Host.Child(go.transform, "RayP", 0, 5).transform,
			"Raybrick", Host.Child(go.transform, "RayB", 0, 5).transform, "Expoled", Fx(name + "Ex", 1)[0], "Smoke", Fx(name + "Smoke", 1)[0],
			"HoldEx", Fx(name + "Hold", 1)[0], "Deadexpoled", Fx(name + "Ex", 1)[0], "Deadsmoke", Fx(name + "Smoke", 1)[0],
			"Deadholdex", Fx(name + "Hold", 1)[0], "Things", things, "m_audio", Clips(7));
		return go;
	}

	/// <summary>Sets those of the named fields the script has; an effect array fills a single effect field.</summary>
	public static Component Wire(Component c, params object[] nameValue)
	{
		for (int i = 0; i < nameValue.Length; i += 2)
		{
			System.Reflection.FieldInfo f = c.GetType().GetField((string)nameValue[i]);
			if (f == null) continue;
			object v = nameValue[i + 1];
			if (f.FieldType == typeof(Transform) && v is Transform[]) v = ((Transform[])v)[0];
			f.SetValue(c, v);
		}
		return c;
	}

	/// <summary>A scene enemy (tower, boss, boss tower) at (x, y) under parent (or a holder of its own): sprite,
	/// box tagged EnemyTag, CEnemyLife firing one shot a second, and the script with its shell, effects and sounds.</summary>
	public static GameObject Turret(string name, Type script, Transform parent, float x, float y, int life, int score, Rigidbody2D shell)
	{
		if (parent == null) parent = new GameObject(name + "Base").transform;
		GameObject go = Box(Host.Child(parent, name, x, y), 0.8f, false, false);
		go.AddComponent<SpriteRenderer>();
		go.tag = "EnemyTag";
		Set(go.AddComponent<CEnemyLife>(), "Life", life, "score", score, "IntervalMax", 1f, "ShootDist", 3f);
		Wire(go.AddComponent(script), "m_Bullet", shell, "Eff", Fx(name + "Eff", 7), "m_audio", Clips(7));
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

	/// <summary>The level's control object that the game-over banner stops.</summary>
	public static CLevelControl LevelControl()
	{
		return Obj("LevelControl", false, typeof(AudioSource), typeof(CLevelControl)).GetComponent<CLevelControl>();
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
			home = Box(Obj("PlayerHome", false, typeof(SpriteRenderer), typeof(Animator)), 1f, false, false);
			home.tag = "BuildTag";
			home.transform.position = new Vector3(x, y, 0);
			Set(home.AddComponent<CPlayerHome>(), "Expoled", fx);
			GameObject brick = Box(Host.Child(home.transform, "Brick_22", 1.5f, 0), 0.5f, false, false);
			brick.tag = "BrickTag";
			Set(brick.AddComponent<CBrickCtrl>(), "Homebrick", true, "Expoled", Fx("BrickEx", 6));
		});
		return home.GetComponent<CPlayerHome>();
	}

	/// <summary>How many live objects with the tag have the name (effects are tagged "Fx").</summary>
	public static int Count(string tag, string name)
	{
		return Array.FindAll(GameObject.FindGameObjectsWithTag(tag), g => g.name == name).Length;
	}

	/// <summary>The random pickup prefab (CRndItem, trigger box) with its icon effect (CPlayerTowerCtrl, 18 sprites).</summary>
	public static GameObject Pickup()
	{
		GameObject icon = Obj("Icon", true, typeof(SpriteRenderer), typeof(CPlayerTowerCtrl));
		icon.GetComponent<CPlayerTowerCtrl>().sprites = Sheet("Icons", 18);
		GameObject item = Box(Obj("RndItem", true, typeof(CRndItem)), 0.5f, true, false);
		Set(item.GetComponent<CRndItem>(), "RndEff", icon.transform, "m_audio", new AudioClip());
		return item;
	}
}
