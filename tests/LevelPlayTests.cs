// Level mode on the engine stand-in: waves and win, movement, fire, help, death and the HUD,
// then the rules they rest on.
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Plays level mode end to end: each test builds a level with Stage.Level, drives the tank through
/// EasyJoystick and EasyButton, moves time with Stage.Run or a bounded Host.RunUntil, then checks
/// CGameMain's counters, objects found by tag and name, and the HUD slots Stage.Hud reads. Tests
/// that rest on random draws fix UnityEngine.Random.seed first. Most end by requiring Host.Errors
/// to be empty, so any error logged in play fails them. As pinned here, slot 0 is lives, 1 enemies
/// left, 3–7 mine, splash, fly, turn and laser ammo, 8 friends, 9 air strikes and 10–13 stat bars.
/// </summary>
public class LevelPlayTests
{
	// A friend's bomb (tag HelpBTag): sent to a tank as a trigger contact, it kills it the way CTank0 counts a kill.
	static readonly GameObject bomb = Stage.Box(Stage.Tagged(Host.Prefab("Bomb"), "HelpBTag"), 1f, false);
	static GameObject Player() { return GameObject.FindGameObjectWithTag("Player"); }
	/// <summary>
	/// Press, run, release in that order, so the button is down for exactly the seconds run.
	/// </summary>
	static void Hold(string button, float seconds) { EasyButton.Press(button); Stage.Run(seconds); EasyButton.Release(button); }
	/// <summary>An enemy shell (a trigger unless told) from (0, -2) down at 4 a second.</summary>
	static void Shoot(string tag = "EnemyBulletTag", bool trigger = true)
	{
		Rigidbody2D s = Stage.Shell("EnemyBullet", tag, typeof(CEnemyBullet));
		s.collider2D.isTrigger = trigger;
		Stage.Fire(s, 0, -2, 0, -4);
	}

