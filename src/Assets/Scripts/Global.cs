/*
 * Acts as a lazily created, scene-persistent singleton that holds the game's tuning values, item
 * databases, store product IDs and shared managers. The first read of instance builds the object
 * from a prefab, copies the database component's public fields onto it by name, and then runs
 * init, which wires up sound, billing and analytics and sorts the item lists. Billing callbacks
 * then fill the player manager's cache and pass each completed purchase to it. The lookup and
 * price helpers read the lists and constants prepared this way.
 */
using System.Collections.Generic;
using System.Reflection;
using System;
using UnityEngine;

public class Global : MonoBehaviour
{
	public const string PLAYER_PREFS_RATE_APP = "app_rated";
	
	public const int SAVES_VERSION = 1;
	
	public const int MODES_COUNT = 3;
	
	public const string ITEM_TRAPS = "Traps";
	public const string ITEM_SWORD = "Sword";
	public const string ITEM_ARMOR = "Armor";
	public const string ITEM_FENCE = "Fence";
    public const string LEVEL_COMPLETED = "LevelReward";
	
	public const string PURCHASE = "Purchase";
	
	public const string BANK_GOLD1 = "com.garrator.kob.gold1";
	public const string BANK_GOLD2 = "com.garrator.kob.gold2";
	public const string BANK_CRYSTALS1 = "com.garrator.kob.crystal1";
	public const string BANK_CRYSTALS2 = "com.garrator.kob.crystal2";
	public const string BANK_ANT1 = "com.garrator.kob.ant1";
	public const string BANK_ANT2 = "com.garrator.kob.ant2";
	public const string BANK_ANT3 = "com.garrator.kob.ant3";
	public const string BANK_STARTER_PACK1 = "com.garrator.kob.pack1";
	public const string BATTLE_ANT = "com.garrator.kob.ant0";
	public const string BATTLE_HP = "com.garrator.kob.bighp";
	public const string BATTLE_GEARS = "com.garrator.kob.gears";
	
	public const int BANK_GOLD1_AMOUNT = 1000;
	public const int BANK_GOLD2_AMOUNT = 5000;
	public const int BANK_CRYSTALS1_AMOUNT = 10;
	public const int BANK_CRYSTALS2_AMOUNT = 50;
	public const int BANK_ANT1_AMOUNT = 2;
	public const int BANK_ANT2_AMOUNT = 5;
	public const int BANK_ANT3_AMOUNT = 30;
	public const int BANK_PACK1_GOLD_AMOUNT = 10000;
	public const int BANK_PACK1_CRYSTALS_AMOUNT = 100;
	public const int BANK_PACK1_ANTS_AMOUNT = 10;
	public const int BATTLE_ANT_AMOUNT = 2;
	public const int BATTLE_GEARS_AMOUNT = 1000;
	
	public const int BANK_GOLD1_COST = 1;
	public const int BANK_GOLD2_COST = 4;
	public const int BANK_CRYSTALS1_COST = 1;
	public const int BANK_CRYSTALS2_COST = 4;
	public const int BANK_ANT1_COST = 1;
	public const int BANK_ANT2_COST = 2;
	public const int BANK_ANT3_COST = 10;
	public const int BANK_STARTER_PACK1_COST = 15;
	public const int BATTLE_ANT_COST = 1;
	public const int BATTLE_HP_COST = 1;
	public const int BATTLE_GEARS_COST = 1;
	
	/// <summary>
	/// Set on first access and again inside init; cleared only by the live instance's OnDestroy.
	/// </summary>
	private static Global _instance = null;
	/// <summary>
	/// Once set, the getter returns null instead of rebuilding the singleton during shutdown.
	/// </summary>
	private static bool applicationIsQuitting = false;
	
	/// <summary>
	/// Kept out of Unity serialization, so it starts as a fresh cache and is never stored with the
	/// prefab.
	/// </summary>
	[NonSerialized]
	public ResourcesCache resourcesCache = new ResourcesCache();
	
