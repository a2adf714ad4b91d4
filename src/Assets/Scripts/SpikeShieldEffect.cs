/*
 * Reflects part of melee damage back. Each melee hit the Unit takes from another unit calls
 * makeDamage on that attacker with the hit scaled by returningDamage and rounded up. For example,
 * 7 damage at 0.5 returns 4.
 */
using UnityEngine;

public class SpikeShieldEffect : MonoBehaviour 
{
    Unit unit;
    public float returningDamage;

    void Start()
    {
        this.unit = gameObject.GetComponent<Unit>();
        this.unit.onMeleeDamagedByUnit += onMeleeDamagedByUnit;
    }

    void OnDestroy()
    {
        // Skips unhooking when no Unit was found in Start.
        if (unit != null)
        {
            this.unit.onMeleeDamagedByUnit -= onMeleeDamagedByUnit;
        }
    }

    void onMeleeDamagedByUnit(Unit damager, int damage)
    {
        damager.makeDamage(Mathf.CeilToInt((float)damage * returningDamage), global::Unit.DamageType.Type1, 
                                        false, unit.getAttackerType(), unit.getType());
    }
}
