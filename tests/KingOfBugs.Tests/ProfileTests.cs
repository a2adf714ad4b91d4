/*
 * Checks that the profile PlayerManager keeps is written to PlayerPrefs and read back at the next
 * start, and that an old, broken or absent save gives defaults. Each test changes the profile
 * through Global.instance.playerManager and reads it back through a manager that restart builds.
 */
using UnityEngine;
using Xunit;

public class ProfileTests : GameTest
{
	// The next start of the game: PlayerPrefs read from their file again, a new PlayerManager.
	static PlayerManager restart()
	{
		PlayerPrefs.Reload();
		return new PlayerManager();
	}

	[Fact]
	public void ProgressIsSavedAndLoadedAtTheNextStart()
	{
		PlayerManager player = Global.instance.playerManager;
		player.changeMercenaries(3);
		// addSpec is true only for a spec not yet recorded; after the restart A01_2 and A01_1 both
		// count as known, while B01_2 is still new.
		Assert.True(player.achievementsProgress.addSpec(Turret.Type.A01_2));
		player.changeMercenaries(1);

		PlayerManager loaded = restart();

		Assert.Equal(4, loaded.antMercenariesCount);
		Assert.False(loaded.achievementsProgress.addSpec(Turret.Type.A01_2));
		Assert.False(loaded.achievementsProgress.addSpec(Turret.Type.A01_1));
		Assert.True(loaded.achievementsProgress.addSpec(Turret.Type.B01_2));
	}

	[Fact]
	public void AMissingOldOrUnreadableProfileGivesAFreshOne()
	{
		Global.instance.playerManager.changeMercenaries(5);
		string saved = PlayerPrefs.GetString("playerSave", "");

		// Setting the version element to 0 marks the save as old, so the 5 mercenaries are not
		// loaded.
		PlayerPrefs.SetString("playerSave", saved.Replace("<version>1</version>", "<version>0</version>"));
		PlayerPrefs.Save();
		Assert.Equal(0, restart().antMercenariesCount);

		PlayerPrefs.SetString("playerSave", "<PlayerSave><version>");
		PlayerPrefs.Save();
		Assert.Equal(0, restart().antMercenariesCount);
		Assert.Contains(Frames.Errors, e => e.StartsWith("Exception: System.InvalidOperationException"));
		Frames.Errors.Clear();

		PlayerPrefs.DeleteAll();
		PlayerManager fresh = restart();
		Assert.Equal(0, fresh.antMercenariesCount);
		Assert.Equal("king_sword_A", fresh.getUsedSwordSkill());
		Assert.Equal(new[] { "tr_mina", "tr_granata", null }, fresh.getTrapsInventory().ConvertAll(t => t == null ? null : t.type));
		Assert.False(fresh.findLevelSave(1).isHidden);
	}
}