	[Fact]
	public void WavesSpawnFromTheStartPointsAndAClearedLevelGoesToTheResults()
	{
		// The seed fixes the ten tank kinds drawn below; the check that waves 9 and 10 are both
		// kind 2 depends on it.
		UnityEngine.Random.seed = 7;
		CGameMain gm = Stage.Level(1, true, "StartPtDown", "StartPtLeft", "StartPtRight", "StartPt");
		Stage.Run(3.9f);
		// Level 1 has a wave of ten, and at 3.9 s none has spawned, so slot 1 still shows ten.
		Assert.Equal(10, Stage.Hud(1));
		// The key is "UGIfs001" plus the level minus one, here "UGIfs0010".
		Assert.Equal(1, PlayerPrefs.GetInt("UGIfs0010"));
		Assert.Empty(Stage.All("EnemyTag"));
		List<int> ids = new List<int>();
		for (int i = 0; i < 10; i++)
		{
			// Each pass waits up to 9 s for the next tank and kills it at once, so one is alive at
			// a time and slot 1 falls 9, 8, … 0.
			Assert.True(Host.RunUntil(() => gm.CurrentNum == 1, 9f));
			Assert.Equal(9 - i, Stage.Hud(1));
			// The new tank is picked by its height, 4; its name, Imageid and faceLevId entry must
			// agree.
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
		// The level number rises within 5.1 s of the last kill, and the results scene loads only
		// within 3.2 s after that.
		Assert.True(Host.RunUntil(() => gm.LevelNum == 2, 3.1f));
		Assert.Equal("", Host.LoadedLevel);
		Assert.True(Host.RunUntil(() => Host.LoadedLevel == "OverScene", 3.2f));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void TheStickDrivesTurnsAndMirrorsTheTankInsideTheScreen()
	{
		Stage.Level(1, true, "StartPt");
		Stage.Run(0.5f);
		Transform p = Player().transform;
		// Half a second in, the tank is near the bottom with its collider off; it turns on within
		// 0.3 s more.
		Assert.False(p.GetComponent<Collider2D>().enabled);
		Assert.InRange(p.position.y, -4.6f, -4.4f);
		Assert.True(Host.RunUntil(() => p.GetComponent<Collider2D>().enabled, 0.3f));
		SpriteRenderer tower = p.FindChild("Tower").GetComponent<SpriteRenderer>();

		// The larger axis wins: 0.9 right against 0.4 up drives right only, about 1 unit a second,
		// turned to 270° and mirrored with scale x -1.
		EasyJoystick.Move(0.9f, 0.4f);
		Stage.Run(1f);
		Assert.InRange(p.position.x, 0.95f, 1.05f);
		Assert.Equal(270f, p.eulerAngles.z, 1);
		Assert.Equal(-1f, p.localScale.x);
		Assert.Equal(3, p.GetComponent<Animator>().GetInteger("animstate"));
		Assert.Equal("Tower_1", tower.sprite.name);
		Assert.True(p.GetComponent<AudioSource>().isPlaying);

		// Up now wins; after 10 s the tank rests at y 4.3 with x still 1, so 4.3 is the top limit.
		EasyJoystick.Move(0.4f, 0.9f);
		Stage.Run(10f);
		Assert.Equal(new Vector3(1f, 4.3f, 0), p.position);
		Assert.Equal("Tower_0", tower.sprite.name);
		EasyJoystick.Move(-1f, 0f);
		Stage.Run(10f);
		Assert.Equal(-8.333f + 2.1f, p.position.x, 2);
		Assert.Equal(90f, p.eulerAngles.z, 1);
		Assert.Equal(1f, p.localScale.x);
		EasyButton.Tap("BtnChange");
		Assert.Equal("Tower_3", tower.sprite.name);
		EasyJoystick.Move(0f, -1f);
		Stage.Run(10f);
		Assert.Equal(-4.3f, p.position.y, 3);
		Assert.Equal("Tower_2", tower.sprite.name);

		// Letting go leaves the tank in place, sets animstate to 0 and stops the engine sound.
		EasyJoystick.MoveEnd();
		Stage.Run(0.5f);
		Assert.Equal(-4.3f, p.position.y, 3);
		Assert.Equal(0, p.GetComponent<Animator>().GetInteger("animstate"));
		Assert.False(p.GetComponent<AudioSource>().isPlaying);
		Assert.Empty(Host.Errors);
	}

	static GameObject[] Shots(int weapon) { return Stage.All("PlayerBulletTag", "Bullet" + weapon + "(Clone)"); }

	[Fact]
	public void BurstsOfPlayerApShotsAndEachSpecialWeaponSpendsItsAmmo()
	{
		CGameMain gm = Stage.Level(1, true, "StartPt");
		Stage.Run(1f);
		// AP 2 gives bursts of two shells rising at 4 a second; both explode within the next
		// second, and 0.2 s later the held button has fired one more.
		gm.PlayerAp = 2;
		EasyButton.Press("BtnFire");
		Stage.Run(0.5f);
		Assert.Equal(2, Shots(0).Length);
		Assert.All(Shots(0), s => Assert.Equal(new Vector2(0, 4), s.rigidbody2D.velocity));
		Stage.Run(1f);
		Assert.Empty(Shots(0));
		Assert.Equal(2, Stage.All("Untagged", "Expoled(Clone)").Length);
		Stage.Run(0.2f);
		Assert.Single(Shots(0));
		EasyButton.Release("BtnFire");
		EasyJoystick.Move(0f, 1f); Stage.Run(1f); EasyJoystick.MoveEnd();

		Transform p = Player().transform;
		// hud[w] is the ammo slot of weapon w: 1 → 3, 2 → 6, 3 → 4, 4 → 5, 5 → 7; one shot of each
		// leaves 7.
		int[] hud = { 0, 3, 6, 4, 5, 7 };
		for (int w = 1; w < 6; w++)
		{
			EasyButton.Tap("BtnChange");
			Stage.Run(1.5f);
			Hold("BtnFire", 0.1f);
			GameObject shot = Assert.Single(Shots(w));
			Assert.Equal(7, Stage.Hud(hud[w]));
			// A mine lands below the tank; every other weapon's shot starts more than 0.49 above
			// it.
			if (w == 1) Assert.True(shot.transform.position.y < p.position.y);
			else Assert.True(shot.transform.position.y > p.position.y + 0.49f);
			if (w == 3) { Stage.Run(1.15f); Assert.Equal(4, Stage.All("PlayerBulletTag", "Splash(Clone)").Length); }
		}
		Assert.Equal(new[] { 7, 7, 7, 7, 7 }, new[] { gm.MineNum, gm.TurnNum, gm.SplashNum, gm.FlyNum, gm.LaseNum });
		Stage.Run(0.5f);
		Assert.True(Shots(5)[0].transform.localScale.y > 0.95f);
		// With no laser ammo a half-second hold fires nothing and the count stays 0.
		gm.LaseNum = 0;
		Stage.Run(1.5f);
		Hold("BtnFire", 0.5f);
		Assert.Empty(Shots(5));
		Assert.Equal(0, gm.LaseNum);
		Assert.Empty(Host.Errors);
	}

	static GameObject Enemy(string prefab, float x, float y)
	{
		return (GameObject)UnityEngine.Object.Instantiate(Resources.Load(prefab), new Vector3(x, y, 0), Quaternion.identity);
	}

	[Fact]
	public void AirStrikeSweepsTheEnemiesBelowItAndTheFriendComesInAndFires()
	{
		UnityEngine.Random.seed = 10;
		CGameMain gm = Stage.Level(1, true, "StartPt");
		Stage.Run(1f);
		GameObject a = Enemy("Tank0", -5, 0), b = Enemy("Tank3", 5, 3), tough = Enemy("Tank17", -5, 2);
		tough.GetComponent<CEnemyLife>().Life = 20;
		// A bare object with a boss's name and tag; the strike leaves it standing.
		GameObject boss = new GameObject("BTank1") { tag = "EnemyTag" };
		gm.CurrentNum = 2;
		EasyButton.Tap("BtnAirHelp");
		// One tap sends three planes and spends one strike, 7 left in slot 9.
		Assert.Equal(3, Stage.All("Untagged", "AirPlane(Clone)").Length);
		Assert.Equal(7, gm.AirBoomNum);
		Assert.Equal(7, Stage.Hud(9));
		Stage.Run(2.5f);
		Assert.Empty(Stage.All("Untagged", "AirPlane(Clone)"));
		Assert.Empty(Stage.All("Untagged", "AirBoom(Clone)"));
		Assert.False(a); Assert.False(b); Assert.True(boss);
		// The tank starts at 20 life and ends between 1 and 17: hurt by at least 3, not killed.
		Assert.InRange(tough.GetComponent<CEnemyLife>().Life, 1, 17);
		Assert.Equal(0, gm.CurrentNum);

		EasyButton.Tap("BtnFriendHelp");
		Assert.Equal(11, gm.FriendNum);
		Assert.Equal(11, Stage.Hud(8));
		GameObject friend = GameObject.Find("Friend(Clone)");
		// The friend appears 10 right of and 1 below the point GetScreenLpt gives; its collider
		// comes on within 2.5 s, above y -4.1.
		Vector3 lp = gm.GetScreenLpt();
		Assert.Equal(new Vector3(lp.x + 10, lp.y - 1, 0), friend.transform.position);
		Assert.True(Host.RunUntil(() => friend.GetComponent<Collider2D>().enabled, 2.5f));
		Assert.True(friend.transform.position.y > -4.1f);
		Stage.Run(0.1f);
		Assert.NotEmpty(Stage.All("HelpBTag", "FriendBullet(Clone)"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ShellsWearThePlayerDownADeathSpendsALifeAndTheLastOneEndsTheGame()
	{
		CGameMain gm = Stage.Level(1, true, "StartPt");
		// One hit point: the first shell takes it to 0 without a kill, the second kills.
		gm.HpLife = 1;
		Stage.Run(1f);
		Assert.Equal(1, Stage.Hud(11));
		Shoot();
		Stage.Run(0.5f);
		Assert.Equal(0, gm.HpLife);
		Assert.Equal(0, Stage.Hud(11));
		Assert.True(Player());
		Assert.Empty(Stage.All("EnemyBulletTag"));

		Shoot();
		Stage.Run(0.5f);
		Assert.False(Player());
		// The death spends a life at once, 9 to 8, yet slot 0 still shows 9 until the respawn.
		Assert.False(GameObject.Find("SelectObj").renderer.enabled);
		Assert.Equal(8, gm.PlayerNum);
		Assert.Equal(9, Stage.Hud(0));
		// The respawn comes 1.7 to 2 s after the shot, at (0, -5.5), with a shield child.
		Stage.Run(1.2f);
		Assert.Null(Player());
		Assert.True(Host.RunUntil(() => Player() != null, 0.3f));
		GameObject p = Player();
		Assert.Equal("Player(Clone)", p.name);
		Assert.Equal(8, Stage.Hud(0));
		Assert.Equal(new Vector3(0, -5.5f, 0), p.transform.position);
		Assert.NotNull(p.transform.FindChild("Shield(Clone)"));
		Stage.Run(1f);
		Shoot();
		Stage.Run(0.5f);
		Assert.True(p);

		// With no lives left the next death makes PlayerNum -1; 1.5 s later the game is over and
		// the level music stopped.
		gm.PlayerNum = 0;
		Stage.Run(2.5f);
		Shoot();
		Stage.Run(0.5f);
		Assert.False(p);
		Assert.Equal(-1, gm.PlayerNum);
		Stage.Run(1.5f);
		Assert.True(gm.Isover);
		Assert.Null(Player());
		GameObject over = GameObject.Find("GameOvertxt(Clone)");
		Assert.False(GameObject.Find("LevelControl").GetComponent<AudioSource>().isPlaying);
		// The banner settles at y 0.5; the results scene follows within 3.2 s more.
		Stage.Run(1.5f);
		Assert.Equal(new Vector3(0, 0.5f, 0), over.transform.position);
		Assert.Equal("", Host.LoadedLevel);
		Assert.True(Host.RunUntil(() => Host.LoadedLevel == "OverScene", 3.2f));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void TheHudShowsEachCountAndStatAndFollowsPlay()
	{
		CGameMain gm = Stage.Level(12, true, "StartPt");
		gm.MineNum = 3; gm.SplashNum = 4; gm.FlyNum = 5; gm.TurnNum = 6; gm.LaseNum = 7;
		// Level 12 with these values reads 9 lives, 20 enemies, 12, the five ammo counts as set,
		// 12 friends, 8 strikes, and bars 1, 3, 1, 2 for AP 2, 3 hit points, speed 1.2 and range
		// 1.6.
		gm.PlayerAp = 2; gm.HpLife = 3; gm.MoveSpeed = 1.2f; gm.ShootDist = 1.6f;
		Stage.Run(0.1f);
		int[] shown = new int[14];
		for (int i = 0; i < 14; i++) shown[i] = Stage.Hud(i);
		Assert.Equal(new[] { 9, 20, 12, 3, 4, 5, 6, 7, 12, 8, 1, 3, 1, 2 }, shown);
		Stage.Run(4f);
		Assert.Equal(19, Stage.Hud(1));
		Assert.Empty(Host.Errors);
	}

	// --- The rules the jobs rest on ---

	[Fact]
	public void LevelBandsSetWaveSizeAndSpawnIntervalAndASpawnerWithoutPointsWinsAtOnce()
	{
		// Each band is {level, wave size, seconds between spawns}: 7 gives 10 every 8 s, 8 gives
		// 20 every 6, 30 gives 30 every 5, 37 gives 50 every 3.
		foreach (int[] band in new[] { new[] { 7, 10, 8 }, new[] { 8, 20, 6 }, new[] { 30, 30, 5 }, new[] { 37, 50, 3 } })
		{
			CGameMain gm = Stage.Level(band[0], true, "StartPt");
			// The first tank is out by 4.1 s; the second comes within 0.1 s after the interval,
			// not before it.
			Stage.Run(4.1f);
			Assert.Equal(band[1] - 1, Stage.Hud(1));
			Stage.Run(band[2] - 0.1f);
			Assert.Equal(1, gm.CurrentNum);
			Stage.Run(0.2f);
			Assert.Equal(2, gm.CurrentNum);
			// The level's key is set to 1 for levels up to 36 and stays 0 for 37.
			Assert.Equal(band[0] <= 36 ? 1 : 0, PlayerPrefs.GetInt("UGIfs001" + (band[0] - 1)));
			Assert.Empty(Host.Errors);
		}
		// Level 3 with no start points shows 0 left and still moves on to level 4.
		CGameMain empty = Stage.Level(3, true);
		Stage.Run(4.1f);
		Assert.Equal(0, Stage.Hud(1));
		Assert.True(Host.RunUntil(() => empty.LevelNum == 4, 3.1f));
	}

	[Fact]
	public void BurstCountClearsWhenIdleAHitGivesAShotBackAndHelpCallsShareOneCooldown()
	{
		CGameMain gm = Stage.Level(1, true, "StartPt");
		Stage.Run(1f);
		gm.PlayerAp = 3;
		// A short burst then 1.5 s idle resets the burst count, so the longer hold fires all
		// three.
		Hold("BtnFire", 0.1f);
		Stage.Run(1.5f);
		Hold("BtnFire", 0.5f);
		Assert.Equal(3, Shots(0).Length);

		Stage.Run(1.5f);
		gm.PlayerAp = 1;
		GameObject wall = new GameObject("Wall") { tag = "EnemyTag" };
		wall.AddComponent<BoxCollider2D>();
		wall.transform.position = Player().transform.position + new Vector3(0, 1.5f, 0);
		int blasts = Stage.All("Untagged", "Expoled(Clone)").Length;
		// With AP 1 the hold gives two blasts on the wall in 1.1 s.
		Hold("BtnFire", 1.1f);
		Assert.Equal(blasts + 2, Stage.All("Untagged", "Expoled(Clone)").Length);

		// Right after a friend call the air strike is refused (still 8); 1.05 s later it goes.
		EasyButton.Tap("BtnFriendHelp");
		EasyButton.Tap("BtnAirHelp");
		Assert.Equal(new[] { 11, 8 }, new[] { gm.FriendNum, gm.AirBoomNum });
		Stage.Run(1.05f);
		EasyButton.Tap("BtnAirHelp");
		Assert.Equal(7, gm.AirBoomNum);
	}

	[Fact]
	public void SolidShellsHurtSmallShellsKillOutrightAndOverlappingShieldsHoldTillTheLastEnds()
	{
		CGameMain gm = Stage.Level(1, true, "StartPt");
		gm.HpLife = 3;
		Stage.Run(1f);
		// A solid shell costs a hit point, 3 to 2, not a life.
		Shoot("EnemyBulletTag", false);
		Stage.Run(0.5f);
		Assert.Equal(2, gm.HpLife);

		CPlayerLife life = Player().GetComponent<CPlayerLife>();
		life.SetShield(2.7f);
		Stage.Run(1f);
		life.SetShield(2.7f);
		Stage.Run(3f);
		// The first ESBulletTag shell, 4 s after the first shield, is survived; the next, a second
		// later, kills outright and spends a life, 9 to 8, though 2 hit points remained.
		Shoot("ESBulletTag");
		Stage.Run(0.5f);
		Assert.True(life);
		Stage.Run(0.5f);
		Shoot("ESBulletTag");
		Stage.Run(0.5f);
		Assert.False(life);
		Assert.Equal(8, gm.PlayerNum);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void OptionFlagsSetTheRespawnStatsAndSwapTheEnemyTypesThatAppear()
	{
		UnityEngine.Random.seed = 36;
		CGameMain gm = Stage.Level(36, true, "StartPt");
		// Options 0–3 off set the respawn stats; 8 and 11 off change the kinds level 36 draws,
		// seed 36 fixing them.
		for (int i = 0; i < 4; i++) gm.Option[i] = 0;
		gm.Option[8] = 0; gm.Option[11] = 0;
		Stage.Run(1f);
		Shoot();
		Stage.Run(0.5f);
		Assert.Equal(new[] { 2f, 1.2f, 1f, 1.2f }, new[] { gm.PlayerAp, gm.MoveSpeed, gm.HpLife, gm.ShootDist });
		Assert.Equal(new[] { 1, 1, 1, 1 }, new[] { Stage.Hud(10), Stage.Hud(11), Stage.Hud(12), Stage.Hud(13) });

		Stage.Run(30f);
		Assert.True(gm.CurrentNum >= 9);
		// After 30 s at least nine tanks are out, none of kinds 5, 11, 12, 13, 15, 17 or 18, and
		// some of 4, 9 or 16.
		foreach (int id in new[] { 5, 11, 12, 13, 15, 17, 18 }) Assert.Equal(0, gm.faceLevId[id]);
		Assert.True(gm.faceLevId[4] + gm.faceLevId[9] + gm.faceLevId[16] > 0);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void HudDigitsDropTheHundredsIgnoreNegativesAndBarsStopAtTheirLastImage()
	{
		CGameMain gm = Stage.Level(1, true, "StartPt");
		Stage.Run(0.1f);
		// Two digits only: 123 shows 23, -1 keeps the last value, and bar 12 given 9 stops at 4.
		gm.SetGuiText(8, 123);
		Assert.Equal(23, Stage.Hud(8));
		gm.SetGuiText(8, -1);
		Assert.Equal(23, Stage.Hud(8));
		gm.SetProgessText(12, 9);
		Assert.Equal(4, Stage.Hud(12));
	}
}
