/*
 * Tests of purchases made during a battle through the buy and before-fail popups, each starting
 * from Battle.start(). A purchase's effect appears only after Unibiller.CompletePurchaseForTest
 * completes it. Where a first attempt fails, repeatPurchase() must start it again before
 * completion succeeds. The checks read the king, the current state and the player manager's saved
 * counts.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleBuyTests : GameTest
{
	BattleState battle { get { return States.State<BattleState>(); } }


	[Fact]
	public void PotionHealsTheKingAndCastsHisMagicOnlyWhenPaid()
	{
		King king = Battle.start();
		// Fifty damage first, so the heal shows as a change.
		king.makeDamage(50, Unit.DamageType.Type1, false, Unit.AttackerType.Monster, "bug");
		int hp = king.charasteristics.hitPoints;
		battle.onHPClick();
		PBattleBuyState buy = States.State<PBattleBuyState>();
		BuyConsumablesWindow window = Object.FindObjectOfType<BuyConsumablesWindow>();
		Assert.Same(buy, States.Current);
		Assert.True(window.pages[1].activeSelf);
		Assert.Equal("$0.99", window.healthCost.text);

		// The first attempt fails, so neither the king's hit points nor the open popup change.
		buy.onBuyHPClick();
		Frames.Run(1);
		Assert.Equal(hp, king.charasteristics.hitPoints);
		Assert.Same(buy, States.Current);

		// After the retry completes, the king is at full health, his graph is in UseMagic and the
		// popup has closed back to the battle.
		buy.repeatPurchase();
		Assert.True(Unibiller.CompletePurchaseForTest(Global.BATTLE_HP));
		Assert.Equal(king.charasteristics.maxHitPoints, king.charasteristics.hitPoints);
		Assert.Equal("UseMagic", king.GetComponent<PlayMakerFSM>().Fsm.ActiveStateName);
		Assert.Same(battle, States.Current);
	}

	[Fact]
	public void GearsBagAddsGearsAndIsRememberedForTheLevel()
	{
		Battle.start();
		int gears = battle.gears;
		battle.onGearsClick();
		States.State<PBattleBuyState>().onBuyGearsClick();
		Assert.True(Unibiller.CompletePurchaseForTest(Global.BATTLE_GEARS));
		Assert.Equal(gears + Global.BATTLE_GEARS_AMOUNT, battle.gears);
		// Counted for the arguments (2, 0), which match start()'s level 2 and enter()'s default
		// difficulty 0; for (2, 1) the count stays 0.
		Assert.Equal(1, Global.instance.playerManager.gearsBagBought(2, 0));
		Assert.Equal(0, Global.instance.playerManager.gearsBagBought(2, 1));
	}

	[Fact]
	public void BoughtAntCanBeActivatedAndCancelChangesNothing()
	{
		Battle.start();
		Assert.False(battle.canActivateAnt(3));
		battle.buyAnt();
		// Closing the popup buys nothing, so ant 3 still cannot be activated.
		States.State<PBattleBuyState>().onCloseWindow();
		Assert.Same(battle, States.Current);
		Assert.False(battle.canActivateAnt(3));

		battle.buyAnt();
		States.State<PBattleBuyState>().onBuyAnt1Click();
		Assert.True(Unibiller.CompletePurchaseForTest(Global.BATTLE_ANT));
		Assert.True(battle.canActivateAnt(3));
	}

	[Fact]
	public void BeforeFailPotionRevivesTheKing()
	{
		King king = Battle.start();
		// Enough damage to kill, which opens the before-fail popup. While that purchase is
		// pending, waiting a second past pauseBeforeLose does not bring the loss.
		king.makeDamage(100000, Unit.DamageType.Type1, false, Unit.AttackerType.Monster, "bug");
		Assert.Same(States.State<PBeforeFailState>(), States.Current);
		Object.FindObjectOfType<BeforeFailWindow>().onBuyClick();
		Frames.RunSeconds(Global.instance.pauseBeforeLose + 1);
		Assert.Same(States.State<PBeforeFailState>(), States.Current);

		States.State<PBeforeFailState>().repeatPurchase();
		Assert.True(Unibiller.CompletePurchaseForTest(Global.BATTLE_HP));
		Assert.Same(battle, States.Current);
		Assert.False(king.isDead());
		Assert.Equal(king.charasteristics.maxHitPoints, king.charasteristics.hitPoints);
	}
}
