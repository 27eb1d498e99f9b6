using UnityEngine;
using Xunit;

// Level mode's world (jobs 12-15): the base, enemy tanks, towers and bosses, bricks, crates,
// pickups and hazards, driven through physics contacts, Linecasts and time.
public class LevelWorldTests
{
	[Fact]
	public void Job12_EnemyShellsCrackThenDestroyTheBaseAndTheGameOverBannerEndsTheLevel()
	{
		CGameMain gm = Stage.Level();
		Stage.LevelControl();
		CPlayerHome home = Stage.Home(0, -4);
		Rigidbody2D shell = Stage.Shell("EnemyBullet", "EnemyBulletTag", typeof(CEnemyBullet));
		for (int i = 1; i <= 2; i++)
		{
			Stage.Fire(shell, 0, 0, 0, -4);
			Stage.Run(1.2f);
			Assert.Equal(i, home.transform.childCount - 1);
			Assert.Equal(i, Stage.Count("Fx", "EnemyBulletEx0(Clone)"));
		}
		Assert.True(home.renderer.enabled);
		Assert.False(gm.Isover);
		Stage.Fire(shell, 0, 0, 0, -4);
		Stage.Run(1.2f);
		Assert.False(home.renderer.enabled);
		Assert.Equal(0f, home.GetComponent<Animator>().speed);
		Assert.True(gm.Isover);
		Transform banner = GameObject.Find("GameOvertxt(Clone)").transform;
		Assert.Equal(0.5f, banner.position.y);
		Assert.Equal(4, Stage.Get(GameObject.Find("LevelControl").GetComponent<CLevelControl>(), "mState"));
		Assert.True(Host.RunUntil(() => Application.loadedLevelName == "OverScene", 3.2f));
		Assert.Empty(Host.Errors);
	}
}
