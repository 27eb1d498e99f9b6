// The start: plays Unity's part for the game's first scene on the engine stand-in. It registers the
// scene, loads it, steps time for a few seconds and prints the level it ends in and the player's name.
// The reachability check is answered in this process, so the settings fetch runs on the Bmob stand-in's store.
// Usage: dotnet run --project example [-- PlayerName]
using System;
using UnityEngine;

public static class FirstScene
{
	/// <summary>CGameMain as the first scene holds it: an AudioSource, a BmobUnity and its Inspector arrays.</summary>
	public static CGameMain GameMain()
	{
		GameObject go = new GameObject("GameMain");
		go.AddComponent<AudioSource>();
		go.AddComponent<cn.bmob.api.BmobUnity>();
		CGameMain gm = go.AddComponent<CGameMain>();
		gm.Option = new int[15]; gm.openLev = new int[36];
		gm.enemyId = new int[28]; gm.showId = new int[28]; gm.faceLevId = new int[28];
		return gm;
	}

	/// <summary>The first scene: CGameMain, CGameStart and the main camera.</summary>
	public static void Build()
	{
		GameMain();
		new GameObject("GameStart").AddComponent<CGameStart>();
		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0, 0, -10);
		cam.AddComponent<Camera>();
	}

	static void Main(string[] args)
	{
		if (args.Length > 0) PlayerPrefs.SetString("UGITANKNAME01", WWW.EscapeURL(args[0]));
		WWW.Route("www.baidu.com", u => "ok");
		Host.Scene("FirstScene", Build);
		Application.LoadLevel("FirstScene");
		Host.Run(3f);
		Console.WriteLine("level: " + Application.loadedLevelName);
		Console.WriteLine("player: " + CGameMain.Instance.PlayerName);
	}
}
