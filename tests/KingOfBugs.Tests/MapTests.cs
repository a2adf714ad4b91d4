/*
 * Tests the map screen. The constructor opens the map scene and builds its GUI. The tests drive
 * MapState through flags, buttons and the popup states it pushes: difficulty choice, story dialog
 * and the PDagoba advisors. A leaving action is checked through the stateToLoad of
 * SimpleLoadingState or BattleLoadingState, not through the current state. completeLevel adds
 * progress beforehand where a test needs captured levels.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MapTests : GameTest
{
	MapGUI gui;

	public MapTests()
	{
		Frames.OpenScene("map");
		gui = Scenes.map();
	}

	/// <summary>
	/// GetComponentsInChildren(true) includes inactive flags, so hidden flags can be checked too.
	/// First throws if no flag has the id.
	/// </summary>
	static MapFlag flag(int id)
	{
		return Object.FindObjectOfType<FlagsController>().GetComponentsInChildren<MapFlag>(true).First(f => f.id == id);
	}

	[Fact]
	public void MapShowsTheProgressAndLeadsOn()
	{
		// The fog is switched off first, so the assert proves that entering MapState turns it on.
		gui.mapScroller.fogOfWar2.SetActive(false);
		States.Change<MapState>();
		Assert.True(gui.mapScroller.fogOfWar2.activeSelf);
		// 1.5 simulated seconds pass before the panels and flags are read.
		Frames.RunSeconds(1.5f);

		Assert.Equal(Global.instance.playerManager.goldCount.ToString(), gui.topPanel.moneyCount.text);
		// The ants label updates right after the count changes, with no frame run in between.
		Global.instance.playerManager.changeMercenaries(2);
		Assert.Equal("2", gui.topPanel.antsCount.text);
		// On a fresh profile the anthill and shop buttons are hidden, flag 1 is active and flag 2
		// is hidden.
		Assert.False(gui.anthillButton.gameObject.activeSelf);
		Assert.False(gui.shopButton.gameObject.activeSelf);
		Assert.Equal(MapFlag.FlagState.Active, flag(1).currentState);
		Assert.Equal("karta_flag_red", flag(1).flagImg.spriteName);
		Assert.False(flag(2).gameObject.activeSelf);

		gui.onExitClick();
		Assert.Same(States.State<MainMenuState>(), States.State<SimpleLoadingState>().stateToLoad);
	}

	[Fact]
	public void CapturedLevelsShowTheirStarsAndOpenTheAnthill()
	{
		Global.instance.playerManager.completeLevel(1, 0, 2, 100);
		// With popupOnEnter set, entering the map pushes the dialog on top. Pop returns to the
		// map.
		States.State<MapState>().popupOnEnter = States.State<PDialogState>();
		States.State<PDialogState>().dialogData = Global.instance.findDialog(DialogData.DialogTime.BeforeBattle, 1);
		States.Change<MapState>();
		Assert.Same(States.State<PDialogState>(), States.Current);
		States.Pop();
		Frames.RunSeconds(1.5f);

		Assert.True(gui.anthillButton.gameObject.activeSelf);
		Assert.Equal(MapFlag.FlagState.Captured, flag(1).currentState);
		Assert.Equal("karta_flag_kr5", flag(1).icon.spriteName);
		Assert.Equal(MapFlag.FlagState.Active, flag(2).currentState);

		States.State<MapState>().onAnthillClick();
		Assert.Same(States.State<AnthillState>(), States.State<SimpleLoadingState>().stateToLoad);
	}

	[Fact]
	public void FlagOpensTheDifficultyChoiceAndOkGoesToBattle()
	{
		States.Change<MapState>();
		Frames.RunSeconds(1.5f);
		SelectDifficultyWindow window = Object.FindObjectOfType<SelectDifficultyGUI>().window;

		// Sending OnPress reaches the flag the same way a press on it would.
		flag(1).gameObject.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		Assert.Same(States.State<PStateSelectDifficulty>(), States.Current);
		Assert.Equal(Global.instance.playerManager.getLevelReward(1, 3, 0).ToString(), window.bttn1.goldCount.text);
		// The second difficulty button is locked and the first is toggled on, with difficulty 0.
		Assert.True(window.bttn2.lockPanel.activeSelf);
		Assert.True(window.bttn1.GetComponent<UIToggle>().value);
		Assert.Equal(0, States.State<PStateSelectDifficulty>().difficulty);

		window.onCancelClick();
		Assert.Same(States.State<MapState>(), States.Current);

		flag(1).gameObject.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		// OK on a level not yet captured shows the before-battle dialog. Skipping it leads to the
		// battle loading for level 1.
		window.onOKClick();
		Assert.Same(States.State<PDialogState>(), States.Current);
		Assert.Equal(1, States.State<BattleState>().levelToLoad);
		States.State<PDialogState>().onSkipClick();
		Assert.Same(States.State<BattleState>(), States.State<BattleLoadingState>().stateToLoad);
	}

	[Fact]
	public void HardModeSkipsTheStoryDialog()
	{
		// Once level 1 is completed with these arguments, the second difficulty unlocks. The
		// toggles exclude each other, and choosing it goes straight to battle loading at
		// difficultyLevel 1 with no dialog.
		Global.instance.playerManager.completeLevel(1, 0, 3, 100);
		States.Change<MapState>();
		States.State<MapState>().onFlagClick(1);
		SelectDifficultyWindow window = Object.FindObjectOfType<SelectDifficultyGUI>().window;
		Assert.False(window.bttn2.lockPanel.activeSelf);

		window.bttn2.GetComponent<UIToggle>().value = true;
		Assert.False(window.bttn1.GetComponent<UIToggle>().value);
		window.onOKClick();

		Assert.Equal(1, States.State<BattleState>().difficultyLevel);
		Assert.Same(States.State<BattleState>(), States.State<BattleLoadingState>().stateToLoad);
	}

	[Fact]
	public void DialogTypesEachReplyOnItsSideAndEndsWithSkip()
	{
		DialogData dialog = Global.instance.findDialog(DialogData.DialogTime.BeforeBattle, 1);
		bool skipped = false;
		PDialogState state = States.State<PDialogState>();
		state.dialogData = dialog;
		state.onSkip = () => skipped = true;
		States.Push<PDialogState>();
		DialogWindow window = Object.FindObjectOfType<DialogWindow>();

		Assert.True(window.left.activeSelf);
		Assert.False(window.right.activeSelf);
		Assert.Equal(LocDB.Get("#char_king"), window.leftChar.text);
		// The label starts empty and holds the first reply's full text after 2 simulated seconds.
		Assert.Equal("", window.leftLabel.text);
		Frames.RunSeconds(2f);
		Assert.Equal(LocDB.Get(dialog.replies[0].text), window.leftLabel.text);

		// Next moves the dialog to the right side with the corporal's name; only the second Next
		// calls onSkip.
		state.onNextClick();
		Assert.True(window.right.activeSelf);
		Assert.False(window.left.activeSelf);
		Assert.Equal(LocDB.Get("#char_corporal"), window.rightChar.text);
		Assert.False(skipped);

		state.onNextClick();
		Assert.True(skipped);
	}

	[Fact]
	public void AfterLossesTheMapPushesAnAdvisorNotShownBefore()
	{
		MapState map = States.State<MapState>();
		var shown = new System.Collections.Generic.List<BaseState>();
		// Each round sets showTipAfterLose and reloads the map scene into MapState with the
		// argument true, which pushes a PDagobaState. Each pushed state must differ from those
		// already shown, and Cancel returns to the same map instance.
		for (int i = 0; i < 2; ++i)
		{
			map.showTipAfterLose = true;
			Scenes.load(() => States.Change<MapState>(true), () => Scenes.map());
			Assert.IsAssignableFrom<PDagobaState>(States.Current);
			Assert.DoesNotContain(States.Current, shown);
			shown.Add(States.Current);
			((PDagobaState)States.Current).onCancelClick();
			Assert.Same(map, States.Current);
		}
		Assert.Contains(States.State<PDagobaTipsState>(), shown);
		Assert.Contains(States.State<PDagobaFlagsState>(), shown);
	}

	[Fact]
	public void EachAdvisorLeadsToTheAnthillPopupItRecommends()
	{
		States.Change<MapState>();
		// Each advisor's OK sets the anthill's popupOnEnter to the anthill popup it recommends,
		// before changing state.
		States.Push<PDagobaTurretsState>();
		Assert.NotNull(Object.FindObjectOfType<DagobaTurretsWindow>());
		States.State<PDagobaTurretsState>().onOkClick();
		Assert.Same(States.State<PTowersUpgradeState>(), States.State<AnthillState>().popupOnEnter);

		States.Change<MapState>();
		States.Push<PDagobaAntsState>();
		DagobaAntsWindow ants = Object.FindObjectOfType<DagobaAntsWindow>();
		Assert.Equal("$0.99", ants.ants2.priceText.text);
		States.State<PDagobaAntsState>().onOkClick();
		Assert.Same(States.State<PBankState>(), States.State<AnthillState>().popupOnEnter);

		// Level 1 is completed before the king-traps advisor is opened, and its Armor choice opens
		// the king upgrade on the Armor tab.
		Global.instance.playerManager.completeLevel(1, 0, 3, 5000);
		States.Change<MapState>();
		States.Push<PDagobaKingTrapsState>();
		States.State<PDagobaKingTrapsState>().onBuySkillClick(KingUpgradesWindow.SkillType.Armor);
		Assert.Same(States.State<PKingUpgradeState>(), States.State<AnthillState>().popupOnEnter);
		Assert.Equal(KingUpgradesWindow.SkillType.Armor, States.State<PKingUpgradeState>().tabType);

		States.Change<MapState>();
		States.Push<PDagobaTipsState>();
		States.State<PDagobaTipsState>().onFBClick();
		Assert.Equal("https://m.facebook.com/examplegamepage", Application.openedUrls.Last());
	}

	[Fact]
	public void RecommendedItemIsOfferedBeforeTheNewestLevel()
	{
		PlayerManager player = Global.instance.playerManager;
		player.completeLevel(1, 0, 3, 100);
		player.completeLevel(2, 0, 3, 100);
		States.Change<MapState>();
		States.State<MapState>().onFlagClick(3);
		Object.FindObjectOfType<SelectDifficultyGUI>().window.onOKClick();

		// States.State returns one instance per type, so the dagoba read here is the same state
		// that is pushed again later in this test.
		PDagobaKingState dagoba = States.State<PDagobaKingState>();
		// After levels 1 and 2, OK on flag 3 shows the recommended item before any battle. Cancel
		// still loads level 3, while OK opens the anthill's king upgrade on the Sword tab.
		Assert.Same(dagoba, States.Current);
		Assert.Equal("king_sword_B", dagoba.recommendedItem.sword.type);
		DagobaKingWindow window = Object.FindObjectOfType<DagobaKingWindow>();
		Assert.Equal("Sword B, level 2", window.title.text);

		dagoba.onCancelClick();
		Assert.Equal(3, States.State<BattleState>().levelToLoad);
		Assert.Same(States.State<BattleState>(), States.State<BattleLoadingState>().stateToLoad);

		States.Change<MapState>();
		States.State<MapState>().onFlagClick(3);
		Object.FindObjectOfType<SelectDifficultyGUI>().window.onOKClick();
		dagoba.onOkClick();
		Assert.Same(States.State<PKingUpgradeState>(), States.State<AnthillState>().popupOnEnter);
		Assert.Equal(KingUpgradesWindow.SkillType.Sword, States.State<PKingUpgradeState>().tabType);
	}
}
