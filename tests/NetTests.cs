/*
 * Exercises the network lobby and matches against PhotonServer, which plays the remote side: it
 * adds rooms, joins, feeds observed state, sends RPCs, leaves, and records what this client sent
 * in Sent. Stage.Net prepares a connection before the lobby loads. Stage.NetMatch starts a match
 * as host (true) or guest (false) and returns the other player. Mine finds this client's tank by
 * photon view ownership, Near names the start point closest to a tank, Shoot places the other
 * player's tank and fires it, and Over waits for NetOverScene.
 */
using System;
using UnityEngine;
using Xunit;

public class NetTests
{
	/// <summary>
	/// The info line must show exactly this text after a failed join, both when no room exists and
	/// when the only room is full.
	/// </summary>
	const string Retry = "暂时不能加入...请稍候重试";

	/// <summary>
	/// The 0.3 s run after each press gives the lobby time to react before the test checks
	/// anything.
	/// </summary>
	static void Click(string button) { Host.Send(GameObject.Find(button), "OnMouseDown"); Stage.Run(0.3f); }
	static string Info() { return GameObject.Find("Infotxt").guiText.text; }
	/// <summary>
	/// Picks the Player-tagged object whose view this client owns, or null when no such object
	/// exists.
	/// </summary>
	static GameObject Mine() { return Array.Find(GameObject.FindGameObjectsWithTag("Player"), g => g.GetPhotonView().isMine); }
	/// <summary>
	/// A linear scan over the StartPts children for the point closest to the tank; it needs at
	/// least one start point.
	/// </summary>
	static string Near(GameObject tank)
	{
		Transform best = null;
		foreach (Transform pt in GameObject.Find("StartPts").transform)
			if (best == null || Vector3.Distance(pt.position, tank.transform.position) < Vector3.Distance(best.position, tank.transform.position)) best = pt;
		return best.name;
	}
	/// <summary>The other player's tank (made on first use) stands 2.5 right of this client's, facing left, and fires.</summary>
	static GameObject Shoot(PhotonPlayer other, GameObject foe)
	{
		Vector3 p = Mine().transform.position + new Vector3(2.5f, 0, 0);
		if (foe == null) foe = PhotonServer.Instantiate(other, "NetPlayer", p, Quaternion.identity);
		PhotonServer.Feed(foe.GetPhotonView(), 2, 0, p, Quaternion.Euler(0, 0, 90));
		// Half a second lets the fed position and rotation take effect before the fire RPC
		// arrives; the tank is returned so later calls reuse it.
		Stage.Run(0.5f);
		PhotonServer.RPC(foe.GetPhotonView(), "DoFire_r", 1.6f, 0);
		return foe;
	}
	/// <summary>
	/// The press is held for only 0.06 s, which fires a single shot.
	/// </summary>
	static void Fire() { EasyButton.Press("BtnFire"); Stage.Run(0.06f); EasyButton.Release("BtnFire"); }
	/// <summary>
	/// NetOverScene must be loaded 3.6 s after the end text appears.
	/// </summary>
	static void Over() { Stage.Run(3.6f); Assert.Equal("NetOverScene", Application.loadedLevelName); }

