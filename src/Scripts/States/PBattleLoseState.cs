/*
 * Entered when a battle is lost. It plays the game-over music, shows the lose window, counts the
 * loss in two counters and fires achievement updates. exit uses those counters to decide whether
 * the map shows an interstitial or a tip popup; restart changes back to the battle state.
 */
using UnityEngine;
using System;

public class PBattleLoseState : BaseState
{

    [NonSerialized]
    [HideInInspector]
    public int level;

	/// <summary>
	/// Counts entries of this state object and is not reset here, so the first-loss check in exit
	/// can match only once.
	/// </summary>
	private int loses = 0;

	LoseWindowController loseWindow;

    public override void  OnEnter ()
    {
		AudioClip clip = Global.instance.resourcesCache.loadAudioClip("game_over",AssetBundleType.music_common, true);
		if(clip!=null)
		{
			Global.instance.soundManager.playMusic(clip, false);
		}

		if(loseWindow == null)
		{
			loseWindow = BattleUI.instance.loseWindow;
			loseWindow.show();
		}

		loses++;

		Global.instance.losesCount++;

		AchievementsManager.loseLevel();
		AchievementsManager.turretDealDamageDispatch();
		AchievementsManager.enemyKilledDispatch();
		AchievementsManager.earnGearsDispatch();
    }

	public override void  OnExit ()
	{
		loseWindow = null;
	}

	public void restart()
	{
		States.Change<BattleState>(true);
	}

	public void exit()
	{
		if(loses == 1 && !PlayerManager.isPayingPlayer())
		{
			MapState mapState =  States.State<MapState>();
			mapState.showInterstitialOnEnter = true;
		}
		// The threshold rises with each tier: tier 0 needs 2 losses, tier 1 needs 3. Reaching it
		// raises the tier, zeroes the count and queues a tip on the map.
		if(Global.instance.losesCount >= 2 + Global.instance.losesTier)
		{
			Global.instance.losesTier++;
			Global.instance.losesCount = 0;
			States.State<MapState>().showTipAfterLose = true;
		}
		States.Change<MapState>();
	}
}