	public static Global instance
	{
		get
		{
			// Callers running after OnDestroy (for example other objects' teardown) get null here
			// and must handle it.
			if (applicationIsQuitting)
			{
				Debug.LogWarning("[Singleton] Instance " + typeof(Global) + " already destroyed on application quit." + "Won't create again - returning null.");
				return null;
			}
			if (_instance == null)
			{
				GameObject source2 = Resources.Load("GlobalObjectPart/GlobalObjectMain", typeof(GameObject)) as GameObject;
				GameObject instance2 = Instantiate(source2) as GameObject;
				_instance = instance2.GetComponent<Global>();
				Resources.UnloadUnusedAssets();
				GameObject source = Resources.Load("GlobalObjectPart/DBPart", typeof(GameObject)) as GameObject;
				GlobalDBPart part = source.GetComponent<GlobalDBPart>();
				// Each public instance field of the database component is copied to the Global
				// field with the same name. Every such field must exist on Global as a public
				// instance field, otherwise GetField returns null and SetValue throws.
				FieldInfo[] fields = part.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance);
				for (int i = 0; i < fields.Length; ++i)
				{
					_instance.GetType().GetField(fields[i].Name).SetValue(_instance, fields[i].GetValue(part));
				}
				Resources.UnloadUnusedAssets();

				// init runs only after the copy because it sorts these lists and builds the
				// achievements helper from achievementsDB.
				_instance.init();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Indexed by difficulty and read through the clamped accessors below, so each array needs at
	/// least three entries.
	/// </summary>
	public float[] hitPointsModByDifficulty;
	public float[] gearsRewardsModByDifficulty;
	public float[] difficultyModByDifficulty;
	
	public int smallBugsAttack = 1;
	public int mediumBugsAttack = 3;
	public int bigBugsAttack = 5;
	public int flyBugsAttack = 2;
	public int kingMagicAttack = 5000;
	public float pauseBetweenWaves = 20.0f;
	public float pauseBeforeLose = 5.0f;
	public float defaultGameSpeed = 1.15f;
	public float unitsSpeedRandom = 0.2f;
	public int maxGearsForPrespawn = 50;
	
	public PlayerManager playerManager;

	public List<TrapData> trapsDB;
	public List<KingSwordData> kingSwordsDB;
	public List<KingArmorData> kingArmorDB;
	public List<KingFenceData> kingFenceDB;
	public List<TurretUpgradeData> turretUpgradesDB;
	public List<DialogData> dialogsDB;
	public List<LevelBonusData> bonusesDB;
	public List<LevelRewardsData> levelRewardsDB;
	public List<AchievementData> achievementsDB;
	public List<RecommendedItemData> recommendedItemsDB;
	public List<Unit> bugsDB;
	public List<Turret> turretsDB;
	public List<TurretUnlockLevel> turretUnlockLevels;
	public List<string> bugsWithTutorial;
	
	
	public AchievementsHelper achievementsHelper;
	
	[HideInInspector]
	public SoundManager soundManager;
	
	[NonSerialized]
	[HideInInspector]
	public bool isBillingActive;
	
	public float lastTutorialTime;
	
	[NonSerialized]
	public bool useBundles = false;
	
	public AssetBundleInfo[] sdBundles;
	public AssetBundleInfo[] hdBundles;
	public AssetBundleInfo[] musicBundles;
	public AssetBundleInfo[] editorBundles;
	
	public string sdVideoPath;
	public string hdVideoPath;
	public string editorVideoPath;

	[NonSerialized]
	[HideInInspector]
	public int losesCount;
	public int losesTier;
	
	/// <summary>
	/// Called once from the instance getter. It marks the object persistent, creates the player and
	/// sound managers, subscribes to billing events before Initialise so the ready callback is not
	/// missed, and starts the analytics helpers.
	/// </summary>
	public void init()
    {
        DontDestroyOnLoad(gameObject);
        Application.runInBackground = true;
        Application.targetFrameRate = (BANK_ANT3_AMOUNT);
        Screen.sleepTimeout = -1;
		
		_instance = this;

        playerManager = new PlayerManager();

        GameObject soundManagerObj = new GameObject();
        DontDestroyOnLoad(soundManagerObj);
		soundManagerObj.transform.parent = transform;
		
        soundManager = soundManagerObj.AddComponent<SoundManager>();
        
		Unibiller.onBillerReady += onBillerReady;
		Unibiller.onPurchaseCompleteEvent += onPurchaseCompleted;
		Unibiller.Initialise();
		new GoogleAnalyticsHelper();
		MixpanelHelper.init();

        achievementsHelper = new AchievementsHelper(achievementsDB);
		
		// Starting point for the elapsed time that completeTutorial reports.
		lastTutorialTime = Time.unscaledTime;
		
		// Orders each equipment list by ascending gold cost, e.g. swords costing 300 and 100 end
		// up as 100, 300. Traps are ordered by the level at which they become usable.
		kingSwordsDB.Sort((KingSwordData k1, KingSwordData k2) => k1.buyGoldCost - k2.buyGoldCost);
		kingArmorDB.Sort((KingArmorData k1, KingArmorData k2) => k1.buyGoldCost - k2.buyGoldCost);
		kingFenceDB.Sort((KingFenceData k1, KingFenceData k2) => k1.buyGoldCost - k2.buyGoldCost);
		trapsDB.Sort((TrapData t1, TrapData t2) => t1.usableFromLevel - t2.usableFromLevel);
    }

    /// <summary>
    /// A critical error turns billing off. Any other state that is not SUCCESS keeps billing on but
    /// still logs errors, so critical errors are logged twice.
    /// </summary>
    private void onBillerReady(UnibillState state)
	{
		Debug.Log("Unibiller initialized with state : " + state);
		
		if (state == UnibillState.CRITICAL_ERROR)
		{
			isBillingActive = false;
			foreach (var error in Unibiller.Errors)
			{
				Debug.LogError("Unibiller critical error : " + error);
			}
		}
		else
		{
			isBillingActive = true;
		}

		if (state != UnibillState.SUCCESS)
		{
			foreach (var error in Unibiller.Errors)
			{
				Debug.LogError("Unibiller error : " + error);
			}
		}
		
		// Only when billing is active is each purchasable item passed to the player manager's
		// cache.
		if (isBillingActive)
		{
			foreach (var item in Unibiller.AllPurchasableItems)
			{
				playerManager.updateBillingCache(item);
			}
		}
	}
	
	/// <summary>
	/// Only the registered instance unsubscribes, shuts down Flurry and raises the quitting flag. A
	/// second copy only logs an error and returns.
	/// </summary>
	void OnDestroy()
	{
		if (this != _instance)
		{
			Debug.LogError("Something went wrong |/");
			return;
		}

		Unibiller.onPurchaseCompleteEvent -= onPurchaseCompleted;
		FlurryHelper.deinit();
		applicationIsQuitting = true;
		if (_instance == this)
		{
			_instance = null;
		}
	}
	
	void Update() 
	{
	}
	
	void OnDisable()
    {
		// Clears the log callback that Unity's logging would otherwise keep calling.
		Application.RegisterLogCallback(null);
    }
	
	/// <summary>
	/// Searches the level entries of every trap, not only the trap types, and returns the first
	/// entry whose type matches. Null or empty input returns null.
	/// </summary>
	public TrapLevelData findTrapLevelData(string type)
	{
		if (string.IsNullOrEmpty(type))
		{
			return null;
		}
		foreach (var trapData in trapsDB)
		{
			foreach (var trapLevelData in trapData.traps)
			{
				if (trapLevelData.type == type)
				{
					return trapLevelData;
				}
			}
		}
		return null;
	}
	
	public TrapLevelData findTrapLevelData(TrapInInventorySave trapInInventorySave)
	{
		if (trapInInventorySave == null)
		{
			return null;
		}
		foreach (var trapData in trapsDB)
		{
			if (trapData.type == trapInInventorySave.type)
			{
				// The saved level counts from 1, so level 1 reads traps[0]. A level of 0 or above
				// the entry count throws.
				return trapData.traps[trapInInventorySave.level - 1];
			}
		}
		return null;
	}
	
	public TrapData findTrapData(string type)
	{
		TrapData result = trapsDB.Find(s => s.type == type);
		return result;
	}
	
	/// <summary>
	/// Finds the trap that owns the given level entry by looking it up in each trap's list with
	/// IndexOf. Returns null if no trap contains it.
	/// </summary>
	public TrapData findTrapData(TrapLevelData levelData)
	{
		foreach (var trapData in trapsDB)
		{
			if (trapData.traps.IndexOf(levelData) != -1)
			{
				return trapData;
			}
		}
		return null;
	}	

	public KingSwordData findKingSwordData(string sword)
	{
		KingSwordData result = kingSwordsDB.Find(s => s.type == sword);
		return result;
	}
	
	/// <summary>
	/// Finds the sword whose level list contains this entry. The armor and fence overloads below
	/// work the same way.
	/// </summary>
	public KingSwordData findKingSwordData(KingSwordLevelData levelData)
	{
		KingSwordData result = kingSwordsDB.Find(s => s.levels.IndexOf(levelData) != -1);
		return result;
	}

	public KingArmorData findKingArmorData(string armor)
	{
		KingArmorData result = kingArmorDB.Find(s => s.type == armor);
		return result;
	}
	
	public KingArmorData findKingArmorData(KingArmorLevelData levelData)
	{
		KingArmorData result = kingArmorDB.Find(s => s.levels.IndexOf(levelData) != -1);
		return result;
	}

	public KingFenceData findKingFenceData(string fence)
	{
		KingFenceData result = kingFenceDB.Find(s => s.type == fence);
		return result;
	}
	
	public KingFenceData findKingFenceData(KingFenceLevelData levelData)
	{
		KingFenceData result = kingFenceDB.Find(s => s.levels.IndexOf(levelData) != -1);
		return result;
	}

	public TurretUpgradeData findTurretUpgradeData(string type)
	{
		TurretUpgradeData result = turretUpgradesDB.Find(s => s.type == type);
		return result;
	}
	
	/// <summary>
	/// Matches class, type and level all at once and returns the first match, or null.
	/// </summary>
	public TurretUpgradeData findTurretUpgradeData(TurretUpgradeData.UpgradeClass upgradeClass, TurretUpgradeData.UpgradeType upgradeType, int level)
	{
		TurretUpgradeData result = turretUpgradesDB.Find(
			s => s.upgradeClass == upgradeClass &&
				 s.upgradeType == upgradeType &&
				 s.level == level);
		
		return result;
	}
	
	public DialogData findDialog(DialogData.DialogTime time, int level)
	{
		DialogData result = dialogsDB.Find(d => d.time == time && d.level == level);
		return result;
	}

	public LevelRewardsData findLevelRewardsData(int levelId)
	{
		LevelRewardsData result = levelRewardsDB.Find(r => r.levelId == levelId);
		return result;
	}
	
	public RecommendedItemData findRecommendedItem(int level)
	{
		return recommendedItemsDB.Find(r => r.level == level);
	}
	
	public Unit findBugData(string type)
	{
		return bugsDB.Find(b => b.name == type);
	}
	
	public Turret findTurretData(Turret.Type type)
	{
		return turretsDB.Find(t => t.type == type);
	}
	
	/// <summary>
	/// Weighted pick: draw an integer in [0, total) and return the first bonus whose running weight
	/// sum exceeds it. With weights 1 and 3 the total is 4; a draw of 0 gives the first bonus, and
	/// 1 to 3 give the second.
	/// </summary>
	public LevelBonusData getRandomBonus()
	{
		int totalWeight = 0;
		foreach (var bonus in bonusesDB)
		{
			totalWeight += bonus.weight;
		}
		int curWeight = UnityEngine.Random.Range(0, totalWeight);
		int weightSum = 0;
		foreach (var bonus in bonusesDB)
		{
			weightSum += bonus.weight;
			if (curWeight < weightSum)
			{
				return bonus;
			}
		}
		// Reached when no running sum exceeds the draw, e.g. when all weights are zero, so
		// Range(0, 0) gives 0 and 0 < 0 never holds.
		return bonusesDB[0];
	}
	
	/// <summary>
	/// Reports the tutorial number counted from 1, the unscaled seconds since the previous report
	/// (so time scale does not affect it), and the player's level, then restarts the timer.
	/// </summary>
	public void completeTutorial(int id)
	{
		MixpanelHelper.completeTutor(id + 1, Time.unscaledTime - lastTutorialTime, instance.playerManager.playerLevel);
		lastTutorialTime = Time.unscaledTime;
	}
	
	/// <summary>
	/// Maps a store product ID to its cost constant. An unknown ID is logged and costs 1.
	/// </summary>
	public static int getItemPrice(string itemId)
	{
		switch (itemId)
		{
			case BANK_CRYSTALS1:
				return BANK_CRYSTALS1_COST;
			case BANK_CRYSTALS2:
				return BANK_CRYSTALS2_COST;
			case BANK_STARTER_PACK1:
				return BANK_STARTER_PACK1_COST;
			case BANK_GOLD1:
				return BANK_GOLD1_COST;
			case BANK_GOLD2:
				return BANK_GOLD2_COST;
			case BANK_ANT1:
				return BANK_ANT1_COST;
			case BANK_ANT2:
				return BANK_ANT2_COST;
			case BANK_ANT3:
				return BANK_ANT3_COST;
			case BATTLE_HP:
				return BATTLE_HP_COST;
			case BATTLE_GEARS:
				return BATTLE_GEARS_COST;
			case BATTLE_ANT:
				return BATTLE_ANT_COST;
		}
		Debug.LogError("Invalid item price : " + itemId);
		return 1;
	}
	
	/// <summary>
	/// Groups product IDs by the currency they give. The battle ant and the shop ant packs both
	/// report "Ants". An unknown ID is logged and returns an empty string.
	/// </summary>
	public static string getItemType(string itemId)
	{
		switch (itemId)
		{
			case BANK_CRYSTALS1:
			case BANK_CRYSTALS2:
				return "Crystals";
			case BANK_STARTER_PACK1:
				return "Pack";
			case BANK_GOLD1:
			case BANK_GOLD2:
				return "Gold";
			case BANK_ANT1:
			case BANK_ANT2:
			case BANK_ANT3:
			case BATTLE_ANT:
				return "Ants";
			case BATTLE_HP:
				return "Hp";
			case BATTLE_GEARS:
				return "Gears";
		}
		Debug.LogError("Invalid item type : " + itemId);
		return string.Empty;
	}
	
	/// <summary>
	/// Splits products into those sold in the shop and those sold during battle. An unknown ID is
	/// logged and returns an empty string.
	/// </summary>
	public static string getItemCart(string itemId)
	{
		switch (itemId)
		{
			case BANK_CRYSTALS1:
			case BANK_CRYSTALS2:
			case BANK_STARTER_PACK1:
			case BANK_GOLD1:
			case BANK_GOLD2:
			case BANK_ANT1:
			case BANK_ANT2:
			case BANK_ANT3:
				return "Shop";
			case BATTLE_ANT:
			case BATTLE_HP:
			case BATTLE_GEARS:
				return "Battle";
		}
		Debug.LogError("Invalid item type : " + itemId);
		return string.Empty;
	}
	
	public float hitPointsDifficultyMod(int diff)
	{
		// Out-of-range difficulty is clamped: 5 reads index 2 and -1 reads index 0.
		diff = Mathf.Clamp(diff, 0, 2);
		return hitPointsModByDifficulty[diff];
	}

	public float gearsRewardDifficultyMod(int diff)
	{
		diff = Mathf.Clamp(diff, 0, 2);
		return gearsRewardsModByDifficulty[diff];
	}
	
	/// <summary>
	/// Only Russian has its own clip. With RU the result is "final_render_RU_SD.mp4", and every
	/// other language gives "final_render_EN_SD.mp4".
	/// </summary>
	public string getIntroFilename()
    {
        var name = "final_render_";
        if (LocDB.Instance().curLangID == "RU")
            name += LocDB.Instance().curLangID;
        else
            name += "EN";
        name += "_SD.mp4";        
        return name;
    }
	
	/// <summary>
	/// Passes the completed product's ID to the player manager, which grants the purchase.
	/// </summary>
	private void onPurchaseCompleted(Unibill.PurchaseEvent e)
	{
		playerManager.itemPurchased(e.PurchasedItem.Id);
	}
}
