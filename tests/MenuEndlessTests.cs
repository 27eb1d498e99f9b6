/*
 * Drives the mode menu, loading screens, pause menu, encyclopedia and endless play through a
 * simulated host, then checks scene names, time scale, music state and CGameMain counters. Each
 * test begins with Stage.Reset. Host.Scene registers a builder that runs when the named level
 * loads, so it is registered before the click or LoadLevel that reaches that level. Input arrives
 * as OnMouseDown messages, GUI.Click at screen coordinates followed by Host.Step, and EasyButton
 * or EasyJoystick calls. Game time only advances through Host.Step, Stage.Run and Host.RunUntil.
 * ToEndless, Tank and HitTank hold the setup shared by the endless-play tests.
 */
using UnityEngine;
using Xunit;

public class MenuEndlessTests
{
	/// <summary>
	/// Sends OnMouseDown straight to the object found by name, with no raycast, so the object must
	/// exist and be active at the moment of the call.
	/// </summary>
	static void Click(string name) { Host.Send(GameObject.Find(name), "OnMouseDown"); }
	/// <summary>
	/// Polls the loaded level name until it matches or the time runs out, and returns whether it
	/// matched; this bounds when a scene switch may happen.
	/// </summary>
	static bool Reaches(string level, float seconds) { return Host.RunUntil(() => Application.loadedLevelName == level, seconds); }

