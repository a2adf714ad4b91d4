/*
 * Plays random voice lines for game events. Each public handler passes its own name array and
 * chance to playSound. playSound rolls Random.value against the chance and picks one name
 * uniformly. It then loads the clip through Global.instance.resourcesCache from the music_common
 * bundle type and plays it on Global.instance.soundManager.
 */
using System;
using UnityEngine;


public class AntsShouts : MonoBehaviour
{
	/// <summary>
	/// Each event pairs a set of clip names with a chance from 0 to 1 of playing. Its array needs
	/// at least one name whenever its chance can pass.
	/// </summary>
	public string[] onStoneClickSoundNames;
	public float onStoneClickChance;

	public string[] onTurretSoldSoundNames;
	public float onTurretSoldChance;
	public string[] onTurretUpgradeBSoundNames;
	public float onTurretUpgradeBChance;
	public string[] onTurretUpgradeCDSoundNames;
	public float onTurretUpgradeCDChance;
	
	public string[] onAntPuttedIntoTurretSoundNames;
	public float onAntPuttedIntoTurretChance;
	
	public string[] onWaveStartedSoundNames;
	public float onWaveStartedChance;
	
	public string[] onWaveBeenWinnedSoundNames;
	public float onWaveBeenWinnedChance;
	
	public string[] onFenceCrashedSoundNames;
	public float onFenceCrashedChance;
	
	public string[] onTrapActivatedSoundNames;
	public float onTrapActivatedChance;
	
	public string[] onKingLowHPSoundNames;
	public float onKingLowHPChance;

	public void onTurretStoneClick()
	{
		playSound(onStoneClickSoundNames, onStoneClickChance);
	}

	public void onTurretRemove( )
	{
		playSound(onTurretSoldSoundNames, onTurretSoldChance);
	}

	public void onTurretBUpgrade( )
	{
		playSound(onTurretUpgradeBSoundNames, onTurretUpgradeBChance);
	}
	
	public void onTurretCDUpgrade( )
	{
		playSound(onTurretUpgradeCDSoundNames, onTurretUpgradeCDChance);
	}
	
	public void onAntPuttedIntoTurret( )
	{
		playSound(onAntPuttedIntoTurretSoundNames, onAntPuttedIntoTurretChance);
	}
	
	public void onWaveStarted( )
	{
		playSound(onWaveStartedSoundNames, onWaveStartedChance);
	}
	
	public void onWaveBeenWinned( )
	{
		playSound(onWaveBeenWinnedSoundNames, onWaveBeenWinnedChance);
	}
	
	public void onFenceCrashed( )
	{
		playSound(onFenceCrashedSoundNames, onFenceCrashedChance);
	}
	
	
	public void onTrapActivated()
	{
		playSound( onTrapActivatedSoundNames, onTrapActivatedChance);
	}
	
	public void onKingLowHP()
	{
		playSound(onKingLowHPSoundNames, onKingLowHPChance);
	}


    void playSound(string[] sounds, float chance)
    {
        // Random.value lies in 0..1 inclusive, so a chance of 1 always plays and 0.25 plays about
        // a quarter of the time.
        if (UnityEngine.Random.value <= chance)
        {
			// The integer Range excludes its upper bound, so each index from 0 to Length-1 is
			// equally likely.
			string rndSoundToPlay = sounds[UnityEngine.Random.Range(0, sounds.Length)];
			
			AudioClip ac = Global.instance.resourcesCache.loadAudioClip( rndSoundToPlay, 
			                                                             AssetBundleType.music_common, false);
    		// A clip missing from Resources is skipped here, after the cache has logged the error.
    		if( ac!=null)
    		{
        		Global.instance.soundManager.playSound( ac);
        	}
        }
    }  
}
