/*
 * Turns game events into platform achievements through Global.instance.achievementsHelper, after
 * initiate activates Google Play Games and signs the user in. Most hooks unlock or increment at
 * once. Kills, turret damage and gears are first summed in static counters; the matching Dispatch
 * method sends the sum and then zeroes the counter. Thresholds are tested with ==, so callers must
 * pass running totals on each event. MathScore turns raw amounts into whole achievement steps and
 * keeps the remainder between calls in a static residue.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms.GameCenter;
using GooglePlayGames;

public class AchievementsManager
{     	
	public AchievementsManager()	{	}

	/// <summary>
	/// Reports the sign-in result through onComplete on every path. It gives true at once when
	/// already signed in, false with no attempt when the network is unreachable, and otherwise the
	/// result of Authenticate.
	/// </summary>
	public static void initiate(Action<bool> onComplete)
	{
		PlayGamesPlatform.Activate();
		
		if(!Social.localUser.authenticated)
		{
			if(Application.internetReachability!=NetworkReachability.NotReachable)
			{
				Social.localUser.Authenticate(delegate(bool success) {
	
					Debug.Log("Play services authenticated : "+success);
					if( success)
			    	{
			    		// Turns on the default completion banner once sign-in has succeeded.
			    		GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true); 
			    	}
			    	onComplete( success);
				});
			}
			else
			{
				onComplete( false);
			}
		}
		else
		{
			onComplete( true);
		}	
	}	


	/// <summary>
	/// Kill count summed since the last enemyKilledDispatch.
	/// </summary>
	static int enemyKilledeAll = 0;
	public static void enemyKilled( string type)
	{
		// Every kill counts toward the total, whether or not it is a boss.
		enemyKilledeAll++;

		if( type=="pers_boss_01") 	Global.instance.achievementsHelper.unlockAch( "defeat_boss_1");
		if( type=="pers_boss_02") 	Global.instance.achievementsHelper.unlockAch( "defeat_boss_2");
		if( type=="pers_boss_03") 	Global.instance.achievementsHelper.unlockAch( "defeat_boss_3");
	}
	
	public static void enemyKilledDispatch()
	{
		// All four kill achievements receive the same batch. For example, 12 kills since the last
		// dispatch adds 12 to each one.
		Global.instance.achievementsHelper.incrementAch( "kill_enemy_1", enemyKilledeAll);
		Global.instance.achievementsHelper.incrementAch( "kill_enemy_2", enemyKilledeAll);
		Global.instance.achievementsHelper.incrementAch( "kill_enemy_3", enemyKilledeAll);
		Global.instance.achievementsHelper.incrementAch( "kill_enemy_4", enemyKilledeAll);
		enemyKilledeAll = 0;
	}


	public static void fenceKillsUnit()
	{
    	Global.instance.achievementsHelper.unlockAch( "fences_kill_unit");
    }
	
	public static void kingKillsUnit(int numOfKilledUnitInThisMission)
	{
		// Fires only when the count is exactly 50, so the caller must report after every kill. A
		// count that jumps past 50 never unlocks it.
		if( numOfKilledUnitInThisMission==50)
			Global.instance.achievementsHelper.unlockAch( "king_kills_at_level_3");
	}
	
	public static void trapKillsUnit( string trapType)
	{
		// Matches any trap type that contains this text, not only an exact name.
		if( trapType.IndexOf("tr_meteorit")!=-1)
			Global.instance.achievementsHelper.incrementAch( "kill_enemies_by_meteor_shower_3", 1);
	}


	static int turretsDealDamageAll = 0;
	public static void turretDealDamage(int amount)
	{
		turretsDealDamageAll += amount;
	}

	static float turretsDealDamageResidue = 0;
	public static void turretDealDamageDispatch()
	{
		// Sends one step per 100 damage. For example, 250 damage sends 2 and keeps 50 in
		// turretsDealDamageResidue for the next dispatch.
		Global.instance.achievementsHelper.incrementAch( "turrets_deal_damage_3", MathScore( turretsDealDamageAll, 100, ref turretsDealDamageResidue));
		turretsDealDamageAll = 0;
	}


	public static void fenceDealDamage(int amount)
	{
		Global.instance.achievementsHelper.incrementAch( "fences_deal_damage_1", amount);
	}

    public static void kingDealDamage(int amount)
    {
    	Global.instance.achievementsHelper.incrementAch( "king_deal_damage_1", amount);
    }
    


	public static void waveCalledEarly(int numberCalledEarlyInThisBattle, int totalWaves, float lastTime)
	{
    	Global.instance.achievementsHelper.incrementAch( "call_waves_early_1", 1);
    	if( numberCalledEarlyInThisBattle==totalWaves)
    		Global.instance.achievementsHelper.unlockAch( "call_all_waves_early");
    	// Compares lastTime with pauseBetweenWaves minus 3. With a pause of 10, any lastTime above
    	// 7 unlocks.
    	if( lastTime>Global.instance.pauseBetweenWaves-3)
    		Global.instance.achievementsHelper.unlockAch( "call_wave_fast");
    }
    
    public static void useTrap(string trapType, int usesOfThisTrap, int usesOfTrapsTotal)
    {
    	if(trapType.IndexOf("tr_meteorit")!=-1
   			&& usesOfThisTrap==5)
    		Global.instance.achievementsHelper.unlockAch( "use_meteor_shower_at_level_1");
    	if( usesOfTrapsTotal==20)
    		Global.instance.achievementsHelper.unlockAch( "use_traps_at_level_1");
    }
    
    
    public static void putAntInTurret( bool fromAnotherTurret)
    {
		Global.instance.achievementsHelper.unlockAch( "put_ant_in_turret");
		if( fromAnotherTurret)
    		Global.instance.achievementsHelper.unlockAch( "move_ant_between_turrets");
    }
    
    
    /// <summary>
    /// Builds at level 1 feed three counters and the build-everywhere check. Level 3 unlocks the
    /// max-upgrade achievement.
    /// </summary>
    public static void buildTurret( int numFilledStones, int totalStones, int turretLevel, bool isNewSpec, int numTopLevelTurrets)
    {
		if( turretLevel==1)
		{
			Global.instance.achievementsHelper.incrementAch( "build_turrets_1", 1);
			Global.instance.achievementsHelper.incrementAch( "build_turrets_2", 1);
			Global.instance.achievementsHelper.incrementAch( "build_turrets_3", 1);
			if( numFilledStones==totalStones)
				Global.instance.achievementsHelper.unlockAch( "build_turrets_everywhere");
		}
		if( turretLevel==3)
		{
			Global.instance.achievementsHelper.unlockAch( "build_turret_max_upgrade");
		}
		
		if( isNewSpec)
		{
			Global.instance.achievementsHelper.incrementAch( "build_all_turret_upgrades", 1);
		}
		
		// This check runs for every turretLevel, not only level 1 or 3.
		if( numTopLevelTurrets==totalStones)
		{
			Global.instance.achievementsHelper.unlockAch( "build_all_turret_upgrades_at_level");
		}
    }
    
    
    public static void sellTurret( int numSoldInThisMission)
    {
    	Global.instance.achievementsHelper.incrementAch( "sell_turret_1", 1);
    	Global.instance.achievementsHelper.incrementAch( "sell_turret_2", 1);
    	if( numSoldInThisMission==5)
    		Global.instance.achievementsHelper.unlockAch( "sell_turrets_at_level_1");
    }
    
    static float spendGold2Residue = 0;
    static float spendGold3Residue = 0;
    public static void spendGold(int amount)
    {
    	Global.instance.achievementsHelper.incrementAch( "spend_gold_1", amount);
    	// spend_gold_2 gets one step per 1.5 gold and spend_gold_3 one per 3, each with its own
    	// residue. For example, 4 gold sends 4, 2 and 1 steps and keeps a residue of 1 in both.
    	Global.instance.achievementsHelper.incrementAch( "spend_gold_2", MathScore(amount,  1.5f, ref spendGold2Residue));
    	Global.instance.achievementsHelper.incrementAch( "spend_gold_3", MathScore( amount,  3, ref spendGold3Residue));
    }
    
    
    public static void earnCrystals(int amount)
    {
    	Global.instance.achievementsHelper.incrementAch( "earn_crystals_1", amount);
    	Global.instance.achievementsHelper.incrementAch( "earn_crystals_2", amount);
    	Global.instance.achievementsHelper.incrementAch( "earn_crystals_3", amount);
    }
    
    
    static int earnGearsAll = 0;
    /// <summary>
    /// Gears are summed here until earnGearsDispatch sends one step per 10.
    /// </summary>
    public static void earnGears(int amount)
    {
    	earnGearsAll += amount;
    }

	static float earnGearsResidue = 0;
	public static void earnGearsDispatch()
    {
    	Global.instance.achievementsHelper.incrementAch( "earn_gears_3", MathScore( earnGearsAll, 10, ref earnGearsResidue));
    	earnGearsAll = 0;
    }



	
	
	public static void completeLevel(int difficulty, int totalDiffLevelsCompleted)
	{
		// Difficulties 0, 1 and 2 each unlock their campaign achievement at exactly 24 completed
		// levels. Difficulties 1 and 2 also unlock their single-level achievement on every
		// completion. Any other value does nothing.
		if(difficulty==0) 
		{
			if( totalDiffLevelsCompleted==24) 
				Global.instance.achievementsHelper.unlockAch( "complete_campaign_normal");
		}
		else if( difficulty==1) 
		{
			Global.instance.achievementsHelper.unlockAch( "complete_level_hard");
			if( totalDiffLevelsCompleted==24) 
				Global.instance.achievementsHelper.unlockAch( "complete_campaign_hard");
		}
		else if( difficulty==2) 
		{
			Global.instance.achievementsHelper.unlockAch( "complete_level_hardcore");
			if( totalDiffLevelsCompleted==24) 
				Global.instance.achievementsHelper.unlockAch( "complete_campaign_hardcore");
		}		
	}
	
	public static void loseLevel()
	{
		Global.instance.achievementsHelper.incrementAch( "lose_1", 1);
	}
	
	
	public static void win(float hpPercent)
	{
		// For example, 0.04 unlocks this and 0.05 does not.
		if( hpPercent<0.05)
			Global.instance.achievementsHelper.unlockAch( "win_berserker");
	}
	
	
	

	public static void trapUpgradedToMax( )
	{
    	Global.instance.achievementsHelper.unlockAch( "upgrade_trap_to_max");
    	Global.instance.achievementsHelper.incrementAch( "upgrade_all_traps_to_max", 1);
	}

	public static void buyArmor()
	{
    	Global.instance.achievementsHelper.unlockAch( "buy_armor");
	}

	public static void upgradeSwordToMax()
	{
    	Global.instance.achievementsHelper.unlockAch( "upgrade_sword_to_max");
	}
	
	
	public static void upgradeTopKingSkillsToMax()
	{
    	Global.instance.achievementsHelper.unlockAch( "upgrade_top_king_skills_to_max");
	}

	public static void buyAllTurretUpgradesOfOneType()
	{
    	Global.instance.achievementsHelper.unlockAch( "buy_all_turret_upgrades_of_one_type");
	}
	
	
	public static void levelCompletedUsingOnlyAnts()
	{
    	Global.instance.achievementsHelper.unlockAch( "complete_level_using_only_ants");
	}

	
	/// <summary>
	/// Adds the stored residue to amount, returns the whole multiples of arg, and stores what is
	/// left. With arg 100 and residue 0, an amount of 250 returns 2 and leaves 50. A later 60 makes
	/// 110, returns 1 and leaves 10.
	/// </summary>
	static int MathScore( float amount, float arg, ref float totalResidue)
	{
		int score = 0;
		float amount2 = amount + totalResidue;
		
		float residue = amount2 % arg;
		if( residue==0)
		{
			score = MathCount( amount2, arg);
			totalResidue = 0;
		}
		else
		{
			amount2 -= residue;
			totalResidue = residue;
			score = MathCount( amount2, arg);
		}
		return score;
	}
	
	static int MathCount( float amount, float arg)
	{
		// A quotient of zero or less gives 0; a positive one is truncated, so 2.9 gives 2.
		float t = amount/arg;
		if( t>0) return (int)t;
		return 0;
	}
}

/// <summary>
/// Per-battle counters in public fields, plus a count of uses for each trap type.
/// </summary>
public class BattleAchievementsInfo
{
	public int unitsKilledByKing;
	public int wavesCalledEarlier;
	public int totalTrapUses;
	public int soldTurrets;
	
	
	Dictionary<string, int> _turretsUsing = new Dictionary<string, int>();
	public void useTrap(string type)
	{
		totalTrapUses++;
		
		// The first use of a type creates its entry at 0, so the increment below has a key to work
		// on.
		if( !_turretsUsing.ContainsKey( type))
		{
			_turretsUsing[type] = 0;
		}
		_turretsUsing[type]++;
	}
	
	/// <summary>
	/// A type that was never used returns 0 instead of throwing.
	/// </summary>
	public int trapUses(string type)
	{
		int uses = 0;
		if( _turretsUsing.TryGetValue( type, out uses))
		{
			return uses;
		}
		return 0;
	}
	
	public bool onlyAnts = true;
}
