using System.Linq;
using UnityEngine;
using Xunit;

public class AnthillTests : GameTest
{
	AnthillController hub;
	PlayerManager player = Global.instance.playerManager;

	public AnthillTests()
	{
		Frames.OpenScene("anthill");
		hub = Scenes.anthill();
	}

	static GameObject preview(string prefix)
	{
		return Object.FindObjectsOfType<Unit>().Select(u => u.gameObject).First(g => g.name.StartsWith(prefix));
	}

	[Fact]
	public void HubShowsThePreviewsAndOpensThePopups()
	{
		States.Change<AnthillState>();
		Assert.True(player.tutorial.anthillWasOpened);
		GameObject king = preview("king_s1a1");
		Assert.Equal(player.getUsedArmorLevelData().protection, king.GetComponent<Unit>().charasteristics.maxHitPoints);
		Assert.Equal(player.getUsedSwordLevelData().damage, king.GetComponent<Unit>().charasteristics.attack);
		Assert.NotNull(preview("gate_king_fence_A_1"));

		hub.showBank();
		Assert.Same(States.State<PBankState>(), States.Current);
		hub.onDoneClick();
		hub.showTurrets();
		Assert.Same(States.State<PTowersUpgradeState>(), States.Current);
		States.Pop();
		hub.showTraps();
		Assert.Same(States.State<PTrapsState>(), States.Current);
		States.Pop();
		hub.showSkills();
		Assert.Same(States.State<PKingUpgradeState>(), States.Current);
		States.Pop();
		Assert.Same(States.State<AnthillState>(), States.Current);
	}

	[Fact]
	public void PopupOnEnterIsPushedAndANewSwordRebuildsTheKing()
	{
		player.completeLevel(1, 0, 3, 10000);
		States.State<AnthillState>().popupOnEnter = States.State<PKingUpgradeState>();
		States.Change<AnthillState>();
		Frames.Run(1);
		Assert.Same(States.State<PKingUpgradeState>(), States.Current);

		States.State<PKingUpgradeState>().buySkill(Global.instance.findKingSwordData("king_sword_B"));
		Frames.Run(1);
		Assert.Equal("king_sword_B", player.getUsedSwordSkill());
		King[] hubKings = Object.FindObjectsOfType<King>().Where(k => k.transform.parent == null).ToArray();
		Assert.Equal("king_s2a1", Assert.Single(hubKings).name);

		States.State<PKingUpgradeState>().buySkill(Global.instance.findKingFenceData("king_fence_B"));
		Frames.Run(1);
		Unit[] hubFences = Object.FindObjectsOfType<Unit>().Where(u => !(u is King) && u.transform.parent == null).ToArray();
		Assert.Equal("gate_king_fence_B_1", Assert.Single(hubFences).name);
	}

	[Fact]
	public void KingUpgradesBuyRaiseAndEquip()
	{
		player.completeLevel(1, 0, 3, 3000);
		States.Change<AnthillState>();
		Frames.Run(1);
		hub.showSkills();
		KingUpgradesWindow window = hub.GetComponent<KingUpgradesWindow>();
		Assert.Equal(Global.instance.kingSwordsDB.Count, window.attackGrid.childCount);
		Assert.Equal("king_sword_A", window.attackGrid.GetChild(0).GetComponent<KingSwordSkillListItem>().getSwordData.type);

		int gold = player.goldCount;
		window.progressIcon2.GetComponent<UIToggle>().value = true;
		window.onUpgradeClick();
		Assert.Equal(gold - Global.instance.kingSwordsDB[0].level2GoldCost, player.goldCount);
		Assert.Equal(2, player.getSwordSave("king_sword_A").level);
		window.progressIcon3.GetComponent<UIToggle>().value = true;
		window.onUpgradeClick();
		Assert.Equal(3, player.getSwordSave("king_sword_A").level);
		gold = player.goldCount;
		window.onUpgradeClick();
		Assert.Equal(3, player.getSwordSave("king_sword_A").level);
		Assert.Equal(gold, player.goldCount);

		KingSwordData swordC = Global.instance.findKingSwordData("king_sword_C");
		Assert.False(player.upgradeSkill(swordC));
		player.completeLevel(2, 0, 3, 20000);
		Assert.True(player.upgradeSkill(swordC));
		Assert.False(player.isActualSkillUpgrade(Global.instance.findKingSwordData("king_sword_B")));
	}

