/*
 * Each test builds a bare level with Stage.Level(1, false) and adds only the pieces it checks: a
 * base, enemy prefabs registered with their shells, turrets, bricks, crates or pickups. Shells go
 * out through Stage.Fire, mostly with no speed on a target's own position so they meet it where it
 * stands. Time moves with Stage.Run or Host.RunUntil with an upper bound. Checks read CGameMain's
 * counters and score, child counts, clones found by name, and private fields through Stage.Get and
 * Stage.Set. Tests that seed Random do so after Stage.Level, and all of them end by requiring
 * Host.Errors to be empty.
 */
using UnityEngine;
using Xunit;

// Level mode's world: the base, enemy tanks, towers and bosses, bricks, crates,
// pickups and hazards, driven through physics contacts, Linecasts and time.
public class LevelWorldTests
{
	/// <summary>The level world seeded, with the player's tank at (x, y) and the player's shell prefab "Bullet".</summary>
	static CGameMain World(int seed, float x, float y, out GameObject player, out Rigidbody2D shot)
	{
		CGameMain gm = Stage.Level(1, false);
		// Seeded after the level is built, so the seed governs the rolls from here on.
		Random.seed = seed;
		player = Stage.Target(x, y);
		shot = Stage.Shell("Bullet", "PlayerBulletTag", typeof(CPlayerBullet));
		return gm;
	}

