/*
 * Component whose public lists, serialized by Unity and set in the inspector, hold data records
 * for traps, king items, turret upgrades, dialogs, level bonuses and level rewards.
 */
using UnityEngine;
using System.Collections.Generic;

public class GlobalDBPart : MonoBehaviour
{
    public List<TrapData> trapsDB;
    public List<KingSwordData> kingSwordsDB;
    public List<KingArmorData> kingArmorDB;
    public List<KingFenceData> kingFenceDB;
    public List<TurretUpgradeData> turretUpgradesDB;
    public List<DialogData> dialogsDB;
    public List<LevelBonusData> bonusesDB;
    public List<LevelRewardsData> levelRewardsDB;
}
