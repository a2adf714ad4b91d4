/*
 * Serializable snapshot of a player's progress: currencies, level results, owned and inventory
 * traps, tickets, king equipment skills, used skills, turret upgrades, achievements, tutorial
 * state and cached store prices. Every list and nested save object is created with the instance,
 * so a freshly constructed save has no null collections to guard against before it is filled.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class PlayerSave
{
    public int version;
    public int crystals;
    /// <summary>
    /// A new save starts with 50 gold, while every other counter begins at zero.
    /// </summary>
    public int gold = 50;
    public int antMercenaries;
    public int ltv;
    public int level;
    public List<LevelSave> levels = new List<LevelSave>();
    public List<TrapSave> traps = new List<TrapSave>();
    public List<TrapInInventorySave> trapsInventory = new List<TrapInInventorySave>();    
    public List<TicketSave> tickets = new List<TicketSave>();
    public List<KingSwordSave> swordSkills = new List<KingSwordSave>();
    public List<KingArmorSave> armorSkills = new List<KingArmorSave>();
    public List<KingFenceSave> fencesSkills = new List<KingFenceSave>();
    public List<string> usedSkills = new List<string>();
    public List<TurretUpgradeSave> turretUpgrades = new List<TurretUpgradeSave>();
    public List<AchievementSave> achievements = new List<AchievementSave>();
    public TutorialSave tutorialSave = new TutorialSave();
    public AchievementsProgressSave achievementsProgress = new AchievementsProgressSave();
    public List<PurchaseItemCache> billingCache = new List<PurchaseItemCache>();
}

[Serializable]
public class PurchaseItemCache
{
    /// <summary>
    /// Store item id paired with the price text kept for it.
    /// </summary>
    public string id;
    public string localizedPrice;
}

[Serializable]
public class TicketSave
{
    public string ticketType;
    public int value;
    public string friendId;
}

[Serializable]
public class TrapInInventorySave
{
    public string type;
    public int level;
}

[Serializable]
public class TrapSave
{
    public string type;
    public int level;
    public int progress;
}

[Serializable]
public class TurretUpgradeSave
{
    public string type;
}