	[Fact]
	public void EnemyShellsCrackThenDestroyTheBaseAndTheGameOverBannerEndsTheLevel()
	{
		CGameMain gm = Stage.Level(1, false);
		// Its CLevelControl's mState is read at the end of this test.
		Stage.LevelControl();
		CPlayerHome home = Stage.Home(0, -4);
		Rigidbody2D shell = Stage.Shell("EnemyBullet", "EnemyBulletTag", typeof(CEnemyBullet));
		// Shells from (0, -2) falling at 4 a second reach the base at y -4 within 0.6 s; each of
		// the first two adds one crack child beside the base's own child and one explosion.
		for (int i = 1; i <= 2; i++)
		{
			Stage.Fire(shell, 0, -2, 0, -4);
			Stage.Run(0.6f);
			Assert.Equal(i, home.transform.childCount - 1);
			Assert.Equal(i, Stage.All("Fx", "EnemyBulletEx0(Clone)").Length);
		}
		Assert.True(home.renderer.enabled);
		Assert.False(gm.Isover);
		// The third hit hides the base, stops its animator and ends the game.
		Stage.Fire(shell, 0, -2, 0, -4);
		Stage.Run(0.6f);
		Assert.False(home.renderer.enabled);
		Assert.Equal(0f, home.GetComponent<Animator>().speed);
		Assert.True(gm.Isover);
		Transform banner = GameObject.Find("GameOvertxt(Clone)").transform;
		// 1.2 s on, the banner rests at y 0.5 and mState is 4; the results scene loads within 3.2
		// s more.
		Stage.Run(1.2f);
		Assert.Equal(0.5f, banner.position.y);
		Assert.Equal(4, Stage.Get(GameObject.Find("LevelControl").GetComponent<CLevelControl>(), "mState"));
		Assert.True(Host.RunUntil(() => Application.loadedLevelName == "OverScene", 3.2f));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void EnemiesEnterSpotThePlayerFireAndPlayerShellsKillThemForScoreAndCount()
	{
		CGameMain gm = World(13, 0, -2, out GameObject player, out Rigidbody2D shot);
		Transform item = Stage.Fx("Item")[0];
		// Ground tanks are registered with their shell prefab and the Item prefab they may drop;
		// the plane gets no drop.
		Stage.Enemy("Tank0", typeof(CTank0), Stage.Shell("EnemyBullet", "EnemyBulletTag", typeof(CEnemyBullet)), item);
		GameObject t5 = Stage.Enemy("Tank5", typeof(CTank1), Stage.Shell("EnemyBullet1", "EnemyBulletTag", typeof(CEnemyBullet1)), item);
		// Tank5 needs a body child with Animator and SpriteRenderer and a tower child with a
		// SpriteRenderer; Tank12 needs a Bhit child.
		Host.Child(t5.transform, "Tank5").AddComponent<Animator>().gameObject.AddComponent<SpriteRenderer>();
		Host.Child(t5.transform, "tower").AddComponent<SpriteRenderer>();
		Stage.Enemy("Tank6", typeof(CTank2), Stage.Shell("EnemyBullet2", "EnemyBulletTag", typeof(CEnemyBullet2)), item);
		Host.Child(Stage.Enemy("Tank12", typeof(CTank3), null, item).transform, "Bhit");
		Stage.Enemy("Tank17", typeof(CEnemyPlane), Stage.Shell("EnemyBulletP", "EnemyBulletTag", typeof(CEnemyBullet)));
		Stage.Enemy("Tank15", typeof(CTank0), Stage.Shell("EnemyBullet3", "EnemyBulletTag", typeof(CEnemyBullet3)), item);
		// fired[k] names the clone that proves kind ids[k] fired: an explosion under Fx for most,
		// the shell itself under EnemyBulletTag for Tank6, and nothing for the rammer, checked
		// through m_nodeId instead.
		string[] fired = { "EnemyBulletEx0(Clone)", "EnemyBullet1Ex0(Clone)", "EnemyBullet2(Clone)", "", "EnemyBulletPEx0(Clone)", "EnemyBullet3Ex3(Clone)" };
		int[] ids = { 0, 5, 6, 12, 17, 15 };
		for (int k = 0; k < ids.Length; k++)
		{
			// Each tank is spawned alone; Stage.Spawn's second argument is the kind later recorded
			// in enemyId.
			GameObject tank = Stage.Spawn("Tank" + ids[k], ids[k], 0, -5.5f, 0);
			if (k == 3) // the rammer stops on sight, aims 1.5 s, then dashes at the player
				Assert.True(Host.RunUntil(() => (int)Stage.Get(tank.GetComponent<CTank3>(), "m_nodeId") == 5, 3f));
			else
				Assert.True(Host.RunUntil(() => Stage.All(k == 2 ? "EnemyBulletTag" : "Fx", fired[k]).Length > 0, 3f), fired[k]);
			// Tank0 has stopped by the time its shot has burst.
			if (k == 0) Assert.Equal(Vector2.zero, tank.rigidbody2D.velocity);
			Assert.Equal(1, gm.CurrentNum);
			// Two still shells on the tank, 0.1 s apart, kill every kind: the alive count drops to
			// 0, the body is gone 2 s later, and score rises 100 per kill, 600 after the sixth.
			for (int h = 0; h < 2; h++)
			{
				Stage.Fire(shot, tank.transform.position.x, tank.transform.position.y, 0, 0);
				Stage.Run(0.1f);
			}
			Assert.Equal(0, gm.CurrentNum);
			Stage.Run(2f);
			Assert.False(tank);
			Assert.Equal(1, gm.enemyId[ids[k]]);
			Assert.Equal(100 * (k + 1), gm.Scroe);
		}
		// Seed 13 fixes how many of the six kills drop an item; between one and five do.
		Assert.InRange(Stage.All("Fx", "Item0(Clone)").Length, 1, 5);
		// A mine placed on the player bursts into all four MineEx parts within 0.1 s and is gone.
		GameObject mine = Stage.Box(Stage.Obj("Mine", true, typeof(CEnemyMine)), 0.5f, true);
		Stage.Set(mine.GetComponent<CEnemyMine>(), "Expoled", Stage.Fx("MineEx", 4), "m_audio", new AudioClip());
		Object.Instantiate(mine, player.transform.position, Quaternion.identity);
		Stage.Run(0.1f);
		for (int i = 0; i < 4; i++) Assert.Single(Stage.All("Fx", "MineEx" + i + "(Clone)"));
		Assert.Null(GameObject.Find("Mine(Clone)"));
		// Two bricks stacked at (5, 2) and a burst shell set off on them give one set of four
		// parts, not two.
		for (int i = 0; i < 2; i++) Stage.Tagged(Stage.Box(new GameObject("Wall" + i), 0.5f, false), "BrickTag").transform.position = new Vector3(5, 2, 0);
		Stage.Fire(Stage.Shell("Burst", "EnemyBulletTag", typeof(CEnemyBullet3)), 5, 2, 0, 0);
		Stage.Run(0.1f);
		for (int i = 0; i < 4; i++) Assert.Single(Stage.All("Fx", "BurstEx" + i + "(Clone)")); // one burst, though it met two walls at once
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void TowersAndBossesAimFireTakeHitsAndDieWithTheirRewards()
	{
		CGameMain gm = World(14, 4, -1, out GameObject player, out Rigidbody2D shot);
		// Stage.Turret takes prefab, type, parent, x, y, life, score and shell prefab; the player
		// sits at (4, -1).
		GameObject tower = Stage.Turret("Tower", typeof(CEnemyTower), null, -4, 0, 3, 300, Stage.Shell("TShell", "EnemyBulletTag", typeof(CEnemyBullet)));
		GameObject shut = Stage.Turret("Tower1", typeof(CEnemyTower1), null, 4, 2, 3, 400, Stage.Shell("T1Shell", "EnemyBulletTag", typeof(CEnemyBullet1)));
		Host.Child(shut.transform, "EnShield").AddComponent<Animator>();
		Transform gun = Host.Child(shut.transform, "dirobj").transform;
		GameObject boss0 = Stage.Turret("Boss0", typeof(CBoss0), null, -1, -4.3f, 3, 1000, Stage.Shell("B0Shell", "EnemyBulletTag", typeof(CEnemyBullet)));
		boss0.AddComponent<Rigidbody2D>(); boss0.AddComponent<Animator>();
		Stage.Set(boss0.GetComponent<CBoss0>(), "RayRole", new[] { Host.Child(boss0.transform, "R0", 0, 0.5f).transform, Host.Child(boss0.transform, "R1", 0, 0.9f).transform });
		GameObject boss1 = Stage.Turret("Boss1", typeof(CBoss1), null, 0, 3, 1, 0, null);
		boss1.AddComponent<Animator>();
		CDrowPath path = new GameObject("Path").AddComponent<CDrowPath>();
		path.m_Pathpt = new[] { Host.Child(path.transform, "P0", -1, 3).transform, Host.Child(path.transform, "P1", 1, 3).transform };
		boss1.GetComponent<CBoss1>().targetPath = path;
		Rigidbody2D btShell = Stage.Shell("BTShell", "EnemyBulletTag", typeof(CEnemyBullet));
		GameObject[] parts = { Stage.Turret("BTower0", typeof(CBossTower), boss1.transform, -0.6f, 0, 1, 200, btShell), Stage.Turret("BTower1", typeof(CBossTower), boss1.transform, 0.6f, 0, 1, 200, btShell) };
		// Fires n still player shells on the target, 0.1 s apart.
		System.Action<GameObject, int> hit = (t, n) => { for (int i = 0; i < n; i++) { Stage.Fire(shot, t.transform.position.x, t.transform.position.y, 0, 0); Stage.Run(0.1f); } };

		// The shut tower ignores this hit; it then fires T1Shell with its gun within about 2.6° of
		// the player's direction (dot above 0.999), and the burst lands within 0.6 of the player.
		hit(shut, 1); // shut: the shell glances off
		Assert.Equal(3, shut.GetComponent<CEnemyLife>().Life);
		Assert.True(Host.RunUntil(() => GameObject.Find("T1Shell(Clone)") != null, 2f));
		Vector3 aim = (player.transform.position - shut.transform.position).normalized;
		Assert.True(gun.up.x * aim.x + gun.up.y * aim.y > 0.999f);
		Assert.True(Host.RunUntil(() => GameObject.Find("T1ShellEx0(Clone)") && Vector3.Distance(GameObject.Find("T1ShellEx0(Clone)").transform.position, player.transform.position) < 0.6f, 3f));
		// Once iStat reaches 3, three hits kill it.
		Assert.True(Host.RunUntil(() => (int)Stage.Get(shut.GetComponent<CEnemyTower1>(), "iStat") >= 3, 2f));
		hit(shut, 3);
		Assert.True(Host.RunUntil(() => GameObject.Find("TShell(Clone)") != null, 10f));
		// The plain tower shoots along its own up at speed 3.
		Assert.Equal((Vector2)tower.transform.up * 3, GameObject.Find("TShell(Clone)").rigidbody2D.velocity);
		hit(tower, 3);
		Assert.True(Host.RunUntil(() => GameObject.Find("B0Shell(Clone)") != null, 5f));
		hit(boss0, 3);
		// Boss1's towers shoot straight down at 3, and boss1 has left (0, 3) along its path.
		Assert.True(Host.RunUntil(() => GameObject.Find("BTShell(Clone)") != null, 10f));
		Assert.Equal(new Vector2(0, -3), GameObject.Find("BTShell(Clone)").rigidbody2D.velocity);
		Assert.NotEqual(new Vector3(0, 3, 0), boss1.transform.position);
		// One hit per tower; boss1 itself is never hit yet is gone after 7 s.
		hit(parts[0], 1); hit(parts[1], 1);
		Stage.Run(7f);
		Assert.False(shut || tower || boss0 || boss1);
		// 400 + 300 + 1000 + 2 × 200 = 2100: each of boss1's towers gives 200 and boss1, with
		// score 0, nothing.
		Assert.Equal(400 + 300 + 1000 + 2 * 200, gm.Scroe);
		// Kinds 24 and 25 are recorded as killed; 24 is also marked shown and 25 faced.
		Assert.Equal(new[] { 1, 1 }, new[] { gm.enemyId[24], gm.enemyId[25] });
		Assert.Equal(new[] { 1, 1 }, new[] { gm.showId[24], gm.faceLevId[25] });
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void BossesTurnEveryWayAndPastATowersWreckAndOption10TakesTheTowersAway()
	{
		CGameMain gm = World(3, 4, -1, out GameObject player, out Rigidbody2D shot);
		GameObject boss1 = Stage.Turret("Boss1", typeof(CBoss1), null, 0, 3, 1, 0, null);
		boss1.AddComponent<Animator>();
		CDrowPath path = new GameObject("Path").AddComponent<CDrowPath>();
		path.m_Pathpt = new[] { Host.Child(path.transform, "P0", -1, 3).transform, Host.Child(path.transform, "P1", 1, 3).transform };
		Stage.Set(boss1.GetComponent<CBoss1>(), "targetPath", path, "ShowId", 26); // turns its towers at each point
		Rigidbody2D btShell = Stage.Shell("BTShell", "Untagged", typeof(CEnemyBullet));
		GameObject[] parts = { Stage.Turret("BTower0", typeof(CBossTower), boss1.transform, -0.6f, 0, 1, 200, btShell), Stage.Turret("BTower1", typeof(CBossTower), boss1.transform, 0.6f, 0, 1, 200, btShell) };
		Stage.Run(0.1f);
		// Destroys one of boss1's two towers at the start.
		Stage.Fire(shot, parts[0].transform.position.x, parts[0].transform.position.y, 0, 0);
		Assert.True(Host.RunUntil(() => (int)Stage.Get(boss1.GetComponent<CBoss1>(), "path") == 1, 3f)); // at P0, the wreck's blast among its children
		// The surviving tower fires at 270 once boss1 is at P0.
		Assert.Equal(270, parts[1].GetComponent<CBossTower>().fireAngle);

		// Boss0 with 30 life is never hit here and roams on its own for up to 90 s.
		GameObject boss0 = Stage.Turret("Boss0", typeof(CBoss0), null, -1, -4.3f, 30, 1000, Stage.Shell("B0Shell", "Untagged", typeof(CEnemyBullet)));
		boss0.AddComponent<Rigidbody2D>(); boss0.AddComponent<Animator>();
		Stage.Set(boss0.GetComponent<CBoss0>(), "RayRole", new[] { Host.Child(boss0.transform, "R0", 0, 0.5f).transform, Host.Child(boss0.transform, "R1", 0, 0.9f).transform });
		Assert.True(Host.RunUntil(() => (int)Stage.Get(boss0.GetComponent<CBoss0>(), "dir") == 3, 90f)); // right, too

		// With option 10 off, towers of both kinds are gone within 0.1 s of being made.
		gm.Option[10] = 0;
		GameObject tower = Stage.Turret("Tower", typeof(CEnemyTower), null, -4, 0, 3, 300, null), shut = Stage.Turret("Tower1", typeof(CEnemyTower1), null, 4, 2, 3, 400, null);
		Stage.Run(0.1f);
		Assert.False(tower || shut);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ASecondBaseShieldWithinElevenSecondsHoldsTill27AndAHalfWithOneCrackAtTheEnd()
	{
		Stage.Level(1, false);
		CPlayerHome home = Stage.Home(0, -4);
		Stage.Set(home, "Objshield", Stage.Fx("HomeShield"));
		// Shields at 0 s and 5 s: at 25 s it still holds with no crack; by 28 s it has dropped and
		// one crack child has appeared.
		home.SetShield();
		Stage.Run(5f);
		home.SetShield();
		Stage.Run(20f);
		Assert.True((bool)Stage.Get(home, "m_shield"));
		Assert.Equal(1, home.transform.childCount); // the home brick alone
		Stage.Run(3f);
		Assert.False((bool)Stage.Get(home, "m_shield"));
		Assert.Equal(2, home.transform.childCount);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void BricksAndCratesBreakTheCrateDropsAPickupAndHazardsRunTheirCourse()
	{
		CGameMain gm = Stage.Level(1, false);
		gm.Option[9] = 1;
		Random.seed = 15;
		GameObject door = Stage.Obj("Door", false, typeof(CDoor));
		// A raised door climbs to about y 4 in half a second and, like the shrinking, fading mine
		// flash, is gone later.
		door.GetComponent<CDoor>().isup = true;
		GameObject flash = Stage.Obj("MineFlash", false, typeof(SpriteRenderer), typeof(CEnMineExpoled));
		GameObject fade = Stage.Obj("Shield", false, typeof(SpriteRenderer), typeof(CColorAlphaCtrl));
		// A 0.5 s fade removes its object within 2 s more.
		fade.GetComponent<CColorAlphaCtrl>().Alphatime = 0.5f;
		GameObject spike = Stage.Box(Stage.Obj("Spine", false, typeof(Animator), typeof(CSpineEvt)), 0.5f, true);
		// The spike trap starts with its collider off; it comes on within 8.5 s with animstate 1
		// and goes off within 1.2 s with animstate 2.
		spike.collider2D.enabled = false;
		CDrowPath path = new GameObject("Path").AddComponent<CDrowPath>();
		path.m_Pathpt = new[] { Host.Child(path.transform, "P0", -3, 2).transform, Host.Child(path.transform, "P1", -1, 2).transform };
		CSnareObjEvt snare = Stage.Obj("Snare", false).AddComponent<CSnareObjEvt>();
		snare.transform.position = new Vector3(-3, 2.5f, 0);
		// The snare runs its two-point path to the second point within a second and back within
		// 3.5 s, leaving more than four trail clones.
		Stage.Set(snare, "MoveRun", true, "targetPath", path, "eff", Stage.Fx("Trail")[0]);

		Stage.Run(0.5f);
		Assert.InRange(door.transform.position.y, 3.5f, 4.5f);
		Assert.True(flash.transform.localScale.x < 1 && flash.renderer.material.color.a < 1);
		Assert.True(Host.RunUntil(() => (int)Stage.Get(snare, "pathIndex") == 1, 1f));
		Assert.True(Host.RunUntil(() => (int)Stage.Get(snare, "pathIndex") == 0, 3.5f));
		Assert.True(Stage.All("Fx", "Trail0(Clone)").Length > 4);
		Assert.False(door || flash);
		Assert.True(Host.RunUntil(() => !fade, 2f));
		Animator spikes = spike.GetComponent<Animator>();
		Assert.True(Host.RunUntil(() => spike.collider2D.enabled, 8.5f));
		Assert.Equal(1, spikes.GetInteger("animstate"));
		Assert.True(Host.RunUntil(() => !spike.collider2D.enabled, 1.2f));
		Assert.Equal(2, spikes.GetInteger("animstate"));

		Rigidbody2D shot = Stage.Shell("Bullet", "PlayerBulletTag", typeof(CPlayerBullet));
		GameObject item = Stage.Pickup();
		Sprite[] icons = item.GetComponent<CRndItem>().RndEff.GetComponent<CPlayerTowerCtrl>().sprites;
		GameObject brick = Stage.Box(new GameObject("Brick"), 0.5f, false);
		brick.transform.position = new Vector3(2, 0, 0);
		Stage.Set(brick.AddComponent<CBrickCtrl>(), "Expoled", Stage.Fx("BrickEx", 6));
		GameObject crate = Stage.Box(Stage.Obj("Crate", false, typeof(SpriteRenderer)), 0.5f, false);
		Sprite cracked = new Sprite();
		Stage.Set(crate.AddComponent<CItemBox>(), "image", cracked, "Expoled", Stage.Fx("CrateEx", 2), "things", new[] { item.transform });
		Stage.Run(0.1f);
		for (int i = 1; i <= 3; i++)
		{
			// Shells from (2, -1) rising at 5 a second hit the brick at (2, 0): the first two add
			// a crack child each, the third destroys it, and BrickEx4 appears once.
			Stage.Fire(shot, 2, -1, 0, 5);
			Stage.Run(0.4f);
			Assert.Equal(i < 3 ? i : 0, brick ? brick.transform.childCount : 0);
		}
		Assert.Single(Stage.All("Fx", "BrickEx4(Clone)"));
		// The first hit swaps in the cracked sprite; the second destroys the crate and drops the
		// pickup.
		Stage.Fire(shot, 0, -1, 0, 5);
		Stage.Run(0.4f);
		Assert.Same(cracked, crate.GetComponent<SpriteRenderer>().sprite);
		Stage.Fire(shot, 0, -1, 0, 5);
		Stage.Run(0.4f);
		Assert.False(crate);
		CRndItem pickup = GameObject.Find("RndItem(Clone)").GetComponent<CRndItem>();
		Stage.Set(pickup, "rnd", 7); // the roll that gives six mines
		// The player at (0, -3) drives up into the pickup at 5 a second; six more mines make 14,
		// and the icon shown is sprite 8 of the effect's list.
		GameObject player = Stage.Target(0, -3);
		player.rigidbody2D.velocity = new Vector2(0, 5);
		Stage.Run(0.6f);
		Assert.False(pickup);
		Assert.Equal(14, gm.MineNum);
		Assert.Equal(14, Stage.Hud(3));
		Assert.Same(icons[8], GameObject.Find("Icon(Clone)").GetComponent<SpriteRenderer>().sprite);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void PickupRewardsStopAt99ShowOnTheHudAndCoinsTurnToPointsInEndlessMode()
	{
		CGameMain gm = Stage.Level(1, false);
		GameObject player = Stage.Target(0, 0), item = Stage.Pickup();
		Stage.Resource("PlusScore");
		// Clones the pickup away from the player, lets it run one step, then forces its roll and
		// moves it onto the player, so the forced roll is the one applied.
		System.Action<int> take = roll =>
		{
			GameObject it = (GameObject)Object.Instantiate(item, new Vector3(3, 3, 0), Quaternion.identity);
			Stage.Run(0.02f);
			Stage.Set(it.GetComponent<CRndItem>(), "rnd", roll);
			it.transform.position = player.transform.position;
			Stage.Run(0.02f);
		};
		gm.MineNum = 95; gm.SplashNum = 92; gm.FlyNum = 90; gm.TurnNum = 95; gm.LaseNum = 93; gm.FriendNum = 98;
		// The six rolls raise counts starting between 90 and 98; every one ends at 99, none past
		// it.
		foreach (int roll in new[] { 7, 50, 67, 9, 58, 12 }) take(roll);
		Assert.Equal(new[] { 99, 99, 99, 99, 99, 99 }, new[] { gm.MineNum, gm.SplashNum, gm.FlyNum, gm.TurnNum, gm.LaseNum, gm.FriendNum });
		for (int p = 3; p <= 8; p++) Assert.Equal(99, Stage.Hud(p));
		// Roll 0 gives a life: lives read 12 on the model and in slot 0.
		take(0);
		Assert.Equal(12, gm.PlayerNum);
		Assert.Equal(12, Stage.Hud(0));
		// Rolls 2, 75 and 80 give 6, 20 and 10 coins, 36 in all, and no life.
		foreach (int roll in new[] { 2, 75, 80 }) take(roll);
		Assert.Equal(6 + 20 + 10, gm.Icons);
		Assert.Equal(12, gm.PlayerNum);
		// With modevelu 2 the same 20-coin roll gives 200 points and a PlusScore popup instead;
		// Icons stay 36.
		gm.modevelu = 2;
		take(75);
		Assert.Equal(36, gm.Icons);
		Assert.Equal(200, gm.Scroe);
		Assert.NotNull(GameObject.Find("PlusScore(Clone)"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void BaseOptionsSetItsLifeAndWhetherOwnShellsHurtItAndItsBrick()
	{
		CGameMain gm = Stage.Level(1, false);
		gm.Option[7] = 0; // five shells to break the base, and its brick holds five
		CPlayerHome home = Stage.Home(0, -4);
		Rigidbody2D shell = Stage.Shell("EnemyBullet", "EnemyBulletTag", typeof(CEnemyBullet));
		// Four hits leave the base standing and its brick untouched at 5; the fifth ends the game.
		for (int i = 0; i < 4; i++) { Stage.Fire(shell, 0, -2, 0, -4); Stage.Run(0.6f); }
		Assert.False(gm.Isover);
		Assert.Equal(5, home.GetComponentInChildren<CBrickCtrl>().Hp);
		Stage.Fire(shell, 0, -2, 0, -4);
		Stage.Run(0.6f);
		Assert.True(gm.Isover);

		gm = Stage.Level(1, false);
		gm.Option[6] = 0; // own shells leave the base and its brick alone
		home = Stage.Home(0, -4);
		CBrickCtrl brick = home.transform.FindChild("Brick_22").GetComponent<CBrickCtrl>();
		Rigidbody2D own = Stage.Shell("Bullet", "PlayerBulletTag", typeof(CPlayerBullet)), own000 = Stage.Shell("Bullet000", "PlayerBulletTag", typeof(CPlayerBullet));
		// Two own shells per volley, at x 0 and x 1.5, both falling onto the base.
		System.Action<Rigidbody2D> volley = s => { Stage.Fire(s, 0, -2, 0, -4); Stage.Fire(s, 1.5f, -2, 0, -4); Stage.Run(0.6f); };
		volley(own);
		// With option 6 off there is no crack (one child) and the brick keeps 3.
		Assert.Equal(new[] { 1, 3 }, new[] { home.transform.childCount, brick.Hp });
		gm.Option[6] = 1; // they crack both, but a Bullet000 shell never hurts them
		volley(own);
		Assert.Equal(new[] { 2, 2 }, new[] { home.transform.childCount, brick.Hp });
		volley(own000);
		Assert.Equal(new[] { 2, 2 }, new[] { home.transform.childCount, brick.Hp });

		gm = Stage.Level(1, false);
		gm.Option[5] = 0; // no base: it goes, its brick stays
		home = Stage.Home(0, -4);
		// Within 0.1 s the base is gone while Brick_22 is still found.
		Stage.Run(0.1f);
		Assert.False(home);
		Assert.True(GameObject.Find("Brick_22"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void AKillCountsOnceAndFriendBombKillsGiveNoScoreCountOrDrop()
	{
		CGameMain gm = Stage.Level(1, false);
		Random.seed = 5;
		Rigidbody2D shot = Stage.Shell("Bullet", "PlayerBulletTag", typeof(CPlayerBullet)), mine = Stage.Shell("LandMine", "PlayerBulletTag", typeof(CPlayerBullet));
		Rigidbody2D bomb = Stage.Shell("FriendBomb", "HelpBTag", typeof(CDeleteObj)), shell = Stage.Shell("EnemyBullet", "EnemyBulletTag", typeof(CEnemyBullet));
		Stage.Enemy("Tank0", typeof(CTank0), shell, Stage.Fx("Item")[0]);
		Stage.Enemy("Tank17", typeof(CEnemyPlane), shell);
		// The kinds recorded are 3 for a, 4 for b and 17 for the plane.
		GameObject a = Stage.Spawn("Tank0", 3, -4, 0, 0), b = Stage.Spawn("Tank0", 4, 4, 0, 0), plane = Stage.Spawn("Tank17", 17, 0, 3, 0);
		System.Action<Rigidbody2D, GameObject> hit = (s, t) => { Stage.Fire(s, t.transform.position.x, t.transform.position.y, 0, 0); Stage.Run(0.02f); };
		Stage.Run(0.1f);
		hit(shot, a);
		Assert.Equal(new Color(1, 0, 0, 0.5f), a.renderer.material.color); // the hit flash
		Stage.Run(0.12f);
		Assert.Equal(Color.white, a.renderer.material.color);
		hit(shot, a); hit(shot, a); // the kill, then a hit while it burns
		hit(bomb, b); hit(bomb, b);
		hit(mine, plane); // planes let land mines pass
		// Three were out; a's kill and b's bomb kill each lower the count to leave the plane,
		// whose 2 life the mine did not touch.
		Assert.Equal(new[] { 1, 2 }, new[] { gm.CurrentNum, plane.GetComponent<CEnemyLife>().Life });
		Stage.Run(2f);
		Assert.False(a || b);
		// Only a's kill is recorded and scored, 100; the bomb kill adds nothing to enemyId[4] or
		// score.
		Assert.Equal(new[] { 1, 0, 100 }, new[] { gm.enemyId[3], gm.enemyId[4], gm.Scroe });
		Assert.Single(Stage.All("Fx", "Item0(Clone)")); // from a alone
		Assert.Empty(Host.Errors);
	}
}
