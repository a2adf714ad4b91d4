/*
 * Checks the tutorial hints on the map, in the anthill and in the first battle. Each check reads
 * the text of every TutorialHint under a manager's panel and compares it with localized strings
 * from LocDB. The tests move through the tutorial with screen actions and the player's progress
 * set by completeLevel, waiting about 0.6 s where the hints change. Some steps also check the
 * analytics event reported for that step.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TutorialTests : GameTest
{
	static string[] hints(TutorialManager manager)
	{
		return manager.tutorialPanel.GetComponentsInChildren<TutorialHint>().Select(h => h.text.text).ToArray();
	}

	static bool reported(int step)
	{
		// Steps are reported as completeTutor: followed by the step plus one in two digits; for
		// example, step 0 is reported as completeTutor:01.
		return GameAnalyticsSDK.GameAnalytics.events.Contains("completeTutor:" + (step + 1).ToString("00"));
	}

	[Fact]
	public void MapPointsAtTheFirstFlagThenTheStartThenTheAnthill()
	{
		Frames.OpenScene("map");
		MapGUI gui = Scenes.map();
		MapTutorialManager map = gui.mapTutorial;
		States.Change<MapState>();
		Assert.Equal(new[] { LocDB.Get("#hint_start_battle") }, hints(map));

		States.State<MapState>().onFlagClick(1);
		Assert.True(reported(TutorialManager.MAP_SELECT_FLAG));
		// The hints change only after a short wait, 0.6 s here.
		Frames.RunSeconds(0.6f);
		Assert.Equal(new[] { LocDB.Get("#hint_select_difficulty") }, hints(map));

		Object.FindObjectOfType<SelectDifficultyGUI>().window.onCancelClick();
		Frames.RunSeconds(0.6f);
		Assert.Equal(new[] { LocDB.Get("#hint_start_battle") }, hints(map));

		// Once level 1 is completed, the reloaded map points the player at the anthill.
		Global.instance.playerManager.completeLevel(1, 0, 3, 100);
		Scenes.load(() => States.Change<MapState>(true), () => Scenes.map());
		Assert.Equal(new[] { LocDB.Get("#hint_go_to_anthill") }, hints(Object.FindObjectOfType<MapGUI>().mapTutorial));
	}

	[Fact]
	public void AnthillFirstVisitShowsTheItemHintsThenTheArmorHint()
	{
		Global.instance.playerManager.completeLevel(1, 0, 3, 100);
		Frames.OpenScene("anthill");
		AnthillController hub = Scenes.anthill();
		States.Change<AnthillState>();
		Frames.Run(1);
		AnthillTutorialManager anthill = hub.anthillTutorail;
		Assert.Equal(new[] { LocDB.Get("#hint_go_to_upgrades") }, hints(anthill));

		hub.showSkills();
		Frames.RunSeconds(0.6f);
		// The first visit to the skills screen shows three hints at once, in this order.
		Assert.Equal(new[] { LocDB.Get("#hint_items_list"), LocDB.Get("#hint_item_upgrades"), LocDB.Get("#hint_items_equipped") }, hints(anthill));
		States.Pop();
		// Popping back and waiting 6 s lets those hints finish before the second visit.
		Frames.RunSeconds(6f);

		hub.showSkills();
		Assert.Equal(new[] { LocDB.Get("#hint_items_armor") }, hints(anthill));
		// skillsWasOpened counts both visits.
		Assert.Equal(2, Global.instance.playerManager.tutorial.skillsWasOpened);
	}

	[Fact]
	public void FirstBattleShowsTheTurretComicsAndGuidesTheFirstTurrets()
	{
		Battle.enter(1);
		Battle.next();
		// Skipping the dialog goes straight to the tutorial state with the comics.
		States.State<PDialogState>().onSkipClick();
		Assert.Same(States.State<PTutorialState>(), States.Current);
		TutorialComics comics = Object.FindObjectOfType<TutorialComics>();
		Assert.Equal(LocDB.Get("#tut_img1_traps_desc"), comics.description.text);
		// The OK button is shown only on the last page, the turret page.
		Assert.False(comics.okButton.activeSelf);
		comics.onNextClick();
		Frames.Run(1);
		comics = Object.FindObjectOfType<TutorialComics>();
		Assert.Equal(LocDB.Get("#tut_img1_turret_A01_1_desc"), comics.description.text);
		Assert.True(comics.okButton.activeSelf);
		comics.onNextClick();
		Assert.Same(States.State<BattleState>(), States.Current);
		Assert.True(reported(TutorialManager.BATTLE_TRAPS));
		Assert.True(Global.instance.playerManager.tutorial.trapTutorialShowed);

		BattleTutorialGUI guide = Battle.ui.battleTutorial;
		Assert.Equal(new[] { LocDB.Get("#hint_build_turret") }, hints(guide));
		TurretPlace first = GameObject.Find("TurretPlace1").GetComponent<TurretPlace>();
		States.State<BattleState>().buildTurret(first, Resources.Load<GameObject>("turrets/A01_1"));
		Frames.RunSeconds(0.5f);
		// The construction's build animation event is fired by hand to finish the turret.
		Object.FindObjectOfType<TurretConstruction>().onAnimBuild();
		Frames.RunSeconds(0.6f);
		Assert.Equal(new[] { LocDB.Get("#hint_build_turret2") }, hints(guide));
	}
}
