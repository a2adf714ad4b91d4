/*
 * A serializable bundle of turret combat numbers, with a field-by-field copy and an addition that
 * treats the right operand as percentage changes.
 */
using UnityEngine;

[System.Serializable]
public class TurretStats 
{
    public float cooldown = 1;
    public int maxRadius = 300;
    public int minRadius;
    public int singleDamage = 10;
    public Unit.DamageType singleDamageType;
    public int splashDamage = 10;
    public int splashRadius;

    public TurretStats clone()
    {
        var res = new TurretStats();
        res.cooldown = cooldown;
        res.singleDamage = singleDamage;
        res.singleDamageType = singleDamageType;
        res.splashDamage = splashDamage;
        res.maxRadius = maxRadius;
        res.minRadius = minRadius;
        res.splashRadius = splashRadius;
        return res;
    }

    /// <summary>
    /// Every nonzero field of c2 scales the matching field of c1 by (1 + c2/100); a zero leaves it
    /// unchanged, and singleDamageType always comes from c1. Integer results are truncated:
    /// singleDamage 10 plus 15 gives (int)11.5 = 11, and cooldown 1 plus -20 gives 0.8.
    /// </summary>
    public static TurretStats operator +(TurretStats c1, TurretStats c2)
    {
        // Works on a copy, so neither operand is modified.
        TurretStats res = c1.clone();
        if (c2.cooldown != 0)
        {
            float percent = (float)c2.cooldown / 100;
            res.cooldown = res.cooldown * (1 + percent);
        }
        if (c2.singleDamage != 0)
        {
            float percent = (float)c2.singleDamage / 100;
            res.singleDamage = (int)(res.singleDamage * (1 + percent));
        }
        if (c2.splashDamage != 0)
        {
            float percent = (float)c2.splashDamage / 100;
            res.splashDamage = (int)(res.splashDamage * (1 + percent));
        }
        if (c2.maxRadius != 0)
        {
            float percent = (float)c2.maxRadius / 100;
            res.maxRadius = (int)(res.maxRadius * (1 + percent));
        }
        if (c2.minRadius != 0)
        {
            float percent = (float)c2.minRadius / 100;
            res.minRadius = (int)(res.minRadius * (1 + percent));
        }
        if (c2.splashRadius != 0)
        {
            float percent = (float)c2.splashRadius / 100;
            res.splashRadius = (int)(res.splashRadius * (1 + percent));
        }
        return res;
    }
}
