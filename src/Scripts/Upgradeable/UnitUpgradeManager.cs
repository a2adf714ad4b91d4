/*
 * Static upgrade hooks with no effect: upgradeUnit always returns null and addUnitSkill does
 * nothing.
 */
using UnityEngine;

public class UnitUpgradeManager
{
    public UnitUpgradeManager()
    {

    }

    public static GameObject upgradeUnit(Unit unit, GameObject prefab)
    {
        return null;
    }

    public static void addUnitSkill(UnitActiveSkill script, GameObject unitObject)
    {
    
    }
}
