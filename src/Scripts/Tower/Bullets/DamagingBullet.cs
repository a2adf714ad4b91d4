/*
 * A lobbed shell that both slows and damages over time each unit it hits, directly or by splash.
 * Awake scales the slow duration, slow speed and damage rate by the player's upgrades for this
 * turret type, and applyAtUnit adds or refreshes SlowEffect and DOTEffect components on the unit.
 */
using UnityEngine;

public class DamagingBullet : BulletTarget
{
    public GameObject iconPrefab;

    public UnitStats modifier;
    public float duration = 1;
    public int damagePerSecond = 10;

    protected override void Awake()
    {
        base.Awake();

        var ups = Global.instance.playerManager.findTurretUpgrades(turretType);
        float dmod = 1;
        float v = 1;
        float dpsmod = 1;
        // Upgrades add up. Example: two upgrades with singleDamage 20 give dpsmod 1.4, turning 10
        // damage per second into 14; the int cast truncates.
        foreach (var up in ups)
		{
            dmod += up.bugSlowdownDurationMod;
            v += up.bugSpeedMod;
            dpsmod += up.chars.singleDamage / 100f; // HACK
		}

        duration *= dmod;
        modifier.speed *= v;
        damagePerSecond = (int)(dpsmod * damagePerSecond); // hack
    }

    protected override void applyAtUnit( Unit unit, bool isSplash )
    {
		base.applyAtUnit( unit, isSplash );

        SlowEffect slow = unit.GetComponent<SlowEffect>();

        // Only a newly added effect gets this shell's settings; an existing one is only reset.
        if (slow == null)
        {
            slow = unit.gameObject.AddComponent<SlowEffect>();
            slow.init(iconPrefab);
            slow.modificator = modifier;
            slow.duration = duration;
        }
        else
        {
            slow.reset();
        }

        DOTEffect dot = unit.GetComponent<DOTEffect>();

        if (dot == null)
        {
            dot = unit.gameObject.AddComponent<DOTEffect>();
            dot.duration = duration;
            dot.damagePerSecond = damagePerSecond;
            dot.attackerType = Unit.AttackerType.Turret;
            dot.attackerName = turretType .ToString();
        }
        else
        {
            dot.reset();
        }
    }
}
