/*
 * Extension methods on Turret.Type that read the upgrade grouping from the type. The two digits
 * after the letter give the class, 01 to 04, and the suffix _1 or _2 gives the subclass within
 * that class. getClass and getSubclass return the TurretUpgradeData enums, whose class values are
 * the OR of their two subclass flags. getAlterTurret swaps a type for its sibling with the other
 * suffix, keeping the same letter and class. Every method lists the same thirty-two types, and any
 * other value falls through to a fixed default.
 */
using System;
using UnityEngine;

public static class TurretsExtension
{

    /// <summary>
    /// Only the class digits matter here, not the letter or suffix: A03_2 and D03_1 both give _03.
    /// </summary>
    public static TurretUpgradeData.UpgradeClass getClass(this Turret.Type turretType)
    {
        switch (turretType)
        {
            // Stacked empty case labels fall through to the shared return below them.
            case Turret.Type.A01_1: 
            case Turret.Type.B01_1:
            case Turret.Type.C01_1: 
            case Turret.Type.A01_2:
            case Turret.Type.B01_2:
            case Turret.Type.C01_2:
            case Turret.Type.D01_1:
            case Turret.Type.D01_2:
                return TurretUpgradeData.UpgradeClass._01;
            
            case Turret.Type.A02_1:
            case Turret.Type.B02_1:
            case Turret.Type.C02_1:
            case Turret.Type.A02_2:
            case Turret.Type.B02_2:
            case Turret.Type.C02_2:
            case Turret.Type.D02_1:
            case Turret.Type.D02_2:
                return TurretUpgradeData.UpgradeClass._02;

            case Turret.Type.A03_1:
            case Turret.Type.B03_1:
            case Turret.Type.C03_1:
            case Turret.Type.A03_2:
            case Turret.Type.B03_2:
            case Turret.Type.C03_2:
            case Turret.Type.D03_1:
            case Turret.Type.D03_2:
                return TurretUpgradeData.UpgradeClass._03;
            
            case Turret.Type.A04_1:
            case Turret.Type.B04_1:
            case Turret.Type.C04_1:
            case Turret.Type.A04_2:
            case Turret.Type.B04_2:
            case Turret.Type.C04_2:
            case Turret.Type.D04_1:
            case Turret.Type.D04_2:
                return TurretUpgradeData.UpgradeClass._04;
        }
        // An unlisted type logs an error and returns _01. From the return value alone, it cannot
        // be told apart from a real class-1 turret.
        Debug.LogError("Undefined turretType : " + turretType+ " for upgrades");
        return TurretUpgradeData.UpgradeClass._01;
    }

    /// <summary>
    /// Keeps both the class digits and the suffix. For example, C02_2 gives _02_2 (flag 8), which
    /// is one of the two bits of _02 (12).
    /// </summary>
    public static TurretUpgradeData.UpgradeSubclass getSubclass(this Turret.Type turretType)
    {
        switch (turretType)
        {
            case Turret.Type.A01_1:
            case Turret.Type.B01_1:
            case Turret.Type.C01_1:
            case Turret.Type.D01_1:
                return TurretUpgradeData.UpgradeSubclass._01_1;
            case Turret.Type.A01_2:
            case Turret.Type.B01_2:
            case Turret.Type.C01_2:
            case Turret.Type.D01_2:
                return TurretUpgradeData.UpgradeSubclass._01_2;

            case Turret.Type.A02_1:
            case Turret.Type.B02_1:
            case Turret.Type.C02_1:
            case Turret.Type.D02_1:
                return TurretUpgradeData.UpgradeSubclass._02_1;
            case Turret.Type.A02_2:
            case Turret.Type.B02_2:
            case Turret.Type.C02_2:
            case Turret.Type.D02_2:
                return TurretUpgradeData.UpgradeSubclass._02_2;

            case Turret.Type.A03_1:
            case Turret.Type.B03_1:
            case Turret.Type.C03_1:
            case Turret.Type.D03_1:
                return TurretUpgradeData.UpgradeSubclass._03_1;
            case Turret.Type.A03_2:
            case Turret.Type.B03_2:
            case Turret.Type.C03_2:
            case Turret.Type.D03_2:
                return TurretUpgradeData.UpgradeSubclass._03_2;

            case Turret.Type.A04_1:
            case Turret.Type.B04_1:
            case Turret.Type.C04_1:
            case Turret.Type.D04_1:
                return TurretUpgradeData.UpgradeSubclass._04_1;
            case Turret.Type.A04_2:
            case Turret.Type.B04_2:
            case Turret.Type.C04_2:
            case Turret.Type.D04_2:
                return TurretUpgradeData.UpgradeSubclass._04_2;
        }
        // An unlisted type logs an error and returns _01_1, the same value as a real A01_1.
        Debug.LogError("Undefined turretType : " + turretType + " for upgrades");
        return TurretUpgradeData.UpgradeSubclass._01_1;
    }

    /// <summary>
    /// Keeps the letter and class and flips only the suffix, so applying it twice returns the
    /// starting type, e.g. B04_1 goes to B04_2 and back again.
    /// </summary>
    public static Turret.Type getAlterTurret(this Turret.Type type)
    {
        switch (type)
        {
            case Turret.Type.A01_1: return Turret.Type.A01_2;
            case Turret.Type.B01_1: return Turret.Type.B01_2;
            case Turret.Type.C01_1: return Turret.Type.C01_2;
            case Turret.Type.D01_1: return Turret.Type.D01_2;

            case Turret.Type.A01_2: return Turret.Type.A01_1;
            case Turret.Type.B01_2: return Turret.Type.B01_1;
            case Turret.Type.C01_2: return Turret.Type.C01_1;
            case Turret.Type.D01_2: return Turret.Type.D01_1;

            case Turret.Type.A02_1: return Turret.Type.A02_2;
            case Turret.Type.B02_1: return Turret.Type.B02_2;
            case Turret.Type.C02_1: return Turret.Type.C02_2;
            case Turret.Type.D02_1: return Turret.Type.D02_2;

            case Turret.Type.A02_2: return Turret.Type.A02_1;
            case Turret.Type.B02_2: return Turret.Type.B02_1;
            case Turret.Type.C02_2: return Turret.Type.C02_1;
            case Turret.Type.D02_2: return Turret.Type.D02_1;

            case Turret.Type.A03_1: return Turret.Type.A03_2;
            case Turret.Type.B03_1: return Turret.Type.B03_2;
            case Turret.Type.C03_1: return Turret.Type.C03_2;
            case Turret.Type.D03_1: return Turret.Type.D03_2;

            case Turret.Type.A03_2: return Turret.Type.A03_1;
            case Turret.Type.B03_2: return Turret.Type.B03_1;
            case Turret.Type.C03_2: return Turret.Type.C03_1;
            case Turret.Type.D03_2: return Turret.Type.D03_1;

            case Turret.Type.A04_1: return Turret.Type.A04_2;
            case Turret.Type.B04_1: return Turret.Type.B04_2;
            case Turret.Type.C04_1: return Turret.Type.C04_2;
            case Turret.Type.D04_1: return Turret.Type.D04_2;

            case Turret.Type.A04_2: return Turret.Type.A04_1;
            case Turret.Type.B04_2: return Turret.Type.B04_1;
            case Turret.Type.C04_2: return Turret.Type.C04_1;
            case Turret.Type.D04_2: return Turret.Type.D04_1;
        }
        // An unlisted type is returned as D04_1 with nothing logged. D04_1 itself maps to D04_2,
        // so for such input a second swap does not return the value passed in.
        return Turret.Type.D04_1;
    }
}
