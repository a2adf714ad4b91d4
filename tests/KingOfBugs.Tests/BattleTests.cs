using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests : GameTest
{
	BattleState battle { get { return States.State<BattleState>(); } }

	[Fact]
	public void EnteringALevelSetsUpTheBattle()
	{
		Global.instance.playerManager.buyGears(2, 0);
		Battle.enter(2);
		Assert.Same(battle, States.Current);
		Assert.Equal(200 + 1000, battle.gears);
		King king = Object.FindObjectOfType<King>();
		Assert.Equal(Global.instance.playerManager.getUsedSwordLevelData().damage, king.charasteristics.attack);
		Assert.Equal(Global.instance.playerManager.getUsedArmorLevelData().protection, king.charasteristics.maxHitPoints);
		Assert.NotNull(king.GetComponent<KingAI>());
		Assert.NotNull(Object.FindObjectsOfType<Guardian>().Single());
		Assert.Equal("tr_mina_lvl1", Battle.ui.trapButton0.data.type);
		Assert.Null(Battle.ui.trapButton2.data);

		Battle.next();
		Assert.True(Battle.ui.startBattleButton.gameObject.activeSelf);
	}
}
