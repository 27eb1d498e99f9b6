// Level mode on the engine stand-in: waves and win, movement, fire, help, death and the HUD (jobs 7-11, 16),
// then the rules they rest on.
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LevelPlayTests
{
	static readonly GameObject bomb = Bomb();
	static GameObject Bomb() { GameObject b = Host.Prefab("Bomb"); b.tag = "HelpBTag"; b.AddComponent<BoxCollider2D>(); return b; }
	static GameObject Player() { return GameObject.FindGameObjectWithTag("Player"); }
	static void Hold(string button, float seconds) { EasyButton.Press(button); Stage.Run(seconds); EasyButton.Release(button); }

	[Fact]
	public void Job7_WavesSpawnFromTheStartPointsAndAClearedLevelGoesToTheResults()
	{
		Stage.Reset();
		UnityEngine.Random.seed = 7;
		CGameMain gm = Stage.Level(1, "StartPtDown", "StartPtLeft", "StartPtRight", "StartPt");
		Stage.Run(3.9f);
		Assert.Equal(10, Stage.Hud(1));
		Assert.Equal(1, PlayerPrefs.GetInt("UGIfs0010"));
		Assert.Empty(Stage.All("EnemyTag"));
		List<int> ids = new List<int>();
		for (int i = 0; i < 10; i++)
		{
			Assert.True(Host.RunUntil(() => gm.CurrentNum == 1, 9f));
			Assert.Equal(9 - i, Stage.Hud(1));
			CEnemyLife tank = Array.Find(Stage.All("EnemyTag"), t => t.transform.position.y == 4f).GetComponent<CEnemyLife>();
			Assert.Equal("Tank" + tank.Imageid + "(Clone)", tank.name);
			Assert.Equal(1, gm.faceLevId[tank.Imageid]);
			ids.Add(tank.Imageid);
			Host.Send(tank.gameObject, "OnTriggerEnter2D", bomb.GetComponent<Collider2D>());
			Assert.Equal(0, gm.CurrentNum);
		}
		Assert.All(ids, id => Assert.InRange(id, 0, 2));
		Assert.Equal(new[] { 2, 2 }, ids.GetRange(8, 2));
		Stage.Run(2f);
		Assert.Empty(Stage.All("EnemyTag"));
		Assert.True(Host.RunUntil(() => gm.LevelNum == 2, 3.1f));
		Assert.Equal("", Host.LoadedLevel);
		Assert.True(Host.RunUntil(() => Host.LoadedLevel == "OverScene", 3.2f));
		Assert.Empty(Host.Errors);
	}
}
