/*
 * Keeps the player's persisted profile and changes it: gold, crystals, ant mercenaries, traps and
 * the trap inventory slots, king sword, armor and fence skills, level progress, turret upgrades,
 * achievements, encountered monsters and cached store prices. The profile is a PlayerSave that is
 * serialized to XML and stored in PlayerPrefs. The constructor loads it and builds a new one when
 * loading fails or the version is below 1. Most mutating methods change the PlayerSave, raise one
 * of the static delegates so listeners can refresh, then call saveProfile. The private changeGold
 * and changeCrystals only change the value and notify, so their callers save. Static game data
 * comes from Global.instance, and two dictionaries derived from the save must be rebuilt by
 * updateTurretUpgradesCache whenever player is replaced.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text;
using System.Xml.Serialization;

public class PlayerManager
{
	/// <summary>
	/// The delegates below are static, so they are shared by every PlayerManager instance. Each
	/// stays null until something subscribes, which is why every raise in this class is
	/// null-checked first.
	/// </summary>
	public delegate void onGoldChangedDelegate();
	public static onGoldChangedDelegate onGoldChanged;
	
	public delegate void onCrystalsChangedDelegate();
	public static onCrystalsChangedDelegate onCrystalsChanged;
	
	public delegate void onAntsChangedDelegate();
	public static onAntsChangedDelegate onAntsChanged;
	
	public delegate void onAddOrRemoveTrapInInventoryDelegate(TrapInInventorySave save, bool added);
	public static onAddOrRemoveTrapInInventoryDelegate onTrapInInventoryAddOrRemove;
	
	public delegate void onChangeTrapInInventoryDelegate(TrapInInventorySave newSave);
	public static onChangeTrapInInventoryDelegate onTrapInInventoruChange;

	public delegate void onUpgradeSkillDelegate(KingUpgradesWindow.SkillType skillType, string type, int newLevel);
	public static onUpgradeSkillDelegate onSkillUpgrade;

	public delegate void onUseNewSkillDelegate(KingUpgradesWindow.SkillType skillType);
	public static onUseNewSkillDelegate onUseNewSkill;
	
	public delegate void onConcumableChangedDelegate();
	public static onConcumableChangedDelegate onConsumablesChanged;
	
	public delegate void onBuyTurretUpgradeDelegate(string type, string nextType);
	public static onBuyTurretUpgradeDelegate onBuyTurretUpgrade;
	
	public delegate void onResetTurretUpgradesDelegate();
	public static onResetTurretUpgradesDelegate onResetTuretUpgrades;
	
	/// <summary>
	/// The loaded or freshly built profile. Only loadProfile and resetPlayer replace it, and almost
	/// every instance member dereferences it.
	/// </summary>
	private PlayerSave player;
	
	public PlayerManager()
	{
		// Field initializers run before this body, so both cache dictionaries already exist when
		// loadProfile calls updateTurretUpgradesCache.
		loadProfile();
		
		// A null player means the stored string was empty or failed to deserialize. A version
		// below 1 marks an older profile layout, and both cases are replaced by a fresh profile.
		if(player == null || player.version < 1)
		{
			resetPlayer();
		}
	}
	
	public void resetPlayer()
	{
		// Building a new PlayerSave drops every earlier value at once. The steps below only add
		// the starting content.
		player = new PlayerSave();
		player.version = 1;

		// Setup inventory slots
		player.trapsInventory.Add(null);
		// Three null entries make three empty inventory slots. Inventory code finds free slots
		// with IndexOf(null) and empties a slot by writing null back, so the list keeps its
		// length.
		player.trapsInventory.Add(null);
		player.trapsInventory.Add(null);

		// First level of skills
		KingSwordSave swordSave = new KingSwordSave();
		swordSave.type = "king_sword_A";
		swordSave.level = 1;
		player.swordSkills.Add(swordSave);
		KingArmorSave armorSave = new KingArmorSave();
		armorSave.type = "king_armor_A";
		armorSave.level = 1;
		player.armorSkills.Add(armorSave);
		KingFenceSave fenceSave = new KingFenceSave();
		fenceSave.type = "king_fence_A";
		fenceSave.level = 1;
		player.fencesSkills.Add(fenceSave);
		
		// If there is no saved data, then player uses only first skills
		player.usedSkills.Add(swordSave.type);
		// usedSkills is read by fixed index (0 sword, 1 armor, 2 fence), so these three Adds must
		// stay in this order.
		player.usedSkills.Add(armorSave.type);
		player.usedSkills.Add(fenceSave.type);

		// First level
		player.levels.Clear();
		// findOrCreateLevelSave also gives the level its default mode entry, and clearing levels
		// first guarantees a new save for level 1.
		LevelSave level = findOrCreateLevelSave(1);
		level.isHidden = false;
		
		// Unlock all starting traps
		foreach(TrapData trap in Global.instance.trapsDB)
		{
			if(trap.usableFromLevel == 0)
			{
				// unlockTrap creates each save at level 1 and fills free inventory slots in
				// trapsDB order. With three slots, only the first three starting traps land in the
				// inventory.
				unlockTrap(trap.type);
			}
		}

		// On a fresh profile the refund adds 0 crystals, but the call still raises
		// onCrystalsChanged and onResetTuretUpgrades so listeners see the reset.
		resetTurretUpgrades();
		// Rebuilding here also clears _encounteredMonsters, which would otherwise keep names from
		// the previous profile.
		updateTurretUpgradesCache();
		
		PlayerPrefs.SetInt("app_rated", 0);

		// unlockTrap has already saved during the loop, but this final save also covers the
		// skills, levels and version set above.
		saveProfile();
	}

	private void loadProfile()
	{
		// An empty string is the default when no profile has been stored yet.
		string profile = PlayerPrefs.GetString("playerSave", string.Empty);
		
		if(!string.IsNullOrEmpty(profile))
		{
			try
			{
				player = (PlayerSave)XmlSerialization.DeserializeObject(profile, typeof(PlayerSave));
				// The caches are rebuilt inside the try block, so a save that names an unknown
				// turret upgrade also ends up in the catch and leaves player null.
				updateTurretUpgradesCache();
			}
			catch(Exception e)
			{
				player = null;
				Debug.LogException(e);
			}
		}
		else
		{
			player = null;
		}
	}

	private void saveProfile()
	{
		// The whole profile is rewritten on every call, so each mutating method pays one full
		// serialization.
		string profile = XmlSerialization.SerializeObject(player, typeof(PlayerSave));
		
		PlayerPrefs.SetString("playerSave", profile);
		PlayerPrefs.Save();
	}
	
	public int goldCount
	{
		get
		{
			return player.gold;
		}
	}
	
	public bool hasGold(int g)
	{
		return player.gold >= g;
	}
	
	/// <summary>
	/// The amount g is signed: negative values are spending and positive values are income. This
	/// method does not save, so each caller calls saveProfile afterwards.
	/// </summary>
	void changeGold(int g, string item_name, string item_type)
	{
		player.gold += g;

		// Reports the signed change, the playerLevel value and the new balance for every gold
		// change, including level rewards and purchases.
		MixpanelHelper.gameShopPurchaseSoft(item_name, item_type, g, playerLevel, player.gold);

		if(g < 0)
		{
			// Only spending is passed on, as a positive amount. For example, changeGold(-300, ...)
			// reports spendGold(300).
			AchievementsManager.spendGold(-g);
		}
		
		if(onGoldChanged != null)
		{
			onGoldChanged();
		}
	}
	
	public int crystalsCount
	{
		get
		{
			return player.crystals;
		}
	}
	
	public bool hasCrystals(int c)
	{
		return player.crystals >= c;
	}
	
	/// <summary>
	/// Changes only the balance and notifies listeners. Achievement counting for earned crystals
	/// happens in earnCrystals, which callers pair with this method.
	/// </summary>
	void changeCrystals(int c)
	{
		player.crystals += c;
		
		if(onCrystalsChanged != null)
		{
			onCrystalsChanged();
		}
	}
	
	/// <summary>
	/// Does not change the crystal balance. Crystals that are not a payment raise player.level by
	/// the same amount, which playerLevel then returns. Any positive amount, paid or not, is passed
	/// to AchievementsManager.earnCrystals.
	/// </summary>
	public void earnCrystals(int c, bool isPayment)
	{
		if(!isPayment)
		{
			player.level += c;
		}

		if(c > 0)
		{
			AchievementsManager.earnCrystals(c);
		}
	}

	public TutorialSave tutorial
	{
		get
		{
			return player.tutorialSave;
		}
	}
	
	public int antMercenariesCount
	{
		get
		{
			return player.antMercenaries;
		}
	}
	
	/// <summary>
	/// The count is signed and is not clamped, so a negative count can push the total below zero.
	/// </summary>
	public void changeMercenaries(int count)
	{
		player.antMercenaries += count;
		
		if(onAntsChanged != null)
		{
			onAntsChanged();
		}
		
		saveProfile();
	}
	
	public void useAntMercenary()
	{
		// Raises onConsumablesChanged rather than onAntsChanged, so only subscribers of that
		// delegate hear about this decrement.
		player.antMercenaries--;

		if(onConsumablesChanged != null)
		{
			onConsumablesChanged();
		}

		saveProfile();
	}
	
	public void buyGears(int levelToLoad, int difficultyLevel)
	{
		// Creates the level and mode saves if they are missing. completeLevel later resets this
		// counter to 0.
		LevelSave level = findOrCreateLevelSave(levelToLoad);
		LevelResultSave mode = level.findOrCreateMode(difficultyLevel);
		mode.boughtGearsCount++;
		
		saveProfile();
	}
	
	/// <summary>
	/// Read-only counterpart of buyGears: a level or mode that was never created counts as 0
	/// bought, and nothing is added to the save.
	/// </summary>
	public int gearsBagBought(int levelToLoad, int difficultyLevel)
	{
		LevelSave level = findLevelSave(levelToLoad);
		if(level == null)
		{
			return 0;
		}
		
		LevelResultSave mode = level.findMode(difficultyLevel);
		if(mode == null)
		{
			return 0;
		}
		
		return mode.boughtGearsCount;
	}
	
	/// <summary>
	/// Returns true only when the trap had no save yet. An already known trap is left untouched,
	/// whatever its level.
	/// </summary>
	public bool unlockTrap(string trapName)
	{
		TrapSave trap = findTrapSave(trapName);
		if(trap == null)
		{
			trap = findOrCreateTrapSave(trapName);
			trap.level = 1;
			
			int firstEmptySlotInd = player.trapsInventory.IndexOf(null);
			// The inventory copy is added only when a slot is free. The trap is unlocked either
			// way and can be placed later.
			if(firstEmptySlotInd != -1)
			{
				TrapInInventorySave invTrap = new TrapInInventorySave();
				invTrap.type = trapName;
				invTrap.level = 1;
				
				putTrapToInventory(invTrap);
			}
			
			saveProfile();
			
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Returns the live list, so changes made by callers go into the profile and are persisted on
	/// the next save.
	/// </summary>
	public List<TrapSave> getTraps()
	{
		return player.traps;
	}
	
	public List<TrapInInventorySave> getTrapsInventory()
	{
		return player.trapsInventory;
	}
	
	public TrapSave findOrCreateTrapSave(string type)
	{
		TrapSave save = findTrapSave(type);
		if(save == null)
		{
			save = new TrapSave();
			save.type = type;
			player.traps.Add(save);
		}
		
		return save;
	}
	
	public TrapSave findTrapSave(string type)
	{
		// Finds the first save with a matching type, or null when the trap was never unlocked.
		return player.traps.Find(item => { return item.type == type; });
	}

	public TrapSave findTrapSave(TrapLevelData levelData)
	{
		// Resolves a per-level trap description to its owning TrapData first, because saves are
		// keyed by the trap's type.
		TrapData data = Global.instance.findTrapData(levelData);
		return findTrapSave(data.type);
	}
	
	public TrapInInventorySave findTrapInInventorySave(string type)
	{
		// Empty slots are null, so the null check keeps the lookup from dereferencing them.
		return player.trapsInventory.Find(item => { return item != null && item.type == type; });
	}
	
	/// <summary>
	/// Does nothing unless canBuyTrap allows it, which requires an unlocked trap at level 1 or 2.
	/// The branch charges the cost of the next level: level 1 pays level2GoldCost and becomes 2,
	/// and level 2 pays level3GoldCost and becomes 3.
	/// </summary>
	public void upgradeTrap(TrapData trapData)
	{
		if(!canBuyTrap(trapData))
		{
			return;
		}
		
		TrapSave save = findOrCreateTrapSave(trapData.type);
		if(save.level == 0)
		{
			changeGold(-trapData.buyGoldCost, trapData.traps[0].type, "Traps");
		}
		else if(save.level == 1)
		{
			changeGold(-trapData.level2GoldCost, trapData.traps[1].type, "Traps");
		}
		else if(save.level == 2)
		{
			changeGold(-trapData.level3GoldCost, trapData.traps[2].type, "Traps");
			AchievementsManager.trapUpgradedToMax();
		}
		
		save.level++;
		// Usage progress starts over at each new level, counted by trapUsed.
		save.progress = 0;
		
		saveProfile();
	}
	
	/// <summary>
	/// Fills the lowest-index empty slot. When all slots are taken, the call returns without
	/// notifying or saving.
	/// </summary>
	public void putTrapToInventory(TrapInInventorySave save)
	{
		int firstEmptySlotInd = player.trapsInventory.IndexOf(null);
		if(firstEmptySlotInd == -1)
		{
			return;
		}
		
		player.trapsInventory[firstEmptySlotInd] = save;
		
		if(onTrapInInventoryAddOrRemove != null)
		{
			onTrapInInventoryAddOrRemove(save, true);
		}

		saveProfile();
	}
	
	public void changeTrapInInventory(TrapInInventorySave save)
	{
		// Matches by type and copies only the level into the stored entry. The listener receives
		// the stored object, not the argument.
		TrapInInventorySave invSave = player.trapsInventory.Find(item => { return item != null && item.type == save.type; });
		invSave.level = save.level;
		
		if(onTrapInInventoruChange != null)
		{
			onTrapInInventoruChange(invSave);
		}
		
		saveProfile();
	}
	
	public void removeTrapFromInventory(TrapInInventorySave save)
	{
		TrapInInventorySave invSave = player.trapsInventory.Find(item => { return item != null && item.type == save.type; });
		// The slot is emptied rather than removed, so the slot count stays the same and later
		// slots keep their positions.
		player.trapsInventory[player.trapsInventory.IndexOf(invSave)] = null;
		
		if(onTrapInInventoryAddOrRemove != null)
		{
			onTrapInInventoryAddOrRemove(invSave, false);
		}
		
		saveProfile();
	}
	
	/// <summary>
	/// A trap at level 3 or higher falls through to false, as does any trap without a save or at
	/// level 0.
	/// </summary>
	public bool canBuyTrap(TrapData data)
	{
		TrapSave save = findTrapSave(data.type);
		if(save == null || save.level == 0)
		{
			return false;
		}
		
		if(save.level == 1)
		{
			return hasGold(data.level2GoldCost);
		}
		
		if(save.level == 2)
		{
			return hasGold(data.level3GoldCost);
		}
		
		return false;
	}
	
	/// <summary>
	/// Progress is held only in memory here and reaches storage with the next saveProfile call made
	/// by any other method.
	/// </summary>
	public void trapUsed(TrapLevelData trapData)
	{
		TrapSave save = findTrapSave(trapData);
		if(save != null)
		{
			save.progress += 1;
		}
	}
	
	/// <summary>
	/// When nothing can be bought, result becomes null and level is left as the caller passed it.
	/// </summary>
	public void getFirstTrapToBuy(ref TrapData result, ref int level)
	{
		result = getFirstTrapToBuy();

		if(result != null)
		{
			TrapSave s = findTrapSave(result.type);
			level = s == null ? 0 : s.level;
		}
	}

	/// <summary>
	/// Returns the first affordable trap upgrade in trapsDB order, so that order sets which trap is
	/// offered first.
	/// </summary>
	TrapData getFirstTrapToBuy()
	{
		foreach(TrapData td in Global.instance.trapsDB)
		{
			if(canBuyTrap(td))
			{
				return td;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// An item is still worth recommending when it is not owned, or when its owned level is at most
	/// itemLevel. For example, itemLevel 1 with save.level 1 gives 1 &lt; 2, which is true, while
	/// save.level 2 gives false. Skill items must also pass isActualSkillUpgrade.
	/// </summary>
	public bool isActualItem(RecommendedItemData data)
	{
		if(data.isSkill)
		{
			switch(data.skillType)
			{
			case KingUpgradesWindow.SkillType.Sword:
			// Any unlisted skill type is handled as a sword.
			default:
				{
					if(!isActualSkillUpgrade(data.sword)) return false;
					
					KingSwordSave save = getSwordSave(data.sword.type);
					return save == null || save.level < data.itemLevel + 1;
				}

			case KingUpgradesWindow.SkillType.Armor:
				{
					if(!isActualSkillUpgrade(data.armor)) return false;
					
					KingArmorSave save = getArmorSave(data.armor.type);
					return save == null || save.level < data.itemLevel + 1;
				}
				
			case KingUpgradesWindow.SkillType.Fence:
				{
					if(!isActualSkillUpgrade(data.fence)) return false;
					
					KingFenceSave save = getFenceSave(data.fence.type);
					return save == null || save.level < data.itemLevel + 1;
				}
			}
		}
		else
		{
			TrapSave save = findTrapSave(data.trap.type);
			return save == null || save.level < data.itemLevel + 1;
		}
	}

	public KingSwordSave getSwordSave(string type)
	{
		return player.swordSkills.Find(item => { return item.type == type; });
	}
	
	public KingArmorSave getArmorSave(string type)
	{
		return player.armorSkills.Find(item => { return item.type == type; });
	}
	
	public KingFenceSave getFenceSave(string type)
	{
		return player.fencesSkills.Find(item => { return item.type == type; });
	}

	/// <summary>
	/// Matches any sword type containing the given text and counts it only at level 3. The armor
	/// and fence versions below follow the same rule.
	/// </summary>
	bool hasTopSword()
	{
		var save = player.swordSkills.Find(i => i.type.IndexOf("king_sword_C") != -1);
		if(save != null && save.level == 3)
		{
			return true;
		}
		
		return false;
	}

	bool hasTopArmor()
	{
		var save = player.armorSkills.Find(i => i.type.IndexOf("king_armor_C") != -1);
		if(save != null && save.level == 3)
		{
			return true;
		}
		
		return false;
	}

	bool hasTopFence()
	{
		var save = player.fencesSkills.Find(i => i.type.IndexOf("king_fence_C") != -1);
		if(save != null && save.level == 3)
		{
			return true;
		}
		
		return false;
	}

	public string getUsedSwordSkill()
	{
		// Index 0 holds the sword, 1 the armor and 2 the fence, in the order resetPlayer adds
		// them.
		return player.usedSkills[0];
	}
	
	public string getUsedArmorSkill()
	{
		return player.usedSkills[1];
	}
	
	public string getUsedFenceSkill()
	{
		return player.usedSkills[2];
	}
	
	/// <summary>
	/// Uses the stored level as a 1-based index into levels, so level 1 reads levels[0]. The
	/// equipped skill must have a save with level 1 or higher for this to work. It goes through
	/// Global.instance.playerManager rather than this instance.
	/// </summary>
	public KingSwordLevelData getUsedSwordLevelData()
	{
		string skillName = Global.instance.playerManager.getUsedSwordSkill();
		KingSwordData skillData0 = Global.instance.findKingSwordData(skillName);
		KingSwordSave skillSave0 = Global.instance.playerManager.getSwordSave(skillName);
		return skillData0.levels[skillSave0.level - 1];
	}

	public KingArmorLevelData getUsedArmorLevelData()
	{
		string skillName = Global.instance.playerManager.getUsedArmorSkill();
		KingArmorData skillData0 = Global.instance.findKingArmorData(skillName);
		KingArmorSave skillSave0 = Global.instance.playerManager.getArmorSave(skillName);
		return skillData0.levels[skillSave0.level - 1];
	}

	public KingFenceLevelData getUsedFenceLevelData()
	{
		string skillName = Global.instance.playerManager.getUsedFenceSkill();
		KingFenceData skillData0 = Global.instance.findKingFenceData(skillName);
		KingFenceSave skillSave0 = Global.instance.playerManager.getFenceSave(skillName);
		return skillData0.levels[skillSave0.level - 1];
	}

	/// <summary>
	/// A skill without a save costs buyGoldCost. Levels 1 and 2 cost the next level's price, and
	/// level 3 or higher returns false.
	/// </summary>
	public bool canBuySkillUpgrade(KingSwordData data)
	{
		KingSwordSave save = getSwordSave(data.type);
		
		if(save == null)
		{
			return hasGold(data.buyGoldCost);
		}
		
		if(save.level == 1)
		{
			return hasGold(data.level2GoldCost);
		}
		
		if(save.level == 2)
		{
			return hasGold(data.level3GoldCost);
		}
		
		return false;
	}

	/// <summary>
	/// Rejects the item when the player owns any sword of a higher tier, whatever its level. A
	/// sword of the same or a lower tier still passes.
	/// </summary>
	public bool isActualSkillUpgrade(KingSwordData data)
	{
		int tier = KingSwordData.getTier(data.type);
		
		foreach(var item in player.swordSkills)
		{
			int itemTier = KingSwordData.getTier(item.type);
			
			if(itemTier > tier)
			{
				return false;
			}
		}
		
		return true;
	}
	
	public bool canBuySkillUpgrade(KingArmorData data)
	{
		KingArmorSave save = getArmorSave(data.type);
		
		if(save == null)
		{
			return hasGold(data.buyGoldCost);
		}
		
		if(save.level == 1)
		{
			return hasGold(data.level2GoldCost);
		}
		
		if(save.level == 2)
		{
			return hasGold(data.level3GoldCost);
		}
		
		return false;
	}
	
	public bool isActualSkillUpgrade(KingArmorData data)
	{
		int tier = KingArmorData.getTier(data.type);
		
		foreach(var item in player.armorSkills)
		{
			int itemTier = KingArmorData.getTier(item.type);
			
			if(itemTier > tier)
			{
				return false;
			}
		}
		
		return true;
	}
	
	public bool canBuySkillUpgrade(KingFenceData data)
	{
		KingFenceSave save = getFenceSave(data.type);
		
		if(save == null)
		{
			return hasGold(data.buyGoldCost);
		}
		
		if(save.level == 1)
		{
			return hasGold(data.level2GoldCost);
		}
		
		if(save.level == 2)
		{
			return hasGold(data.level3GoldCost);
		}
		
		return false;
	}
	
	public bool isActualSkillUpgrade(KingFenceData data)
	{
		int tier = KingFenceData.getTier(data.type);
		
		foreach(var item in player.fencesSkills)
		{
			int itemTier = KingFenceData.getTier(item.type);
			
			if(itemTier > tier)
			{
				return false;
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// Checks the price with the save found by data.type but looks up and creates the save by
	/// data.name. The gold charged depends on the level reached after the increment.
	/// </summary>
	public bool upgradeSkill(KingSwordData data)
	{
		if(!canBuySkillUpgrade(data))
		{
			return false;
		}
		
		int newLevel = 0;
		KingSwordSave save = getSwordSave(data.name);
		if(save == null)
		{
			save = new KingSwordSave();
			save.level = 1;
			save.type = data.name;
			player.swordSkills.Add(save);
		}
		else
		{
			save.level++;
		}
		
		newLevel = save.level;
		switch(newLevel)
		{
		case 1:
			changeGold(-data.buyGoldCost, data.levels[0].type, "Sword");
			break;
		case 2:
			changeGold(-data.level2GoldCost, data.levels[1].type, "Sword");
			break;
		case 3:
			changeGold(-data.level3GoldCost, data.levels[2].type, "Sword");
			// Every sword reaching level 3 counts here. The combined achievement also needs
			// hasTopArmor and hasTopFence, and the same check runs after armor and fence upgrades,
			// so the last of the three to reach max fires it.
			AchievementsManager.upgradeSwordToMax();

			if(hasTopSword() && hasTopArmor() && hasTopFence())
			{
				AchievementsManager.upgradeTopKingSkillsToMax();
			}
			break;
		}

		// Re-announces the equipped sword only when the upgraded one is equipped, so stats tied to
		// it can refresh.
		if(getUsedSwordSkill() == data.name && onUseNewSkill != null)
		{
			onUseNewSkill(KingUpgradesWindow.SkillType.Sword);
		}
		
		if(onSkillUpgrade != null)
		{
			onSkillUpgrade(KingUpgradesWindow.SkillType.Sword, data.name, newLevel);
		}
		
		saveProfile();
		return true;
	}
	
	public bool upgradeSkill(KingArmorData data)
	{
		if(!canBuySkillUpgrade(data))
		{
			return false;
		}
		
		int newLevel = 0;
		KingArmorSave save = getArmorSave(data.name);
		if(save == null)
		{
			save = new KingArmorSave();
			save.level = 1;
			save.type = data.name;
			player.armorSkills.Add(save);
		}
		else
		{
			save.level++;
		}
		
		newLevel = save.level;
		switch(newLevel)
		{
		case 1:
			changeGold(-data.buyGoldCost, data.levels[0].type, "Armor");
			break;
		case 2:
			changeGold(-data.level2GoldCost, data.levels[1].type, "Armor");
			break;
		case 3:
			changeGold(-data.level3GoldCost, data.levels[2].type, "Armor");

			if(hasTopSword() && hasTopArmor() && hasTopFence())
			{
				AchievementsManager.upgradeTopKingSkillsToMax();
			}
			break;
		}
		
		if(getUsedArmorSkill() == data.name && onUseNewSkill != null)
		{
			onUseNewSkill(KingUpgradesWindow.SkillType.Armor);
		}
		
		if(onSkillUpgrade != null)
		{
			onSkillUpgrade(KingUpgradesWindow.SkillType.Armor, data.name, newLevel);
		}

		// Runs on every successful armor purchase or upgrade, not only the last one.
		AchievementsManager.buyArmor();
		
		saveProfile();
		return true;
	}
	
	public bool upgradeSkill(KingFenceData data)
	{
		if(!canBuySkillUpgrade(data))
		{
			return false;
		}
		
		int newLevel = 0;
		KingFenceSave save = getFenceSave(data.name);
		if(save == null)
		{
			save = new KingFenceSave();
			save.level = 1;
			save.type = data.name;
			player.fencesSkills.Add(save);
		}
		else
		{
			save.level++;
		}
		
		newLevel = save.level;
		switch(newLevel)
		{
		case 1:
			changeGold(-data.buyGoldCost, data.levels[0].type, "Fence");
			break;
		case 2:
			changeGold(-data.level2GoldCost, data.levels[1].type, "Fence");
			break;
		case 3:
			changeGold(-data.level3GoldCost, data.levels[2].type, "Fence");

			if(hasTopSword() && hasTopArmor() && hasTopFence())
			{
				AchievementsManager.upgradeTopKingSkillsToMax();
			}
			break;
		}
		
		if(getUsedFenceSkill() == data.name && onUseNewSkill != null)
		{
			onUseNewSkill(KingUpgradesWindow.SkillType.Fence);
		}
		
		if(onSkillUpgrade != null)
		{
			onSkillUpgrade(KingUpgradesWindow.SkillType.Fence, data.name, newLevel);
		}
		
		saveProfile();
		return true;
	}
	
	/// <summary>
	/// Stores the type without checking ownership. Callers must pick a skill that has a save,
	/// because getUsedSwordLevelData indexes by that save's level.
	/// </summary>
	public void useSkill(KingSwordData date)
	{
		player.usedSkills[0] = date.type;
		
		if(onUseNewSkill != null)
		{
			onUseNewSkill(KingUpgradesWindow.SkillType.Sword);
		}
		
		saveProfile();
	}
	
	public void useSkill(KingArmorData date)
	{
		player.usedSkills[1] = date.type;
		
		if(onUseNewSkill != null)
		{
			onUseNewSkill(KingUpgradesWindow.SkillType.Armor);
		}
		
		saveProfile();
	}
	
	public void useSkill(KingFenceData date)
	{
		player.usedSkills[2] = date.type;
		
		if(onUseNewSkill != null)
		{
			onUseNewSkill(KingUpgradesWindow.SkillType.Fence);
		}

		saveProfile();
	}

	/// <summary>
	/// Returns the first sword in kingSwordsDB order that is both affordable and not outranked by a
	/// higher-tier sword already owned.
	/// </summary>
	KingSwordData getFirstSwordToBuy()
	{
		foreach(KingSwordData swordData in Global.instance.kingSwordsDB)
		{
			if(canBuySkillUpgrade(swordData) && isActualSkillUpgrade(swordData))
			{ 
				return swordData;
			}
		}

		return null;
	}
	
	public void getFirstSwordToBuy(ref KingSwordData result, ref int level )
	{
		result = getFirstSwordToBuy();
		if(result != null)
		{
			KingSwordSave s = getSwordSave(result.type);
			// A sword with no save reports level 0, meaning it has not been bought yet.
			level = s == null ? 0 : s.level;
		}
	}
	
	KingArmorData getFirstArmorToBuy()
	{
		foreach(KingArmorData armorData in Global.instance.kingArmorDB)
		{
			if(canBuySkillUpgrade(armorData) && isActualSkillUpgrade(armorData))
			{
				return armorData;
			}
		}
		
		return null;
	}

	public void getFirstArmorToBuy(ref KingArmorData result, ref int level)
	{
		result = getFirstArmorToBuy();
		if(result != null)
		{
			KingArmorSave s = getArmorSave(result.type);
			level = s == null ? 0 : s.level;
		}
	}

	KingFenceData getFirstFenceToBuy()
	{
		foreach(KingFenceData fenceData in Global.instance.kingFenceDB)
		{
			if(canBuySkillUpgrade(fenceData) && isActualSkillUpgrade(fenceData))
			{
				return fenceData;
			}
		}
		
		return null;
	}
	
	public void getFirstFenceToBuy(ref KingFenceData result, ref int level)
	{
		result = getFirstFenceToBuy();
		if(result != null)
		{
			KingFenceSave s = getFenceSave(result.type);
			level = s == null ? 0 : s.level;
		}
	}

	public LevelSave findLevelSave(int id)
	{
		return player.levels.Find(s => { return s.id == id; });
	}
	
	/// <summary>
	/// A new level starts with a single default result and is added to player.levels right away, so
	/// getLastLevel counts it from then on.
	/// </summary>
	public LevelSave findOrCreateLevelSave(int id)
	{
		LevelSave level = findLevelSave(id);
		if(level == null)
		{
			level = new LevelSave();
			level.id = id;
			
			// Add default result
			LevelResultSave results = new LevelResultSave();
			level.modes.Add(results);
			
			player.levels.Add(level);
		}
		
		return level;
	}
	
	public int getLevelReward(int levelId, int stars, int difficulty)
	{
		LevelRewardsData rewardsData = Global.instance.findLevelRewardsData(levelId);
		
		// Difficulty is clamped to 0..2 to stay inside goldRewards.
		difficulty = Mathf.Clamp(difficulty, 0, 2);
		int result = rewardsData.goldRewards[difficulty];
		// On difficulty 0 stars do not matter. On harder modes, 2 stars pays half and 1 star a
		// quarter, rounded up: a 75 reward with 2 stars gives CeilToInt(37.5) = 38.
		if(difficulty != 0)
		{
			if(stars == 2)
			{
				result = Mathf.CeilToInt((float)result / 2);
			}
			else if(stars == 1)
			{
				result = Mathf.CeilToInt((float)result / 4);
			}
		}

		// A mode that already has stars pays half again, with integer division, so 38 becomes 19.
		// This lookup creates the level and mode saves when they are missing.
		if(findOrCreateLevelSave(levelId).findOrCreateMode(difficulty).stars != 0)
		{
			result /= 2;
		}

		return result;
	}
	
	public void completeLevel(int id, int difficultyLevel, int stars, int gold)
	{
		LevelSave save = findOrCreateLevelSave(id);
		LevelResultSave mode = save.findOrCreateMode(difficultyLevel);
		// Gear purchases count per attempt, so finishing the level clears them.
		mode.boughtGearsCount = 0;

		int c = 0;
		// Crystals are paid only for stars beyond the best earlier result. A best of 1 followed by
		// a 3-star win gives c = 2, and a worse run gives 0.
		if(mode.stars < stars)
		{
			c = stars - mode.stars;
			mode.stars = stars;
		}

		// The next difficulty mode opens after any win on difficulty 1 or higher, or after a
		// 3-star win on difficulty 0.
		if(difficultyLevel > 0 || mode.stars == 3)
		{
			save.findOrCreateMode(difficultyLevel + 1);
		}
		
		// The report name packs difficulty and level together, so level 12 on difficulty 2 is
		// reported as "2012".
		changeGold(gold, (difficultyLevel * 1000 +id).ToString(), "LevelReward");
		changeCrystals(c);
		earnCrystals(c, false);

		int nextLevelId = id + 1;
		// Levels 7, 17 and 27 forward the player past the two following levels
		if(id == 7)
		{
			nextLevelId = 10;
		}
		else if(id == 17)
		{
			nextLevelId = 20;
		}
		else if(id == 27)
		{
			nextLevelId = 30;
		}

		// Show next level
		save = findOrCreateLevelSave(nextLevelId);
		// The next level's save is created when missing, which also raises getLastLevel to its id.
		if(save.isHidden)
		{
			save.isHidden = false; 
		}

		player.tutorialSave.numOfWins++;
		
		// Count completed levels
		int countOfCompletedLevels = 0;
		foreach(LevelSave l in player.levels)
		{
			// Position in modes is treated as the difficulty. Levels whose modes list is too short
			// for this difficulty are skipped.
			if(l.modes.Count > difficultyLevel && l.modes[difficultyLevel].stars > 0)
			{
				countOfCompletedLevels++;
			}
		}
		AchievementsManager.completeLevel(difficultyLevel, countOfCompletedLevels);

		saveProfile();
	}

	/// <summary>
	/// Returns the highest level id that has a save, including the revealed next level, and 0 when
	/// there are none.
	/// </summary>
	public int getLastLevel()
	{
		int max = 0;
		foreach(LevelSave level in player.levels)
		{
			if(level.id > max)
			{
				max = level.id;
			}
		}

		return max;
	}

	public bool isUnlockedTurret(Turret.Type type)
	{
		TurretUnlockLevel turretUnlockLevel = Global.instance.turretUnlockLevels.Find(t => t.type == type);
		// Turret unlock levels must contain this type, since the result of Find is dereferenced. A
		// turret is unlocked once its unlock level is at or below getLastLevel.
		return turretUnlockLevel.level <= getLastLevel();
	}

	public bool canBuyTurretUpgrade(string type)
	{
		TurretUpgradeData data = Global.instance.findTurretUpgradeData(type);
		if(hasBoughtUpgrade(type))
		{
			return false;
		}

		// Upgrades beyond level 1 need the highest owned upgrade in the class to be exactly one
		// level below. For example, owning levels 1 and 2 lets only level 3 pass.
		if(data.level > 1)
		{
			TurretUpgradeData prevUpgradeData = getMaxTurretUpgrade(data.upgradeClass, data.upgradeType);
			if(prevUpgradeData == null || prevUpgradeData.level + 1 != data.level)
			{
				return false;
			}
		}

		return hasCrystals(data.crystals);
	}

	public bool hasBoughtUpgrade(string type)
	{
		TurretUpgradeData data = Global.instance.findTurretUpgradeData(type);

		TurretUpgradeData tempData = null;

		// Ownership is keyed by class and level, so any owned upgrade at the same class and level
		// counts as bought for this type.
		TurretUpgradeKey key = new TurretUpgradeKey(data.upgradeClass, data.level);
		return _turretUpgradesCache.TryGetValue(key, out  tempData);
	}

	public bool hasBoughtUpgrade(TurretUpgradeData.UpgradeClass upgradeClass, int level)
	{
		// Level 0 stands for no prerequisite and always counts as owned.
		if(level == 0)
		{
			return true;
		}

		TurretUpgradeKey key = new TurretUpgradeKey(upgradeClass, level);
		return _turretUpgradesCache.ContainsKey(key);
	}
	
	public void buyTurretUpgrade(string type)
	{
		// Checks only ownership and the crystal balance. The order of levels is enforced by
		// canBuyTurretUpgrade.
		if(hasBoughtUpgrade(type))
		{
			return;
		}

		TurretUpgradeData data = Global.instance.findTurretUpgradeData(type);
		if(!hasCrystals(data.crystals))
		{
			return;
		}

		changeCrystals(-data.crystals);

		TurretUpgradeSave save = new TurretUpgradeSave();
		save.type = data.type;

		player.turretUpgrades.Add(save);
		// The cache must be rebuilt before the lookups and listeners below, which read it.
		updateTurretUpgradesCache();

		TurretUpgradeData nextData = Global.instance.findTurretUpgradeData(data.upgradeClass, data.upgradeType, data.level + 1);

		if(onBuyTurretUpgrade != null)
		{
			// An empty next type tells listeners that this was the last level of the chain.
			onBuyTurretUpgrade(type, nextData == null ? string.Empty : nextData.type);
		}

		if(nextData == null)
		{
			AchievementsManager.buyAllTurretUpgradesOfOneType();
		}

		saveProfile();
	}

	public void resetTurretUpgrades()
	{
		int c = 0;
		// Refunds the full crystal price of every owned upgrade before clearing the list.
		foreach(TurretUpgradeSave save in player.turretUpgrades)
		{
			TurretUpgradeData data = Global.instance.findTurretUpgradeData(save.type);
			c += data.crystals;
		}

		player.turretUpgrades.Clear();
		updateTurretUpgradesCache();

		changeCrystals(c);

		if(onResetTuretUpgrades != null)
		{
			onResetTuretUpgrades();
		}

		saveProfile();
	}

	public List<TurretUpgradeData> findTurretUpgrades(Turret.Type turretType)
	{
		TurretUpgradeData.UpgradeClass upgradeClass = turretType.getClass();
		TurretUpgradeData.UpgradeSubclass upgradeSubclass = turretType.getSubclass();

		List<TurretUpgradeData> result = new List<TurretUpgradeData>();

		TurretUpgradeData tempData = null;
		// Cached levels 1 through 10 of the turret's class are scanned. An upgrade applies only
		// when its subclasses array includes this turret's subclass.
		for(int i = 1; i <= 10; i++)
		{
			if(_turretUpgradesCache.TryGetValue(new TurretUpgradeKey(upgradeClass, i), out tempData))
			{
				if(Array.IndexOf(tempData.subclasses, upgradeSubclass) != -1)
				{
					result.Add(tempData);
				}
			}
		}

		return result;
	}

	public int getTurretBuyCost(Turret.Type turretType, int originalBuyCost)
	{
		List<TurretUpgradeData> upgrades = findTurretUpgrades(turretType);

		// Percent modifiers are added to a 100% base. For example, -10 and -5 give 85, so a cost
		// of 200 becomes RoundToInt(0.85 * 200) = 170.
		float p = 100.0f;
		foreach(TurretUpgradeData data in upgrades)
		{
			p += data.gearsBuyPercent;
		}

		p /= 100;

		return Mathf.RoundToInt(p * originalBuyCost);
	}

	public int getTurretSellCost(Turret.Type turretType, int originalBuyCost)
	{
		List<TurretUpgradeData> upgrades = findTurretUpgrades(turretType);

		// Sell value starts at 70% of the buy cost. Only the largest gearsSellKoef above that
		// applies, so a turret with an upgrade of 0.8 on a 200 cost sells for 160.
		float p = 0.7f;
		foreach(TurretUpgradeData data in upgrades)
		{
			if(data.gearsSellKoef > p)
			{
				p = data.gearsSellKoef;
			}
		}

		return Mathf.RoundToInt(p * originalBuyCost);
	}

	public TurretUpgradeData getMaxTurretUpgrade(TurretUpgradeData.UpgradeClass turretClass, TurretUpgradeData.UpgradeType type)
	{
		TurretUpgradeData result = null;
		// Checks levels 3, 2 and 1 in turn within the class and returns the highest owned. The
		// type argument is not used in the lookup.
		if(_turretUpgradesCache.TryGetValue(new TurretUpgradeKey(turretClass, 3), out result))
		{
			return result;
		}

		if(_turretUpgradesCache.TryGetValue(new TurretUpgradeKey(turretClass, 2), out result))
		{
			return result;
		}

		if(_turretUpgradesCache.TryGetValue(new TurretUpgradeKey(turretClass, 1), out result))
		{
			return result;
		}

		return null;
	}
	
	/// <summary>
	/// Maps (class, level) to owned upgrade data and is rebuilt in full from player.turretUpgrades.
	/// A later save with the same class and level overwrites an earlier one.
	/// </summary>
	Dictionary<TurretUpgradeKey, TurretUpgradeData> _turretUpgradesCache = new Dictionary<TurretUpgradeKey, TurretUpgradeData>();
	/// <summary>
	/// Must run after player is replaced or turretUpgrades changes. It also rebuilds
	/// _encounteredMonsters from the tutorial save.
	/// </summary>
	void updateTurretUpgradesCache()
	{
		_turretUpgradesCache.Clear();
		foreach(TurretUpgradeSave save in player.turretUpgrades)
		{
			TurretUpgradeData data = Global.instance.findTurretUpgradeData(save.type);
			_turretUpgradesCache[new TurretUpgradeKey(data.upgradeClass, data.level)] = data;
		}

		_encounteredMonsters.Clear();
		foreach(string monster in player.tutorialSave.encounteredMonsters)
		{
			// Dictionary.Add throws on a name that is already present, so a duplicate in the saved
			// list stops the rebuild.
			_encounteredMonsters.Add(monster, true);
		}
	}
	
	public AchievementSave findOrCreateAchievementSave(string type, bool hidden)
	{
		List<AchievementSave> list = player.achievements;
		
		// The hidden flag only matters when the save is first created. An existing save keeps its
		// current state.
		AchievementSave save = list.Find(delegate(AchievementSave a) { return a.type == type; });
		if(save == null)
		{
			save = new AchievementSave();
			save.type = type;

			if(hidden)
			{
				save.state = AchievementSave.AchievementState.Hidden;
			}
			else
			{
				save.state = AchievementSave.AchievementState.Revealed;
			}

			list.Add(save);
		}
		
		return save;
	}

	public AchievementSave findAchievementSave(string type)
	{
		return player.achievements.Find(delegate(AchievementSave a) { return a.type == type; });
	}

	public AchievementsProgressSave achievementsProgress
	{
		get
		{
			return player.achievementsProgress;
		}
	}
	
	/// <summary>
	/// An unrecognized product id changes nothing but still saves. Crystal purchases pass isPayment
	/// true, so they do not raise player.level.
	/// </summary>
	public void itemPurchased(string id)
	{
		switch(id)
		{
		case "com.garrator.kob.gold1":
			changeGold(1000, string.Empty, "Purchase");
			player.ltv += 1;
			break;
		case "com.garrator.kob.gold2":
			changeGold(5000, string.Empty, "Purchase");
			player.ltv += 4;
			break;
		case "com.garrator.kob.crystal1":
			changeCrystals(10);
			earnCrystals(10, true);
			player.ltv += 1;
			break;
		case "com.garrator.kob.crystal2":
			changeCrystals(50);
			earnCrystals(50, true);
			player.ltv += 4;
			break;
		case "com.garrator.kob.ant1":
			// changeMercenaries saves on its own, so these purchases write the profile twice, the
			// second time with the updated ltv.
			changeMercenaries(2);
			player.ltv += 1;
			break;
		case "com.garrator.kob.ant2":
			changeMercenaries(5);
			player.ltv += 2;
			break;
		case "com.garrator.kob.ant3":
			changeMercenaries(30);
			player.ltv += 10;
			break;
		case "com.garrator.kob.ant0":
			changeMercenaries(2);
			player.ltv += 1;
			break;
		case "com.garrator.kob.pack1":
			changeGold(10000, string.Empty, "Purchase");
			changeCrystals(100);
			earnCrystals(100, true);
			changeMercenaries(10);
			player.ltv += 15;
			break;
		}
		
		saveProfile();
	}
	
	/// <summary>
	/// In-memory mirror of tutorialSave.encounteredMonsters for fast lookup. Only the key matters,
	/// and the stored bool is not read.
	/// </summary>
	Dictionary<string, bool> _encounteredMonsters = new Dictionary<string, bool>();
	public bool isNewMonster(string monsterName)
	{
		bool result = false;
		if(!_encounteredMonsters.TryGetValue(monsterName, out result))
		{
			return true;
		}
		
		return false;
	}

	public void addEncounteredMonster(string monsterName)
	{
		// The list and the dictionary are updated together so they stay in step, and a name
		// already seen causes no save.
		if(!_encounteredMonsters.ContainsKey(monsterName))
		{
			player.tutorialSave.encounteredMonsters.Add(monsterName);
			_encounteredMonsters.Add(monsterName, true);
			saveProfile();
		}
	}

	public int playerLevel
	{
		get
		{
			return player.level;
		}
	}

	public int ltv
	{
		get
		{
			return player.ltv;
		}
	}

	public void updateBillingCache(PurchasableItem item)
	{
		// Profiles stored without a billing cache load with a null list, so it is created on first
		// use.
		if(player.billingCache == null)
		{
			player.billingCache = new List<PurchaseItemCache>();
		}

		var cacheItem = player.billingCache.Find(i => i.id == item.Id);
		if(cacheItem == null)
		{
			cacheItem = new PurchaseItemCache();
			cacheItem.id = item.Id;

			player.billingCache.Add(cacheItem);
		}

		// Only the localized price text is stored, and each update replaces the earlier text for
		// that id.
		cacheItem.localizedPrice = item.localizedPriceString;

		saveProfile();
	}

	public string getCachedPrice(string type)
	{
		if(player.billingCache == null)
		{
			// "--.--" is shown when no price has been cached yet, either because the cache is
			// missing or the id is not in it.
			return "--.--";
		}

		var cacheItem = player.billingCache.Find(i => i.id == type);
		if(cacheItem == null)
		{
			return "--.--";
		}

		return cacheItem.localizedPrice;
	}

	/// <summary>
	/// Static and independent of the profile: it reads a separate PlayerPrefs key, so resetPlayer
	/// does not clear it.
	/// </summary>
	public static bool isPayingPlayer()
	{
		int paid = PlayerPrefs.GetInt("userHasBoughtSomething", 0);
		return paid != 0;
	}

	/// <summary>
	/// Stops at the first purchasable item, checking traps, then sword, armor and fence. Turret
	/// upgrades are not part of this check.
	/// </summary>
	public bool canBuyAnyUpgrade()
	{
		if(getFirstTrapToBuy() != null) return true;
		if(getFirstSwordToBuy() != null) return true;
		if(getFirstArmorToBuy() != null) return true;
		if(getFirstFenceToBuy() != null) return true;
		return false;
	}
}