	[Fact]
	public void TrapsUpgradeEquipAndTheInventoryHoldsThree()
	{
		player.completeLevel(1, 0, 3, 10000);
		States.Change<AnthillState>();
		TrapsWindow window = hub.GetComponent<TrapsWindow>();
		TrapData mine = Global.instance.findTrapData("tr_mina");
		States.State<PTrapsState>().openAtTrap = mine;
		hub.showTraps();
		Assert.Equal(Global.instance.trapsDB.Count, window.grid.childCount);
		Assert.True(window.grid.GetChild(0).GetComponent<UIToggle>().value);

		int gold = player.goldCount;
		States.State<PTrapsState>().upgradeTrap(mine);
		Assert.Equal(gold - mine.level2GoldCost, player.goldCount);
		Assert.Equal(2, player.findTrapSave("tr_mina").level);

		TrapInInventorySave slot = player.findTrapInInventorySave("tr_mina");
		States.State<PTrapsState>().changeTrapInInventory(player.findTrapSave("tr_mina"), 2);
		Assert.Equal(2, slot.level);
		States.State<PTrapsState>().removeTrapFromInventory(slot);
		Assert.Null(player.findTrapInInventorySave("tr_mina"));
		States.State<PTrapsState>().setTrapToInventory(player.findTrapSave("tr_mina"), 2);
		Assert.NotNull(player.findTrapInInventorySave("tr_mina"));
		player.unlockTrap("tr_pauk");
		Assert.Equal(3, player.getTrapsInventory().Count(t => t != null));
		player.unlockTrap("tr_boloto");
		Assert.Null(player.findTrapInInventorySave("tr_boloto"));
	}

	[Fact]
	public void NewTrapPopupViewsTheTrapInTheAnthillThenAsksForARating()
	{
		Frames.OpenScene("map");
		Scenes.map();
		Scene.make<NewTrapGUI>().window.gameObject.SetActive(false);
		Scene.make<RateGUI>();
		States.Change<MapState>();
		PNewTrapState popup = States.State<PNewTrapState>();
		popup.trapData = Global.instance.findTrapData("tr_pauk");
		States.Push(popup);
		NewTrapWindow window = Object.FindObjectOfType<NewTrapWindow>();
		Assert.Equal(LocDB.Get("#tr_pauk_lvl1_desc"), window.descLabel.text);

		popup.onCloseClick();
		Assert.Same(States.State<PRateState>(), States.Current);
		States.Pop();

		States.Push(popup);
		popup.onViewClick();
		Assert.Same(States.State<PTrapsState>(), States.State<AnthillState>().popupOnEnter);
		Assert.Same(popup.trapData, States.State<PTrapsState>().openAtTrap);
		Assert.Same(States.State<PRateState>(), States.State<MapState>().popupOnEnter);
	}

	[Fact]
	public void TurretUpgradesCostCrystalsNeedTheLevelBeforeAndReset()
	{
		player.completeLevel(1, 0, 3, 0);
		int crystals = player.crystalsCount;
		States.Change<AnthillState>();
		Frames.Run(1);
		hub.showTurrets();
		Frames.Run(1);
		UpgradesWindow window = Object.FindObjectOfType<UpgradesWindow>();
		UpgradeTurretButton first = window.buttons[0], second = window.buttons[1];
		Assert.Equal(UpgradeTurretButton.State.Available, first.state);
		Assert.Equal(UpgradeTurretButton.State.Unavailable, second.state);

		Assert.False(player.canBuyTurretUpgrade(second.type));
		window.onBuyClick();
		Assert.Equal(crystals - 3, player.crystalsCount);
		Assert.Equal(UpgradeTurretButton.State.Bought, first.state);
		Assert.Equal(UpgradeTurretButton.State.AvailableNoMoney, second.state);
		Assert.Equal(90, player.getTurretBuyCost(Turret.Type.A01_1, 100));
		Assert.Equal(100, player.getTurretBuyCost(Turret.Type.A02_1, 100));

		window.onResetClick();
		Assert.Equal(crystals, player.crystalsCount);
		Assert.Equal(100, player.getTurretBuyCost(Turret.Type.A01_1, 100));
	}

	[Fact]
	public void EncyclopediaShowsTheBugsMetAndTheUnlockedTurrets()
	{
		player.addEncounteredMonster("pers_s_b1");
		States.Change<AnthillState>();
		Frames.Run(1);
		hub.showEncyclopedia();
		EncyclopediaWindow window = Object.FindObjectOfType<EncyclopediaWindow>();
		EncyclopediaBugsWindow bugs = window.bugsPanel;
		Assert.Equal(LocDB.Get("#pers_s_b1"), bugs.bugTitle.text);
		Assert.Equal("30", bugs.healthLabel.text);
		EncyclopediaBugListItem unmet = bugs.GetComponentsInChildren<EncyclopediaBugListItem>().Single(i => i.bugType == "pers_s_a1");
		Assert.False(unmet.GetComponent<BoxCollider>().enabled);
		// Met later, the bug can be picked at the next opening.
		player.addEncounteredMonster("pers_s_a1");
		States.Pop();
		hub.showEncyclopedia();
		Assert.True(unmet.GetComponent<BoxCollider>().enabled);

		EncyclopediaTurretsWindow turrets = window.turretsPanel;
		EncyclopediaTurretButton locked = turrets.GetComponentsInChildren<EncyclopediaTurretButton>(true).Single(b => b.type == Turret.Type.A02_1);
		Assert.True(locked.block.activeSelf);
		Assert.Equal(LocDB.Get("#turret_A01_1"), turrets.turretTitle.text);
		Assert.Equal("10", turrets.attackLabel.text);
		turrets.rightTurretToggle.value = true;
		Assert.Equal(LocDB.Get("#turret_A01_2"), turrets.turretTitle.text);

		turrets.onDetailsClick();
		Assert.Same(States.State<PTutorialState>(), States.Current);
	}
}
