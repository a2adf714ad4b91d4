/*
 * Holds a turret's purchase cost, shell speed and combat stats; baseStats keeps an untouched copy
 * of the inspector stats while upgrades are folded into stats.
 */
using UnityEngine;

public class TurretChars : MonoBehaviour
{
    [HideInInspector]
    public TurretStats baseStats;
    public TurretStats stats;

    public int buyCost = 100;
    public int shellSpeed = 400;

    private Turret turret;

    void Awake()
    {
        turret = GetComponent<Turret>();
        baseStats = stats.clone();
    }

    public int getBuyCost()
    {
        // Fetched lazily in case this is called before Awake has run.
        if (turret == null)
        {
            turret = GetComponent<Turret>();
        }
        int res = Global.instance.playerManager.getTurretBuyCost(turret.type, buyCost);
        return res;
    }

    public void applyUpgrades()
    {
        var upgrades = Global.instance.playerManager.findTurretUpgrades(turret.type);
        // Each upgrade is applied as a percentage on top of the current stats, so calling this
        // again compounds them.
        foreach (var i in upgrades)
        {
            stats += i.chars;
        }
    }

    public int singleDamage
    {
        get { return stats.singleDamage; }
    }
    public Unit.DamageType singleDamageType
    {
        get { return stats.singleDamageType; }
    }
    public int splashDamage
    {
        get { return stats.splashDamage; }
    }
}