	[Fact]
	public void ExitButtonPausesThenResumesOrClosesTheAdsAndQuits()
	{
		Stage.Reset();
		CGameMain gm = Stage.ToModeScene();
		Assert.True(gm.audio.isPlaying);
		Click("Exit");
		// Clicking Exit pauses the game: time scale drops to 0 and the mode music stops.
		Assert.Equal(0f, Time.timeScale);
		Assert.False(gm.audio.isPlaying);
		GUI.Click(442, 242); Host.Step();	// right button of the 384×256 window centred on 800×480
		Assert.Equal(1f, Time.timeScale);
		Assert.True(gm.audio.isPlaying);
		Assert.False(Host.QuitAsked);

		// The platform is switched before CMads.init, so the left button's quit path records the
		// banner and interstitial close calls checked below.
		Application.platform = RuntimePlatform.Android;
		CMads.init();
		Host.QuitAsked = false;	// the package check quits: no name answers it
		Click("Exit");
		GUI.Click(250, 242); Host.Step();	// left button
		Assert.True(Host.QuitAsked);
		Assert.Contains("closeBanner", AndroidJavaObject.Calls);
		Assert.Contains("destroyInster", AndroidJavaObject.Calls);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void LevelModeResetsTheRunAndTheLoadingBarSwitchesInTheLevelWhenFull()
	{
		Stage.Reset();
		CGameMain gm = Stage.ToModeScene();
		// Non-default values let the check below prove that the level-mode start overwrote every
		// one of them.
		gm.modevelu = 2; gm.LevelNum = 12; gm.Scroe = 900; gm.PlayerNum = 2;
		Host.Scene("LoadingScene", () => Stage.Obj("Bar", false, typeof(CLoadingScene)));
		Click("StartMode");
		Click("StartMode");
		Assert.Equal(0, gm.modevelu);
		// Expected order is level 1, score 0, 9 lives, 8 mines, 8 lasers, 12 friends and 8 air
		// strikes.
		Assert.Equal(new[] { 1, 0, 9, 8, 8, 12, 8 }, new[] { gm.LevelNum, gm.Scroe, gm.PlayerNum, gm.MineNum, gm.LaseNum, gm.FriendNum, gm.AirBoomNum });
		// The switch to LoadingScene is delayed: the mode scene is still loaded after 0.68 s, but
		// LoadingScene must arrive within the next 0.1 s.
		Stage.Run(0.68f);
		Assert.Equal("SceneGameMode", Application.loadedLevelName);
		Assert.True(Reaches("LoadingScene", 0.1f));
		Host.Step();
		Assert.False(gm.audio.isPlaying);
		Transform bar = GameObject.Find("Bar").transform;
		float shown = 0;
		// The bar's x scale is sampled on every poll while the bar exists, because the bar goes
		// away with LoadingScene; polling stops once any other level is loaded.
		Assert.True(Host.RunUntil(() => { if (bar) shown = bar.localScale.x; return Application.loadedLevelName != "LoadingScene"; }, 12f));
		Assert.Equal("Level_1", Application.loadedLevelName);
		// The level may only load once the bar is above 0.9 and more than 3.5 s of game time have
		// passed.
		Assert.True(shown > 0.9f && Time.time > 3.5f, "switched at bar " + shown + ", " + Time.time + " s");
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void EndlessModeStartsWithThirtyOfEachAmmoAndLoadsEndlessScene()
	{
		Stage.Reset();
		CGameMain gm = Stage.ToModeScene();
		Host.Scene("EndLoadingScene", () => Stage.Obj("Bar", false, typeof(CEndLoadingScene)));
		Click("EndlessStart");
		Assert.Equal(2, gm.modevelu);
		// Endless start sets each of the five ammo counts to 30 and sets Option entries 5, 9 and
		// 12 to 0, 1 and 0.
		Assert.Equal(new[] { 30, 30, 30, 30, 30 }, new[] { gm.MineNum, gm.SplashNum, gm.FlyNum, gm.TurnNum, gm.LaseNum });
		Assert.Equal(new[] { 0, 1, 0 }, new[] { gm.Option[5], gm.Option[9], gm.Option[12] });
		Assert.True(Reaches("EndLoadingScene", 0.8f));
		Host.Step();
		Assert.False(gm.audio.isPlaying);
		// EndLoadingScene holds for at least 3.4 s before it moves on to EndlessScene.
		Stage.Run(3.4f);
		Assert.Equal("EndLoadingScene", Application.loadedLevelName);
		Assert.True(Reaches("EndlessScene", 10f));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ModeButtonLoadsOnceAndTheLockedButtonShowsItsNoticeUntilLevel7IsOpen()
	{
		Stage.Reset();
		int loads = 0;
		// Counts each build of NetScene, so a second NetMode click must not start a second load.
		Host.Scene("NetScene", () => loads++);
		Stage.ToModeScene();
		Click("NetMode"); Stage.Run(0.3f); Click("NetMode");
		Assert.True(Reaches("NetScene", 0.5f));
		Stage.Run(1f);
		Assert.Equal(1, loads);

		Stage.Reset();
		CGameMain gm = Stage.ToModeScene();
		Assert.True(GameObject.Find("Lock").renderer.enabled);
		Click("RockMode");
		Transform notice = GameObject.Find("LockedNotice0(Clone)").transform;
		// The locked notice spawns 2.1 to the right of the Rock button.
		Assert.Equal(GameObject.Find("RockMode").transform.position.x + 2.1f, notice.position.x, 3);
		gm.openLev[6] = 1;
		Click("RockMode");	// ignored for 2.2 s
		// The two runs add up to 2.3 s after the first click, which is past the 2.2 s window, so
		// the third click loads RockScene.
		Stage.Run(1f);
		Assert.Equal("SceneGameMode", Application.loadedLevelName);
		Stage.Run(1.3f);
		Click("RockMode");
		Assert.True(Reaches("RockScene", 0.8f));
		Assert.Empty(Host.Errors);

		Stage.Reset();
		PlayerPrefs.SetInt("UGIfs0016", 1);	// level 7 entered in an earlier run
		Stage.ToModeScene();
		// The saved preference alone hides the lock at start, without any openLev change in this
		// run.
		Assert.False(GameObject.Find("Lock").renderer.enabled);
		Click("RockMode");
		Assert.True(Reaches("RockScene", 0.8f));
	}

	[Fact]
	public void BtnStopPausesIntoTheMainMenuWhichResumesOrLeaves()
	{
		Stage.Reset();
		CGameMain gm = FirstScene.GameMain();
		gm.ReSetData();
		Stage.MainMenu();
		// Level_1 needs a camera and a LevelControl object, whose AudioSource plays the level
		// music checked below.
		Host.Scene("Level_1", () => { Stage.Camera(); Stage.LevelControl(); });
		Host.Scene("EndlessScene", () => Stage.Obj("EndlessControl", false, typeof(AudioSource), typeof(CEndlessControl)));
		Application.LoadLevel("Level_1");
		Stage.Run(1f);
		EasyButton.Tap("BtnStop");	// refused during the 4 s opening
		Assert.Equal(1f, Time.timeScale);
		Assert.Null(GameObject.Find("MainMenu(Clone)"));
		// Combined with the earlier second, the clock now stands at 4.2 s, which is past the
		// opening, so the next tap pauses.
		Stage.Run(3.2f);
		AudioSource music = GameObject.Find("LevelControl").audio;
		Assert.True(music.isPlaying);
		EasyButton.Tap("BtnStop");
		EasyButton.Tap("BtnStop");	// refused while paused
		Assert.Equal(0f, Time.timeScale);
		Assert.False(music.isPlaying);
		Stage.Run(1f);
		GUI.Click(400, 240); Host.Step();	// the menu's button opens its window
		GUI.Click(420, 250); Host.Step();	// resume
		Host.Step();
		Assert.Equal(1f, Time.timeScale);
		Assert.True(music.isPlaying);
		Assert.Null(GameObject.Find("MainMenu(Clone)"));

		// In EndlessScene, BtnStop already works after 0.5 s.
		Application.LoadLevel("EndlessScene");
		Stage.Run(0.5f);
		gm.Scroe = 700;
		EasyButton.Tap("BtnStop");
		Assert.Equal(0f, Time.timeScale);
		GUI.Click(400, 240); Host.Step();
		GUI.Click(280, 250); Host.Step();	// leave
		Assert.Equal(1f, Time.timeScale);
		// Leaving through the pause menu resets the score to 0, restores time scale 1 and returns
		// to the mode scene.
		Assert.Equal(0, gm.Scroe);
		Assert.Equal("SceneGameMode", Application.loadedLevelName);
		Assert.Empty(Host.Errors);
	}

	static CGameMain ToEndless(int seed)
	{
		Stage.Reset();
		// A fixed seed makes the random segment and enemy choices repeat in each run of a test.
		UnityEngine.Random.seed = seed;
		CGameMain gm = FirstScene.GameMain();
		// The mode is set before ReSetData, so the reset runs with endless mode already chosen.
		gm.modevelu = 2;
		gm.ReSetData();
		Host.Scene("EndlessScene", Stage.EndlessScene);
		Application.LoadLevel("EndlessScene");
		Host.Step();
		return gm;
	}
	/// <summary>
	/// Looks the tank up by its clone name, so it throws while no tank exists; callers that expect
	/// it gone use GameObject.Find directly.
	/// </summary>
	static Transform Tank() { return GameObject.Find("EndlessPlayer(Clone)").transform; }
	static void HitTank(bool es = false)
	{
		// Places a motionless enemy shell on the tank's position; the ES tag selects the
		// small-shell kind, and the following step lets the hit resolve.
		Stage.Fire(Stage.Shell("Shell", es ? "ESBulletTag" : "EnemyBulletTag", typeof(CEnemyBullet)), Tank().position.x, Tank().position.y, 0, 0);
		Host.Step();
	}

	[Fact]
	public void EndlessPlayScrollsChainsSegmentsFightsRespawnsAndEndsInOverScene()
	{
		CGameMain gm = ToEndless(4);
		Transform cam = Camera.main.transform;
		CEndlessTower tower = Stage.EndlessTower(1.5f);
		GameObject first = GameObject.Find("Segment0(Clone)");
		Host.Step();
		Assert.NotNull(GameObject.Find("TowerShell(Clone)"));	// the tower opens fire, the tank in range
		Stage.Run(1f);
		// One second of scrolling moves the camera about 0.6 to the right.
		Assert.InRange(cam.position.x, 0.5f, 0.7f);
		Assert.Equal(100, gm.Scroe);	// the first segment met the Endless strip
		// The second segment is placed at x 10.9.
		Assert.Equal(10.9f, GameObject.Find("Segment1(Clone)").transform.position.x, 3);

		float ty = tower.transform.position.y - 0.5f;	// shells leave 0.5 above the tank
		// Steers straight up or down toward the tower's firing line, so that the tank's shells can
		// reach the tower.
		EasyJoystick.Move(0, ty > Tank().position.y ? 1 : -1);
		Assert.True(Host.RunUntil(() => Mathf.Abs(Tank().position.y - ty) < 0.05f, 3f));
		EasyJoystick.MoveEnd();
		EasyButton.Press("BtnFire");
		// The condition uses Unity's destroyed-object test: the tower reference reads as false
		// once the tower is destroyed.
		Assert.True(Host.RunUntil(() => !tower, 3f));
		EasyButton.Release("BtnFire");
		// Destroying the tower adds 100 to the score.
		Assert.Equal(200, gm.Scroe);
		Stage.Run(1.4f);	// the burst's cooldown
		EasyButton.Tap("BtnChange");	// mines
		EasyButton.Press("BtnFire");
		Stage.Run(1f);
		EasyButton.Release("BtnFire");
		// Holding fire for a second with mines selected lays two of them, taking the stock from
		// the 30 the endless reset gives down to 28.
		Assert.Equal(28, gm.MineNum);

		// With no spare health, one hit costs a life (9 becomes 8) and removes the tank.
		HitTank();
		Assert.Equal(8, gm.PlayerNum);
		Assert.Null(GameObject.Find("EndlessPlayer(Clone)"));
		Stage.Run(2f);
		// The respawned tank is parented to the camera, so it scrolls along with it.
		Assert.Same(cam, Tank().parent);
		Assert.NotNull(GameObject.Find("Shield(Clone)"));
		// Reads EasyJoystick's private static move event by reflection; it must hold exactly one
		// handler, and that handler must belong to the new tank.
		System.Delegate stick = (System.Delegate)typeof(EasyJoystick).GetField("On_JoystickMove", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
		Assert.Same(Tank().GetComponent<CEndlessplayer>(), Assert.Single(stick.GetInvocationList()).Target);	// the lost tank no longer listens

		// A score of 10000 moves later segments into the 7 to 11 enemy type range.
		gm.Scroe = 10000;
		Assert.True(Host.RunUntil(() => !first, 20f));	// gone 10 behind the camera
		Transform third = GameObject.Find("Segment0(Clone)").transform;
		// The third segment lands at 17.8, which is 6.9 beyond the second segment's 10.9.
		Assert.Equal(17.8f, third.position.x, 3);
		Assert.InRange(third.GetComponentInChildren<CEnemyLife>().Imageid, 7, 11);

		// With no lives left, the next hit ends the run; the camera must stop scrolling and
		// OverScene must load.
		gm.PlayerNum = 0;
		HitTank();
		Stage.Run(2f);
		float stopped = cam.position.x;
		Assert.NotNull(GameObject.Find("EndlessOvertxt(Clone)"));
		Assert.True(Reaches("OverScene", 5f));
		Assert.Equal(stopped, cam.position.x);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void EncyclopediaShowsUnseenEnemiesAltPictureAndArrowsPageWithinRange()
	{
		Stage.Reset();
		CGameMain gm = FirstScene.GameMain();
		// Marks enemy 3 as seen, so Intro3 keeps its sprite while Intro4 switches to its alternate
		// Image.
		gm.showId[3] = 1;
		Sprite seen = new Sprite(), unseen = new Sprite(), arrow = new Sprite(), arrowEnd = new Sprite();
		CDeleteObj pages = null;
		Host.Build(() =>
		{
			for (int i = 3; i < 5; i++)
			{
				GameObject e = Stage.Obj("Intro" + i, false, typeof(SpriteRenderer), typeof(CIntroEnemy));
				e.GetComponent<SpriteRenderer>().sprite = seen;
				e.GetComponent<CIntroEnemy>().numId = i;
				e.GetComponent<CIntroEnemy>().Image = unseen;
			}
			pages = Stage.Obj("Pages", false, typeof(CDeleteObj)).GetComponent<CDeleteObj>();
			foreach (bool left in new[] { true, false })
			{
				// Next is the left-flagged arrow and Back the right one; both page the same target
				// and are capped at page 2.
				CArrowEvt a = Stage.Clickable<CArrowEvt>(left ? "Next" : "Back");
				a.IsLeft = left; a.maxnum = 2; a.targetobj = pages.transform; a.Image = new[] { arrow, arrowEnd };
			}
		});
		Host.Step();
		Assert.Same(seen, GameObject.Find("Intro3").GetComponent<SpriteRenderer>().sprite);
		Assert.Same(unseen, GameObject.Find("Intro4").GetComponent<SpriteRenderer>().sprite);
		// On page 0, Back shows its end sprite.
		Assert.Same(arrowEnd, GameObject.Find("Back").GetComponent<SpriteRenderer>().sprite);
		// Three clicks stop at the cap of 2; each page moves the target 3.2 to the left, so page 2
		// puts it at -6.4.
		for (int i = 0; i < 3; i++) Click("Next");
		Host.Step();
		Assert.Equal(2, pages.BulletdestroyId);
		Assert.Equal(-6.4f, pages.transform.position.x, 3);
		Assert.Same(arrowEnd, GameObject.Find("Next").GetComponent<SpriteRenderer>().sprite);
		Assert.Same(arrow, GameObject.Find("Back").GetComponent<SpriteRenderer>().sprite);
		// Three Back clicks clamp at page 0, which puts the target back at x 0.
		for (int i = 0; i < 3; i++) Click("Back");
		Assert.Equal(0, pages.BulletdestroyId);
		Assert.Equal(0f, pages.transform.position.x, 3);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void LoadingScreenWrapsLevelsPast36()
	{
		// Level 36 loads itself, while 37 wraps around to Level_1.
		foreach (int n in new[] { 36, 37 })
		{
			Stage.Reset();
			FirstScene.GameMain().LevelNum = n;
			Stage.Obj("Bar", false, typeof(CLoadingScene));
			Assert.True(Host.RunUntil(() => Application.loadedLevelName != "", 12f));
			Assert.Equal(n == 36 ? "Level_36" : "Level_1", Application.loadedLevelName);
		}
	}

	[Fact]
	public void EndlessTankHitsFollowItsLifeItsShieldAndTheShellKind()
	{
		CGameMain gm = ToEndless(5);
		gm.HpLife = 1;
		Stage.Run(1f);
		// With 1 health left, the first hit only takes that health to 0 and the life count stays
		// 9.
		HitTank();
		Assert.Equal(0, gm.HpLife);
		Assert.Equal(9, gm.PlayerNum);
		HitTank();
		Assert.Equal(8, gm.PlayerNum);
		Stage.Run(3f);	// respawned, shielded 2.7 + 1 s
		// The respawn shield is still active, so this hit costs nothing.
		HitTank();
		Assert.Equal(8, gm.PlayerNum);
		Stage.Run(3f);
		gm.HpLife = 5;
		HitTank(true);	// a small shell kills whatever the life
		Assert.Equal(7, gm.PlayerNum);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void EndlessWeaponsSpendOnlyTheirOwnAmmoAndNothingWhenEmpty()
	{
		CGameMain gm = ToEndless(6);
		Stage.Run(1f);
		// Two taps 0.4 s apart move the selection to the third weapon.
		EasyButton.Tap("BtnChange"); Stage.Run(0.4f);
		EasyButton.Tap("BtnChange");	// pierce
		// Exactly one pierce shell is available, so the second press in the hold has nothing left
		// to fire.
		gm.TurnNum = 1;
		EasyButton.Press("BtnFire");
		Host.Step();
		Assert.Equal(0, gm.TurnNum);
		Assert.NotNull(GameObject.Find("PlayerShell2(Clone)"));
		Stage.Run(3f);
		EasyButton.Release("BtnFire");
		Assert.Null(GameObject.Find("PlayerShell2(Clone)"));	// its one shot ran out, no other followed
		Assert.Equal(0, gm.TurnNum);
		// Mines are untouched by firing pierce shells.
		Assert.Equal(30, gm.MineNum);
		EasyButton.Tap("BtnAirHelp");
		// Each air strike spends one from the stock.
		Assert.Equal(7, gm.AirBoomNum);
		Stage.Run(1f);
		gm.AirBoomNum = 0;
		// With no air strikes left, a tap spends nothing and the count does not go below 0.
		EasyButton.Tap("BtnAirHelp");
		Assert.Equal(0, gm.AirBoomNum);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void EndlessSegmentsPickTheTankTypeByScoreAndMarkItSeen()
	{
		Stage.Reset();
		UnityEngine.Random.seed = 7;
		CGameMain gm = FirstScene.GameMain();
		gm.modevelu = 2;
		Stage.Camera();
		Stage.EndlessTanks();
		Transform seg = Stage.Segments()[0];
		// Scores just under and at each threshold: below 10000 gives types 0 to 4, 10000 to 29999
		// gives 7 to 11, and 30000 gives 13 to 16.
		int[] scores = { 9999, 10000, 29999, 30000 }, low = { 0, 7, 7, 13 }, high = { 4, 11, 11, 16 };
		for (int i = 0; i < 4; i++)
		{
			gm.Scroe = scores[i];
			// Each copy is placed at x equal to i, and the step after it lets the copy spawn its
			// tank.
			Transform s = ((Transform)UnityEngine.Object.Instantiate(seg, new Vector3(i, 0, 0), Quaternion.identity));
			Host.Step();
			int type = s.GetComponentInChildren<CEnemyLife>().Imageid;
			Assert.InRange(type, low[i], high[i]);
			// The spawned tank must sit within 0.1 of its own segment's x.
			Assert.Equal(i, s.GetComponentInChildren<CEnemyLife>().transform.position.x, 1);	// on its segment
			// Picking a type also marks that type as seen in showId.
			Assert.Equal(1, gm.showId[type]);
		}
		Assert.Empty(Host.Errors);
	}
}
