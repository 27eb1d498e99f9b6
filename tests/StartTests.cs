/*
 * Checks routing from the Start scene: with a saved escaped name it stays on Start through 1.4
 * seconds with saved prefs loaded, then opens SceneGameMode with the decoded name; after Reset
 * with nothing saved it opens UIScene with an empty name.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void SavedNameGoesToModeSelectionAndNoNameToTheNameScreen()
	{
		Stage.Reset();
		PlayerPrefs.SetString("UGITANKNAME01", WWW.EscapeURL("坦克 one"));
		// The key concatenates to "UGIfs00115", which the test expects to read back as
		// openLev[15].
		PlayerPrefs.SetInt("UGIfs001" + 15, 1);
		PlayerPrefs.SetInt("Icons001", 7);
		Host.Scene("Start", FirstScene.Build);
		Application.LoadLevel("Start");
		Stage.Run(1.4f);
		Assert.Equal("Start", Application.loadedLevelName);
		Assert.Equal(1, CGameMain.Instance.openLev[15]);
		Assert.Equal(7, CGameMain.Instance.Icons);
		Stage.Run(0.2f);
		Assert.Equal("SceneGameMode", Application.loadedLevelName);
		Assert.Equal("坦克 one", CGameMain.Instance.PlayerName);
		Assert.True(CGameMain.Instance);

		// Reset must clear the prefs saved above, or the saved name would route this run to
		// SceneGameMode.
		Stage.Reset();
		Host.Scene("Start", FirstScene.Build);
		Application.LoadLevel("Start");
		Stage.Run(1.6f);
		Assert.Equal("UIScene", Application.loadedLevelName);
		Assert.Equal("", CGameMain.Instance.PlayerName);
		Assert.Empty(Host.Errors);
	}
}
