/*
 * Asset for one turret upgrade step: the turret class and stat it changes, its level, its crystal
 * price, and its stat modifiers.
 */
using System.Runtime;
using UnityEngine;

public class TurretUpgradeData : ScriptableObject
{

    public const int MaxTurretUpgradeLevel = 10;

    public string type;
    public UpgradeClass upgradeClass;
    public UpgradeType upgradeType;
    public int level;

    public UpgradeSubclass[] subclasses;

    public TurretStats chars;

    public int crystals = 100;
    public float physicalDamageIgnored;

    public float bugSlowdownDurationMod;
    public float bugSpeedMod;

    public float gearsBuyPercent;
    public float gearsSellKoef;


    /// <summary>
    /// Each class value is the bitwise OR of its two subclass flags. For example, _02 = 4 | 8 = 12,
    /// so every subclass flag is one bit of its class value.
    /// </summary>
    public enum UpgradeClass
    {
        _01 = 3,
        _02 = 12,
        _03 = 48,
        _04 = 192,
    }

    /// <summary>
    /// Single-bit flags, two for each class, doubling from 1 to 128.
    /// </summary>
    public enum UpgradeSubclass
    {
        _01_1 = 1,
        _01_2 = 2,
        _02_1 = 4,
        _02_2 = 8,
        _03_1 = 16,
        _03_2 = 32,
        _04_1 = 64,
        _04_2 = 128
    }

    public enum UpgradeType
    {
        BuyCost, SellCost, Damage, CooldownTime, Piercing, MaxRadius,MinRadius,AntDamage, SlowdownDuration, SlowdownPower,SplashRadius
    }
}
