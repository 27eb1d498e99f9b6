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
}
