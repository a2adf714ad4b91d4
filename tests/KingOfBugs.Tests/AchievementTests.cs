using System.Linq;
using UnityEngine;
using Xunit;

public class AchievementTests : GameTest
{
	static AchievementSave save(string type)
	{
		return Global.instance.playerManager.findAchievementSave(type);
	}

	[Fact]
	public void AFirstWinOnHardUnlocksAndKillsCount()
	{
		Battle.enter(3, 1, new[] { new[] { "pers_s_b1" } });
		Battle.next();
		Battle.ui.startBattleButton.onClick();
		Frames.Run(2);
		Unit bug = Object.FindObjectsOfType<Unit>().Single(u => u.faction == "Monster");
		bug.makeDamage(10000, Unit.DamageType.Type1, false, Unit.AttackerType.Turret, "turret");
		bug.onAnimationEvent();
		Frames.RunSeconds(1.5f);
		Assert.Same(States.State<PBattleWinState>(), States.Current);

		Assert.Equal(AchievementSave.AchievementState.Unlocked, save("complete_level_hard").state);
		Assert.Equal(1, save("kill_enemy_1").progress);
		Assert.Equal(AchievementSave.AchievementState.Revealed, save("kill_enemy_1").state);
		PlayerPrefs.Reload();
		Assert.Equal(1, new PlayerManager().findAchievementSave("kill_enemy_1").progress);
	}

	[Fact]
	public void ACountedAchievementUnlocksOnceAtItsMaximum()
	{
		AchievementData data = Global.instance.achievementsDB.Single(a => a.type == "kill_enemy_1");
		for (int i = 0; i < data.maxProgress - 1; ++i)
		{
			AchievementsManager.enemyKilled("bug");
		}
		AchievementsManager.enemyKilledDispatch();
		Assert.Equal(data.maxProgress - 1, save("kill_enemy_1").progress);
		Assert.Equal(AchievementSave.AchievementState.Revealed, save("kill_enemy_1").state);

		AchievementsManager.enemyKilled("bug");
		AchievementsManager.enemyKilled("bug");
		AchievementsManager.enemyKilledDispatch();
		Assert.Equal(data.maxProgress, save("kill_enemy_1").progress);
		Assert.Equal(AchievementSave.AchievementState.Unlocked, save("kill_enemy_1").state);
	}

	[Fact]
	public void SignInFailsAndTheListIsAskedOfTheService()
	{
		bool? signedIn = null;
		AchievementsManager.initiate(ok => signedIn = ok);
		Assert.False(signedIn);

		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		try
		{
			signedIn = null;
			AchievementsManager.initiate(ok => signedIn = ok);
			Assert.False(signedIn);
		}
		finally
		{
			Application.internetReachability = NetworkReachability.NotReachable;
		}

		Frames.OpenScene("anthill");
		AnthillController hub = Scenes.anthill();
		int asked = Social.achievementsUIRequests;
		hub.onAchievementsClick();
		Assert.Equal(asked + 1, Social.achievementsUIRequests);
	}
}
