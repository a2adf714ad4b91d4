/*
 * Puddle that slows enemies while they stand in it, with a single SlowEffect per enemy counted
 * through effectSources, so overlapping puddles add sources instead of adding effects.
 */
using UnityEngine;
using System.Collections.Generic;

public class SlowingPuddle : TurretPuddle {

	public GameObject iconPrefab;
	public UnitStats modifier;

    protected override void Awake() {
        base.Awake();
        List<TurretUpgradeData> upgrades = Global.instance.playerManager.findTurretUpgrades(turretType);
        // The speed factor is 1 plus each upgrade's bugSpeedMod: upgrades of 0.1 and 0.2 give n =
        // 1.3.
        float n = 1.0f;
        foreach (TurretUpgradeData ud in upgrades) {
            n += ud.bugSpeedMod;
        }
        modifier.speed *= n;
    }

	protected override void enemyInSight(GameObject enemy)
	{		
		Unit unit = enemy.GetComponent<Unit>();
		
		if(!affectFlying && unit.charasteristics.isFlying) {
			return;
		}
		
		SlowEffect eff = enemy.GetComponent<SlowEffect>();
		
		if(eff == null)
		{
			eff = enemy.AddComponent<SlowEffect>();
			eff.init(iconPrefab);
			eff.modificator = modifier;
		}
		else {
			eff.effectSources ++;
		}
	}

	protected override void enemyOutSight(GameObject enemy)
	{
		// Uses the same flying filter as entry, so the counts stay balanced.
		if(!affectFlying && enemy.GetComponent<Unit>().charasteristics.isFlying) {
			return;
		}

		SlowEffect eff = enemy.GetComponent<SlowEffect>();
		
		if(eff != null)
		{
			eff.effectSources --;
		}
	}
}
