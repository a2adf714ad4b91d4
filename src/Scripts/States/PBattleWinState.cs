/*
 * Entered when a battle is won. Callers fill stars, difficulty and reward gold first; entering
 * plays the victory music and shows the win window with those values. Exiting stops the jackpot
 * effect, and restart or exit change to the battle or map state.
 */
using UnityEngine;

public class PBattleWinState : BaseState 
{
	[HideInInspector]
	public int stars;

	[HideInInspector]
	public int completedLevel;

	[HideInInspector]
	public int difficultyLevel;

	[HideInInspector]
	public int rewardGold;

	private WinWindowController winWindow;

	public override void  OnEnter ()
	{
		base.OnEnter ();
		AudioClip clip = Global.instance.resourcesCache.loadAudioClip("victory",AssetBundleType.music_common, true);
		if(clip!=null)
		{
			Global.instance.soundManager.playMusic(clip, false);
		}
		if(winWindow == null)
		{
			winWindow = BattleUI.instance.winWindow;
		}
		
		winWindow.show(stars, difficultyLevel, rewardGold);
	}
	
	public override void  OnExit ()
	{
		base.OnExit ();
		winWindow = null;
		BattleUI.instance.battleSFXManager.stopJackpotFX();
	}

	public override void OnUpdate ()
	{
	}

	public void restart()
	{
		States.Change<BattleState>(true);
	}

	public void exit()
	{
		States.Change<MapState>();
	}
}
