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
}
