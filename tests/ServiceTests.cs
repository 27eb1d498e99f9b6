// Cloud settings, results screen, leaderboard, sharing, the Android ad bridge.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class ServiceTests
{
	static string[] Methods() { return AndroidJavaObject.Calls.Select(c => c.Split(' ')[0]).ToArray(); }
	/// <summary>
	/// Reads the GUIText of the ranking's i-th child, which is the i-th row that Stage.Ranking
	/// builds.
	/// </summary>
	static string Row(CRanking r, int i) { return r.transform.GetChild(i).guiText.text; }

	/// <summary>On Android with the bridge set up, and CGameMain reading the settings row row1.</summary>
	static void Android()
	{
		// The platform is set before CMads.init, so init sees Android.
		Application.platform = RuntimePlatform.Android;
		CMads.init();
		// Clearing here leaves out whatever init recorded, so later assertions see only calls made
		// while the scene runs.
		AndroidJavaObject.Calls.Clear();
		// "row1" is the key Stage.SharedRow writes, so the settings reader finds the row.
		FirstScene.GameMain().bmbobjid = "row1";
	}

	// --- One test a job ---

	[Fact]
	public void SettingsAreReadFromTheCloudTableOnceTheNetworkAnswers()
	{
		Stage.Reset();
		Stage.SharedRow(true, false, true, "http%3A%2F%2Fexample.org%2F");
		CGameMain gm = FirstScene.GameMain();
		gm.bmbobjid = "row1";
		// At 0.3 s the row has not been read yet; by 0.4 s it has, which fixes the wait other
		// tests use before looking at settings.
		Stage.Run(0.3f);
		Assert.Null(gm.tdate);
		Stage.Run(0.1f);
		// The address is stored still escaped; the share tests check that unescaping happens only
		// when it is handed to the bridge.
		Assert.Equal("http%3A%2F%2Fexample.org%2F", gm.tdate.SharedAdd);
		Assert.True(gm.tdate.Sharedbtnok1.Get());
		Assert.False(gm.tdate.gopenappAds.Get());
		Assert.True(gm.tdate.shbanner.Get());
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ResultsScreenRollsUpAndStoresTheTotalThenShowsWhatFollows()
	{
		Stage.Reset();
		CGameMain gm = FirstScene.GameMain();
		// Worked case: a previous 500 plus a new 1234 must roll up to 1734.
		gm.oldScroe = 500; gm.Scroe = 1234; gm.enemyId[2] = 13;
		PlayerPrefs.SetInt("Icons001", 57);
		GameObject next = Stage.OverScene();
		CScoretxtEvt score = GameObject.Find("Score").GetComponent<CScoretxtEvt>();
		Stage.Run(0.1f);
		// After 0.1 s the seven digits still show the old 500, while the stored total and the best
		// score already hold 1734.
		Assert.Equal("0000500", Stage.Shown(score, 7));
		Assert.Equal(1734, gm.oldScroe);
		Assert.Equal("0001734", Stage.Shown(GameObject.Find("HiScore").transform, 7));
		// Coins come from the saved "Icons001" value, padded to four digits: 57 becomes "0057".
		Assert.Equal("0057", Stage.Shown(GameObject.Find("Coins").transform, 4));
		Stage.Run(1.5f);
		// The onward object stays hidden while the roll-up runs and is shown only after it ends.
		Assert.False(next.activeSelf);
		Stage.Run(12f);
		Assert.Equal("0001734", Stage.Shown(score, 7));
		Assert.True(next.activeSelf);
		Transform dead = GameObject.Find("Dead").transform;
		// The kill count for type 2 (13) is split across two sprites: tens on child "Num" (name
		// "Num_1", the text after four characters is "1") and units on "Num0" read by Shown,
		// giving "13".
		Assert.Equal("13", dead.FindChild("Num").GetComponent<SpriteRenderer>().sprite.name.Substring(4) + Stage.Shown(dead, 1, "Num"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void RankingListsTheModesBoardBestFirstWithTheOwnRowYellow()
	{
		Stage.Reset();
		CGameMain gm = FirstScene.GameMain();
		gm.modevelu = 1; gm.PlayerName = "Bo";
		Stage.Boards();
		CBroad1 board = GameObject.Find("BoradObj1").GetComponent<CBroad1>();
		// Bo's later 200 must not push Ann out of second place, and the own row is matched by
		// PlayerName.
		board.AddHiScore("Ann", 300); board.AddHiScore("Bo", 500); board.AddHiScore("Bo", 200);
		CRanking r = Stage.Ranking(2);
		// At 4.4 s the first row still shows the connecting text; by 4.6 s the board has filled.
		Stage.Run(4.4f);
		Assert.StartsWith("1.服务器连接中", Row(r, 0));
		Stage.Run(0.2f);
		Assert.StartsWith("1.Bo:500-", Row(r, 0));
		Assert.StartsWith("2.Ann:300-", Row(r, 1));
		Assert.Equal(new Color(255, 255, 0), r.transform.GetChild(0).guiText.color);
		Assert.Equal(Color.white, r.transform.GetChild(1).guiText.color);
		Assert.NotNull(GameObject.Find("Loaded(Clone)"));
		// Holding the button with a negative Mouse X drags the list left; the assertion allows a
		// move between -0.5 and -2.7.
		Input.SetMouseButton(0, true); Input.SetAxis("Mouse X", -1f);
		Stage.Run(1f);
		Assert.True(r.transform.position.x < -0.5f && r.transform.position.x >= -2.7f);
		Assert.False(board.fail);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ShareButtonHandsTheUnescapedAddressToTheBridge()
	{
		Stage.Reset();
		// The address is stored escaped, with a query, an ampersand and a space, so the test can
		// check it arrives unescaped.
		Stage.SharedRow(true, false, false, WWW.EscapeURL("http://example.org/get?id=7&x=a b"));
		Android();
		Stage.Run(0.4f);
		GameObject share = Stage.Obj("Share", false, typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(CSharing));
		Stage.Run(0.1f);
		Assert.True(share.renderer.enabled && share.collider2D.enabled);
		// Two clicks must still give exactly one bridge call.
		Host.Send(share, "OnMouseDown"); Host.Send(share, "OnMouseDown");
		Assert.Equal(new[] { "onPress http://example.org/get?id=7&x=a b" }, AndroidJavaObject.Calls);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void BridgeQuitsOnAForeignPackageReachesTheActivityOnAndroidAndIsSkippedElsewhere()
	{
		Stage.Reset();
		Application.platform = RuntimePlatform.Android;
		// A package name other than the expected one must make the first scene ask to quit within
		// 1.6 s, after querying only getPackageName.
		AndroidJavaObject.PackageName = "com.example.other";
		Host.Scene("Start", FirstScene.Build);
		Application.LoadLevel("Start");
		Stage.Run(1.6f);
		Assert.True(Host.QuitAsked);
		Assert.Equal(new[] { "getPackageName" }, AndroidJavaObject.Calls);
		AndroidJavaObject.Calls.Clear();
		// Calls every bridge entry point in turn; the expected list also fixes the order and the
		// arguments each one passes.
		Action all = () => { CMads.loadBan(); CMads.loadBan2(); CMads.LoadInster(); CMads.loadAds(); CMads.Deleteban();
			CMads.DeleteInSter(); CMads.Deleteview(); CMads.sharding("http://a/"); CMads.sharding2(); CMads.Setuser(); };
		all();
		Assert.Equal(new[] { "initBanner YOUR_AD_APP_ID YOUR_BANNER_POS_ID", "initBanner2 YOUR_AD_APP_ID YOUR_BANNER_POS_ID",
			"Initads1 YOUR_AD_APP_ID YOUR_INTERSTITIAL_POS_ID", "Initads YOUR_AD_APP_ID YOUR_ADS_POS_ID", "closeBanner", "destroyInster",
			"closeviews", "onPress http://a/", "onPress2 YOUR_SHARE_APP_ID http://android.myapp.com/myapp/detail.htm?apkName=com.jaltabex.tankcloud",
			"checkuser" }, AndroidJavaObject.Calls);

		// After a reset, and without setting the platform to Android again, the same calls must
		// record nothing and no quit may be asked.
		Stage.Reset();
		CMads.init();
		all();
		Assert.Empty(AndroidJavaObject.Calls);
		Assert.False(Host.QuitAsked);
	}

	// --- The rules they rest on ---

	[Fact]
	public void Settings_UnreachableNetworkOrMissingRowLeaveThemNull()
	{
		Stage.Reset();
		Stage.SharedRow(true, true, true);
		// This route overrides the reachable answer SharedRow just set, so the order of these two
		// lines matters.
		WWW.Route("www.baidu.com", u => { throw new Exception("offline"); });
		CGameMain gm = FirstScene.GameMain();
		gm.bmbobjid = "row1";
		Stage.Run(1f);
		Assert.Null(gm.tdate);

		Stage.Reset();
		Stage.SharedRow(true, true, true);
		gm = FirstScene.GameMain();
		// "row2" has no stored row, so the settings stay null even though the network answers.
		gm.bmbobjid = "row2";
		Stage.Run(1f);
		Assert.Null(gm.tdate);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void Settings_SteerTheBannerAndTheLoadingScreensAds()
	{
		// The screen height only matters when the banner is on, so two heights are tried only when
		// ads is false; null means no settings row at all.
		foreach (bool? ads in new bool?[] { true, false, null })
			foreach (int height in ads == false ? new[] { 600, 480 } : new[] { 600 })
			{
				Stage.Reset();
				// The banner switch is always the opposite of openAds here, so each case turns on
				// only one of the two.
				if (ads != null) Stage.SharedRow(false, ads.Value, !ads.Value);
				Screen.height = height;
				Android();
				Stage.Run(0.4f);
				GameObject start = Stage.Obj("Start", false, typeof(Animator), typeof(CStartMode));
				Stage.Obj("Bar", false, typeof(CLoadingScene));
				Stage.Obj("EndBar", false, typeof(CEndLoadingScene));
				Stage.Run(0.02f);
				Host.Send(start, "OnMouseDown");
				string ad = ads == true ? "Initads" : "Initads1";
				// Trace for ads false at height 480: "Initads1", "Initads1", "initBanner2",
				// "checkuser"; with no row there are only the two "Initads1" calls and
				// "checkuser".
				string[] banner = ads == false ? new[] { height > 500 ? "initBanner" : "initBanner2" } : new string[0];
				Assert.Equal(new[] { ad, ad }.Concat(banner).Concat(new[] { "checkuser" }), Methods());
			}
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void Sharing_HiddenWithoutSettingsAndTheFirstButtonAlsoWhenSwitchedOff()
	{
		foreach (bool row in new[] { false, true })
		{
			Stage.Reset();
			if (row) Stage.SharedRow(false, false, false, "http%3A%2F%2Fb%2F");
			Android();
			Stage.Run(0.4f);
			GameObject share = Stage.Obj("Share", false, typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(CSharing));
			GameObject share1 = Stage.Obj("Share1", false, typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(CSharing1));
			Stage.Run(0.1f);
			Assert.False(share.renderer.enabled || share.collider2D.enabled);
			Assert.Equal(row, share1.renderer.enabled && share1.collider2D.enabled);
		}
		// This uses the objects from the last pass, where the row exists, so clicking Share1 sends
		// the unescaped address.
		Host.Send(GameObject.Find("Share1"), "OnMouseDown");
		Assert.Equal(new[] { "onPress http://b/" }, AndroidJavaObject.Calls);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void Ranking_EachModeReadsItsOwnBoardTitleAndName()
	{
		// Mode 1 is RankingListsTheModesBoardBestFirstWithTheOwnRowYellow's.
		foreach (int mode in new[] { 0, 2 })
		{
			Stage.Reset();
			CGameMain gm = FirstScene.GameMain();
			gm.modevelu = mode; gm.PlayerName = "Cy";
			Stage.Boards();
			GameObject.Find("BoradObj0").GetComponent<CBroad>().AddHiScore("Zero", 10);
			GameObject.Find("BoradObj1").GetComponent<CBroad1>().AddHiScore("One", 10);
			GameObject.Find("BoradObj2").GetComponent<CBroad2>().AddHiScore("Two", 10);
			CRanking r = Stage.Ranking(1);
			CBoardname name = Stage.Obj("Name", false, typeof(GUIText), typeof(CBoardname)).GetComponent<CBoardname>();
			CBoardtile tile = Stage.Obj("Tile", false, typeof(SpriteRenderer), typeof(CBoardtile)).GetComponent<CBoardtile>();
			tile.sprites = Stage.Sheet("Tiles", 3);
			tile.GetComponent<SpriteRenderer>().sprite = tile.sprites[0];
			Stage.Run(4.6f);
			// Each mode must read only its own board BoradObj{mode}, pick tile sprite {mode} and
			// show PlayerName at size 30.
			Assert.StartsWith("1." + new[] { "Zero", "One", "Two" }[mode] + ":10-", Row(r, 0));
			Assert.Equal(tile.sprites[mode], tile.GetComponent<SpriteRenderer>().sprite);
			Assert.Equal("Cy", name.guiText.text);
			Assert.Equal(30, name.guiText.fontSize);
		}
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void Ranking_EmptyOrUnreachableBoardShowsTheFailureTextAndAClickRetries()
	{
		Stage.Reset();
		FirstScene.GameMain();
		Stage.Boards();
		CRanking r = Stage.Ranking(1);
		Stage.Run(4.6f);
		// With boards that are reachable but empty, the first row shows the failure text and the
		// Failed notice appears; a click then reloads.
		Assert.Equal("1.网络连接失败/Link to server failed...", Row(r, 0));
		Assert.NotNull(GameObject.Find("Failed(Clone)"));
		GameObject.Find("BoradObj0").GetComponent<CBroad>().AddHiScore("Dee", 42);
		Host.Send(r.gameObject, "OnMouseDown");
		Stage.Run(4.6f);
		Assert.StartsWith("1.Dee:42-", Row(r, 0));

		Stage.Reset();
		FirstScene.GameMain();
		Stage.Boards();
		// Here the leaderboard route throws, so the board's fail flag is set even though a score
		// was added.
		WWW.Route("dreamlo.com", u => { throw new Exception("offline"); });
		CBroad board = GameObject.Find("BoradObj0").GetComponent<CBroad>();
		board.AddHiScore("Dee", 42);
		r = Stage.Ranking(1);
		Stage.Run(4.6f);
		Assert.True(board.fail);
		Assert.Equal("1.网络连接失败/Link to server failed...", Row(r, 0));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void RollUp_EndsOnTheNewTotalForEveryLengthAndATapSkipsToIt()
	{
		// Pairs of old and new scores covering one to seven digits, a zero new score, and a sum
		// over the cap.
		int[,] cases = { { 0, 7 }, { 90, 4321 }, { 1234, 56789 }, { 98765, 123456 }, { 0, 7654321 }, { 9999000, 5000 }, { 321, 0 } };
		for (int i = 0; i < cases.GetLength(0); i++)
		{
			Stage.Reset();
			CGameMain gm = FirstScene.GameMain();
			gm.oldScroe = cases[i, 0]; gm.Scroe = cases[i, 1];
			GameObject next = Stage.OverScene();
			Stage.Run(35f);
			// Totals are capped at 9999900: 9999000 + 5000 = 10004000 is shown as "9999900", while
			// 0 + 7654321 stays as it is.
			int total = Math.Min(cases[i, 0] + cases[i, 1], 9999900);
			Assert.Equal(total.ToString("D7"), Stage.Shown(GameObject.Find("Score").transform, 7));
			Assert.True(next.activeSelf);
		}

		Stage.Reset();
		CGameMain g = FirstScene.GameMain();
		g.Scroe = 56789;
		GameObject after = Stage.OverScene();
		Stage.Run(1.5f);
		// A tap during the roll-up jumps the display straight to the total, and the onward object
		// appears within the next 0.5 s.
		Host.Send(GameObject.Find("Score"), "OnMouseDown");
		Assert.Equal("0056789", Stage.Shown(GameObject.Find("Score").transform, 7));
		Stage.Run(0.5f);
		Assert.True(after.activeSelf);
		Assert.Empty(Host.Errors);
	}
}
