using UnityEngine;
using Xunit;

public class BootTests : GameTest
{
	[Fact]
	public void FreshProfileIsEquippedSavedAndReadBack()
	{
		PlayerPrefs.DeleteAll();
		var fresh = new PlayerManager();

		Assert.Equal("king_sword_A", fresh.getUsedSwordSkill());
		Assert.Equal("king_armor_A", fresh.getUsedArmorSkill());
		Assert.Equal("king_fence_A", fresh.getUsedFenceSkill());
		Assert.Equal(new[] { "tr_mina", "tr_granata" }, fresh.getTrapsInventory().FindAll(t => t != null).ConvertAll(t => t.type));
		Assert.Null(fresh.getTrapsInventory()[2]);
		Assert.NotEqual("", PlayerPrefs.GetString("playerSave", ""));

		PlayerPrefs.Reload();
		var loaded = new PlayerManager();

		Assert.Equal("king_sword_A", loaded.getUsedSwordSkill());
		Assert.Equal("king_armor_A", loaded.getUsedArmorSkill());
		Assert.Equal("king_fence_A", loaded.getUsedFenceSkill());
		Assert.Equal(new[] { "tr_mina", "tr_granata", null }, loaded.getTrapsInventory().ConvertAll(t => t == null ? null : t.type));
		Assert.Equal(fresh.goldCount, loaded.goldCount);
		Assert.False(loaded.findLevelSave(1).isHidden);
	}
}