	[Fact]
	public void LobbyConnectsJoinsOrRetriesCreatesStartsAndReturns()
	{
		Stage.Net();
		Application.LoadLevel("NetLobby");
		Stage.Run(0.1f);
		Assert.True(PhotonNetwork.insideLobby);
		// Entering the lobby sets 4 lives and 0 mines.
		Assert.Equal(4, CGameMain.Instance.PlayerNum);
		Assert.Equal(0, CGameMain.Instance.MineNum);
		Assert.NotEqual("", Info());
		Click("BtnJoin");
		Assert.Equal(Retry, Info());
		// A room that is already full is refused with the same retry text.
		PhotonServer.AddRoom("full", 2, 2);
		Click("BtnJoin");
		Assert.Equal(Retry, Info());
		PhotonServer.AddRoom("open", 2, 1);
		Click("BtnJoin");
		Assert.Equal("open", PhotonNetwork.room.name);
		Assert.False(PhotonNetwork.isMasterClient);
		// On this client, the level load comes only from the server's LoadLevel.
		PhotonServer.LoadLevel("LevelNet_2");
		Host.Step();
		Assert.Equal("LevelNet_2", Application.loadedLevelName);

		Stage.Net();
		Application.LoadLevel("NetLobby");
		Stage.Run(0.1f);
		Click("BtnCreate");
		Assert.True(PhotonNetwork.isMasterClient);
		// BtnStart is absent until a second player joins the created room.
		Assert.Null(GameObject.Find("BtnStart"));
		PhotonServer.Join();
		Click("BtnStart");
		Assert.StartsWith("LevelNet_", Application.loadedLevelName);
		// Index 9 is the digit after "LevelNet_", which must be in the range 0 to 5.
		Assert.InRange(Application.loadedLevelName[9], '0', '5');
		Assert.Contains(PhotonServer.Sent, m => m.method == "LoadLevel" && (string)m.args[0] == Application.loadedLevelName);
		// Starting the match closes the room and sends LoadLevel to the other players.
		Assert.False(PhotonNetwork.room.open);

		Stage.Net();
		Application.LoadLevel("NetLobby");
		Stage.Run(0.1f);
		Click("BtnReturn");
		// Return disconnects immediately and reaches the mode scene within 1.3 s.
		Assert.False(PhotonNetwork.connected);
		Stage.Run(1.3f);
		Assert.Equal("SceneGameMode", Application.loadedLevelName);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void HostSpawnsSendsMusicMovesFiresDiesRespawnsAndLosesOutOfLives()
	{
		PhotonPlayer other = Stage.NetMatch(true);
		Stage.Run(0.1f);
		GameObject me = Mine();
		// The host spawns at one of the four start points without the L suffix; the guest uses the
		// L-suffixed ones.
		Assert.Contains(Near(me), new[] { "StartPtUp", "StartPtDown", "StartPtLeft", "StartPtLeft0" });
		PhotonServer.Message music = PhotonServer.Sent.Find(m => m.method == "Setsoundid");
		Assert.Equal(PhotonTargets.Others, music.target);
		// The host picks music track 0 to 3 and tells only the other players.
		Assert.InRange((int)music.args[0], 0, 3);
		Stage.Run(1.5f);
		Assert.True(me.collider2D.enabled);
		Vector3 p = me.transform.position;
		EasyJoystick.Move(1, 0);
		Stage.Run(0.5f);
		EasyJoystick.MoveEnd();
		// Half a second of stick input moves the tank 0.6.
		Assert.Equal(p.x + 0.6f, me.transform.position.x, 2);
		EasyButton.Tap("BtnChange");
		Stage.Run(0.35f);
		EasyButton.Tap("BtnChange");
		Stage.Run(0.35f);
		Fire();
		// One shot of the third weapon leaves 7 in stock.
		Assert.Equal(7, CGameMain.Instance.TurnNum);
		Assert.Contains(PhotonServer.Sent, m => m.method == "DoFire_r" && m.target == PhotonTargets.All);
		Assert.Equal(0, CGameMain.Instance.HpLife);

		GameObject foe = Shoot(other, null);
		Stage.Run(1.2f);
		// The foe's shell destroys this tank within 1.2 s, taking lives from 4 to 3, and a new
		// tank appears within another 1.9 s.
		Assert.False(me);
		Assert.Equal(3, CGameMain.Instance.PlayerNum);
		Stage.Run(1.9f);
		Assert.True(Mine() && Mine() != me);

		// With no lives left, the next death shows the lose text and ends the match.
		CGameMain.Instance.PlayerNum = 0;
		Stage.Run(1.5f);
		Shoot(other, foe);
		Stage.Run(3.1f);
		Assert.NotNull(GameObject.Find("LoseTxt(Clone)"));
		Over();
		Renderer over = GameObject.Find("NetOver").renderer;
		Stage.Run(0.32f);
		Assert.False(over.enabled);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void GuestSpawnsHearsMusicFollowsTheBarAndWinsWhenTheHostLeaves()
	{
		PhotonPlayer host = Stage.NetMatch(false);
		Stage.Run(0.1f);
		Assert.Contains(Near(Mine()), new[] { "StartPtUpL", "StartPtDownL", "StartPtRightL", "StartPtRightL0" });
		GameObject foe = PhotonServer.Instantiate(host, "NetPlayer", new Vector3(-3, 0, 0), Quaternion.identity);
		GameObject bar = GameObject.Find("NetGameManage");
		PhotonServer.RPC(bar.GetPhotonView(), "Setsoundid", 2);
		Stage.Run(4f);
		// The guest's bar copies the x scale the host sends.
		PhotonServer.Feed(bar.GetPhotonView(), new Vector3(0.5f, 1, 1), false);
		Stage.Run(1f);
		Assert.Equal(0.5f, bar.transform.localScale.x, 2);
		bar.audio.Stop();
		Host.Step();
		// After the music stops, the bar restarts the track the host chose, starting at 5.038 s
		// into the clip.
		Assert.Equal(5.038f, bar.audio.time);
		Assert.Same(bar.GetComponent<CNetGameManage>().m_audio[2], bar.audio.clip);

		// When the host leaves, its tank is removed and the guest is shown the win text.
		PhotonServer.Leave(host);
		Host.Step();
		Assert.False(foe);
		Assert.NotNull(GameObject.Find("WinTxt(Clone)"));
		Over();
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void HostTimerRunsOutToTheTimeOverText()
	{
		Stage.NetMatch(true);
		// The match timer has not run out after 249 s but has by 253 s; at that point the tank's
		// collider is also turned off.
		Stage.Run(249f);
		Assert.Null(GameObject.Find("TimeOverTxt(Clone)"));
		Stage.Run(4f);
		Assert.NotNull(GameObject.Find("TimeOverTxt(Clone)"));
		Assert.False(Mine().collider2D.enabled);
		Over();
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void Rules_TankDrivesInFromTheTopAndMovesWhereTheStickPoints()
	{
		Stage.NetMatch(true);
		Stage.Run(1f);
		GameObject me = Mine();
		Assert.Equal("StartPtDown", Near(me));
		Assert.True(me.collider2D.enabled);
		// One second after the match starts, the tank has driven in to a y of about 4.
		Assert.InRange(me.transform.position.y, 3.9f, 4.1f);
		foreach (Vector2 d in new[] { new Vector2(1, 0), new Vector2(-1, 0), new Vector2(0, -1), new Vector2(0, 1) })
		{
			Vector3 p = me.transform.position;
			EasyJoystick.Move(d.x, d.y);
			Stage.Run(0.5f);
			EasyJoystick.MoveEnd();
			// In each of the four directions, half a second of input moves the tank 0.6 along that
			// axis only.
			Assert.Equal(p.x + d.x * 0.6f, me.transform.position.x, 2);
			Assert.Equal(p.y + d.y * 0.6f, me.transform.position.y, 2);
		}
	}

	[Fact]
	public void Rules_EachSpecialShellTakesOneAmmoAndOwnShellsDoNoHarm()
	{
		Stage.NetMatch(true);
		Stage.Run(1f);
		GameObject me = Mine();
		// The tap before the loop and the one at the start of each pass step through weapons 2 to
		// 5, firing one shell of each.
		EasyButton.Tap("BtnChange");
		for (int i = 2; i <= 5; i++)
		{
			Stage.Run(0.35f);
			EasyButton.Tap("BtnChange");
			Stage.Run(0.35f);
			Fire();
			Stage.Run(1.5f);
		}
		CGameMain g = CGameMain.Instance;
		// Each special weapon spent exactly one shell, while health, lives and the tank itself are
		// untouched by this client's own fire.
		Assert.Equal(new[] { 7, 7, 7, 7 }, new[] { g.TurnNum, g.SplashNum, g.FlyNum, g.LaseNum });
		Assert.Equal(0, g.HpLife);
		Assert.Equal(4, g.PlayerNum);
		Assert.True(me);
		Assert.Empty(Host.Errors);
	}
}
