/*
 * End-to-end battle tests built on the Battle helper. They enter a level with chosen waves and
 * fences, advance time with Frames.Run and Frames.RunSeconds, and check the current state, the
 * scene's objects and the player's saved progress. They cover entering a level, waves walking and
 * dropping loot, winning, losing and restarting, pause and speed-up, the loading screen, and bugs
 * slowing before a corner.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests : GameTest
{
	BattleState battle { get { return States.State<BattleState>(); } }

	[Fact]
	public void EnteringALevelSetsUpTheBattle()
	{
		// A gears bag is bought before entering, so the start gears are the settings' 200 plus
		// 1000.
		Global.instance.playerManager.buyGears(2, 0);
		Battle.enter(2);
		Assert.Same(battle, States.Current);
		Assert.Equal(200 + 1000, battle.gears);
		King king = Object.FindObjectOfType<King>();
		Assert.Equal(Global.instance.playerManager.getUsedSwordLevelData().damage, king.charasteristics.attack);
		Assert.Equal(Global.instance.playerManager.getUsedArmorLevelData().protection, king.charasteristics.maxHitPoints);
		Assert.NotNull(king.GetComponent<KingAI>());
		Assert.Equal(2, Object.FindObjectsOfType<Guardian>().Length);
		Assert.Equal("tr_mina_lvl1", Battle.ui.trapButton0.data.type);
		Assert.Null(Battle.ui.trapButton2.data);

		Battle.next();
		Assert.True(Battle.ui.startBattleButton.gameObject.activeSelf);
	}

	static Unit[] bugs()
	{
		// Bugs are told apart from the king and fences by the "Monster" faction.
		return Object.FindObjectsOfType<Unit>().Where(u => u.faction == "Monster").ToArray();
	}

	[Fact]
	public void WavesOfBugsWalkTheirPathAndGiveLoot()
	{
		Battle.enter(2);
		Battle.next();
		Battle.ui.startBattleButton.onClick();
		Frames.Run(2);
		Unit bug = bugs().Single();
		Track track = bug.transform.parent.GetComponent<Track>();
		Assert.Single(battle.orientationSystem.getUnitsByFaction("Monster"));
		Assert.False(Global.instance.playerManager.isNewMonster("pers_s_b1"));
		Vector2 start = track.getPoint(0);
		Frames.RunSeconds(1f);
		Assert.True(((Vector2)bug.transform.position - start).magnitude > 0.2f);
		Assert.Equal("MoveToPoint", bug.GetComponent<PlayMakerFSM>().Fsm.ActiveStateName);

		Assert.True(Battle.ui.spawnWaveButton.gameObject.activeSelf);
		// Halfway through the pause between waves, calling the next wave early pays a bonus, which
		// the test accepts between 1 and maxGearsForPrespawn / 2 + 1.
		Frames.RunSeconds(Global.instance.pauseBetweenWaves / 2);
		int gears = battle.gears;
		Battle.ui.spawnWaveButton.SendMessage("OnClick");
		Assert.InRange(battle.gears - gears, 1, Global.instance.maxGearsForPrespawn / 2 + 1);

		Frames.Run(2);
		gears = battle.gears;
		Unit second = bugs().Single(b => b != bug);
		// A turret kill pays the bug's loot at once. Its animation event then removes it on the
		// next frame, and Unity's == makes the destroyed unit equal null.
		second.makeDamage(1000, Unit.DamageType.Type1, false, Unit.AttackerType.Turret, "turret");
		Assert.True(second.isDead());
		Assert.Equal(gears + second.charasteristics.loot, battle.gears);
		second.onAnimationEvent();
		Frames.Run(1);
		Assert.True(second == null);

		// Fifteen seconds later the first bug is gone as well.
		Frames.RunSeconds(15f);
		Assert.True(bug == null);
	}

	[Fact]
	public void WinningRecordsTheLevelAndShowsTheWinWindow()
	{
		Battle.enter(4, 0, new[] { new[] { "pers_s_b1" } });
		Battle.next();
		Battle.ui.startBattleButton.onClick();
		Frames.Run(2);
		Unit bug = bugs().Single();
		// Thirty damage to the king before the only bug dies costs one star, so the win has 2. The
		// reward gold asserted is twice getLevelReward(4, 2, 0), level 5 is unlocked and the
		// new-trap popup waits for the map.
		Object.FindObjectOfType<King>().makeDamage(30, Unit.DamageType.Type1, false, Unit.AttackerType.Monster, bug.name);
		bug.makeDamage(1000, Unit.DamageType.Type1, false, Unit.AttackerType.Turret, "turret");
		bug.onAnimationEvent();
		Frames.RunSeconds(1.5f);

		PBattleWinState win = States.State<PBattleWinState>();
		Assert.Same(win, States.Current);
		Assert.Equal(2, win.stars);
		LevelSave save = Global.instance.playerManager.findLevelSave(4);
		Assert.Equal(2, save.findOrCreateMode(0).stars);
		Assert.False(Global.instance.playerManager.findLevelSave(5).isHidden);
		Assert.Equal(win.rewardGold, Global.instance.playerManager.getLevelReward(4, 2, 0) * 2);
		Assert.Same(States.State<PNewTrapState>(), States.State<MapState>().popupOnEnter);
		Assert.Equal("tr_pauk", States.State<PNewTrapState>().trapData.type);

		Battle.ui.winWindow.onExitClick();
		Assert.Same(States.State<MapState>(), States.State<SimpleLoadingState>().stateToLoad);
	}

	[Fact]
	public void ALevelWithoutFencesKeepsThreeStarsThroughALightHit()
	{
		// With no fences, a one-point hit still leaves three stars.
		Battle.enter(4, 0, null, null, 0);
		Battle.next();
		Object.FindObjectOfType<King>().makeDamage(1, Unit.DamageType.Type1, false, Unit.AttackerType.Monster, "bug");
		Assert.Equal(3, battle.stars);
	}


	[Fact]
	public void TheKingsDeathOffersAPotionThenLoses()
	{
		King king = Battle.start();
		// losesCount is set above losesTier before this loss, and the exit from the lose window
		// then finds showTipAfterLose set.
		Global.instance.losesCount = 1 + Global.instance.losesTier;
		king.makeDamage(100000, Unit.DamageType.Type1, false, Unit.AttackerType.Monster, "bug");
		Assert.Equal("Death", king.GetComponent<PlayMakerFSM>().Fsm.ActiveStateName);
		Assert.True(king.isDead());
		Assert.Same(States.State<PBeforeFailState>(), States.Current);

		// Even with time scale 0, the wait before the loss elapses and the lose window opens.
		Time.timeScale = 0;
		Frames.RunSeconds(Global.instance.pauseBeforeLose + 0.2f);
		Assert.Same(States.State<PBattleLoseState>(), States.Current);
		Assert.True(Battle.ui.loseWindow.gameObject.activeSelf);

		Battle.ui.loseWindow.onExitClick();
		Assert.True(States.State<MapState>().showTipAfterLose);
		Assert.Same(States.State<MapState>(), States.State<SimpleLoadingState>().stateToLoad);
	}

	[Fact]
	public void RestartFromTheLoseWindowReentersTheBattle()
	{
		King king = Battle.start();
		king.makeDamage(100000, Unit.DamageType.Type1, false, Unit.AttackerType.Monster, "bug");
		States.State<PBeforeFailState>().onCloseClick();
		Assert.Same(States.State<PBattleLoseState>(), States.Current);

		Battle.ui.loseWindow.onRestartClick();
		Assert.Same(States.State<BattleState>(), States.State<BattleLoadingState>().stateToLoad);
		Assert.Same(States.State<BattleLoadingState>(), States.Current);
	}

	[Fact]
	public void PauseStopsTimeAndSpeedUpDoublesIt()
	{
		Battle.start();
		UIToggle speed = Battle.ui.speedupButton;
		// The toggle's handler is wired here, the way the scene would wire it.
		speed.onChange.Add(new EventDelegate(Battle.ui, "onSpeedUpClick"));
		speed.value = true;
		Assert.Equal(2f, Time.timeScale);
		speed.value = false;
		Assert.Equal(Global.instance.defaultGameSpeed, Time.timeScale);

		battle.onPauseClick();
		Assert.Same(States.State<PPauseState>(), States.Current);
		Assert.Equal(0f, Time.timeScale);
		Vector3 bug = bugs().Single().transform.position;
		// Ten frames at time scale 0 leave the bug where it was.
		Frames.Run(10);
		Assert.Equal(bug, bugs().Single().transform.position);

		States.State<PPauseState>().onResumeBattle();
		Assert.Same(battle, States.Current);
		Assert.Equal(Global.instance.defaultGameSpeed, Time.timeScale);

		battle.onPauseClick();
		States.State<PPauseState>().onExitBattle();
		Assert.Same(States.State<MapState>(), States.State<SimpleLoadingState>().stateToLoad);
	}

	[Fact]
	public void BattleLoadingScreenFillsUpThenWaitsForNext()
	{
		Global.instance.playerManager.tutorial.tutorIsActive = false;
		Battle.enter(1);
		UIPanel scroll = Battle.loading.anim.scrollPanel;
		float full = scroll.GetViewSize().x;
		Assert.Same(battle, States.Current);
		Assert.False(Battle.loading.button.gameObject.activeSelf);
		// Just after entering, the scroll has filled at most 10 steps of maxStep, so its offset is
		// still near -full / 4. After 15 frames it has reached 0 and Next shows.
		Assert.InRange(scroll.clipOffset.x, -full * 0.25f - 1, -full * 0.25f * (1 - 10 * States.State<BattleLoadingState>().maxStep) + 1);

		Frames.Run(15);
		Assert.Equal(0f, scroll.clipOffset.x);
		Assert.True(Battle.loading.button.gameObject.activeSelf);
		Assert.False(Battle.ui.startBattleButton.gameObject.activeSelf);

		Battle.loading.onNextClick();
		Frames.Run(1);
		// Next destroys the loading screen. On level 1 a dialog follows, and the start button
		// shows only after it is skipped.
		Assert.True(Battle.loading == null);
		Assert.Same(States.State<PDialogState>(), States.Current);
		States.State<PDialogState>().onSkipClick();
		Assert.Same(battle, States.Current);
		Assert.True(Battle.ui.startBattleButton.gameObject.activeSelf);
	}

	[Fact]
	public void BugsSlowDownBeforeACorner()
	{
		Battle.enter(2);
		Battle.next();
		WavePath path = Object.FindObjectOfType<WavePath>();
		// Spawned at x 1.8 on the straight part and at x 1.02 just before the corner at (1,0).
		// After one frame the first moves at full speed and the second is slowed.
		Unit straight = Utils.spawnUnit(Resources.Load<GameObject>("bugs/pers_s_b1"), "Monster", new Vector2(1.8f, 0), path).GetComponent<Unit>();
		Unit corner = Utils.spawnUnit(Resources.Load<GameObject>("bugs/pers_s_b1"), "Monster", new Vector2(1.02f, 0), path).GetComponent<Unit>();
		foreach (Unit bug in new[] { straight, corner })
		{
			bug.GetComponent<Monster>().init(bug, path.baseTrack, bug.transform.position);
		}
		Frames.Run(1);
		Assert.Equal(straight.charasteristics.speed, straight.charasteristics.stats.__movingSpeed);
		Assert.True(corner.charasteristics.stats.__movingSpeed < corner.charasteristics.speed);
	}
}
