/*
 * A ground puddle that slows and damages enemies while they stand in it, counting itself as one
 * source on the shared SlowEffect and DOTEffect components. Awake scales slow speed and damage
 * rate by turret upgrades; entering the zone adds an effect or a source, and leaving removes a
 * source.
 */
using UnityEngine;

public class DamagingPuddle : TurretPuddle
{
    public GameObject iconPrefab;
    
    public UnitStats modifier;
    public int damagePerSecond = 10;
    
    protected override void Awake()
    {
        base.Awake();

        var ups = Global.instance.playerManager.findTurretUpgrades(turretType);

        float v = 1;
        float dpsmod = 1;

        foreach (var up in ups)
		{
            v += up.bugSpeedMod;
            // singleDamage counts as a percentage: 25 raises 10 damage per second to 12 after
            // truncation.
            dpsmod += up.chars.singleDamage / 100f; // HACK
		}

        modifier.speed *= v;
        damagePerSecond = (int)(dpsmod * damagePerSecond); // hack
    }
    
    protected override void enemyInSight(GameObject enemy)
    {
		Unit unit = enemy.GetComponent<Unit>();
		
		// Flying units are ignored unless affectFlying is set; enemyOutSight applies the same test
		// so sources stay balanced.
		if( !affectFlying && unit.charasteristics.isFlying )
		{
			return;
		}
 
        SlowEffect slow = enemy.GetComponent<SlowEffect>();

        if (slow == null)
        {
            slow = enemy.AddComponent<SlowEffect>();
            slow.init(iconPrefab);
            slow.modificator = modifier;
        }
        else
        {
            // An existing effect gains one more source instead of a second component.
            slow.effectSources++;
        }          

		DOTEffect dot = enemy.GetComponent<DOTEffect>();

		if (dot == null)
        {
            dot = enemy.AddComponent<DOTEffect>();
            dot.damagePerSecond = damagePerSecond;
            dot.attackerType = Unit.AttackerType.Turret;
            dot.attackerName = turretType.ToString();
        }
        else
        {
            dot.effectSources++;
        }  
    }
    
    protected override void enemyOutSight(GameObject enemy)
    {
		// Same flying test as enemyInSight, so a unit skipped on entry is not decremented on exit.
		if( !affectFlying && enemy.GetComponent<Unit>().charasteristics.isFlying )
		{
			return;
		}

        SlowEffect slow = enemy.GetComponent<SlowEffect>();
        if (slow != null)
        {
            slow.effectSources--;
        }

		DOTEffect dot = enemy.GetComponent<DOTEffect>();
		if(dot != null)
		{
			dot.effectSources--;
		}
    }
}
