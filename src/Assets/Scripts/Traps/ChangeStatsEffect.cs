/*
 * Applies modificator to the Unit's stats for the effect's lifetime: Start adds it and OnDestroy
 * subtracts it. For bosses, any speed change is halved around 1 just for the add or subtract and
 * then restored, so the amount removed matches the amount added.
 */
using UnityEngine;

public class ChangeStatsEffect : ContinuousEffect
{
    public UnitStats modificator;
    protected Unit unit;


    protected override void Start()
    {
        base.Start();
        this.unit = this.GetComponent<Unit>();
        // For a boss, a speed of 1.6 becomes 1.3 for the add. Dividing the offset by 0.5
        // afterwards restores 1.6.
        if (unit.isBoss && this.modificator.speed != 1f)
            this.modificator.speed = 1f + (this.modificator.speed - 1f) * 0.5f;
        unit.charasteristics.stats += this.modificator;
        if (unit.isBoss && this.modificator.speed != 1f)
            this.modificator.speed = 1f + (this.modificator.speed - 1f) / 0.5f;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Halves the speed the same way before subtracting, so a boss gets back exactly the speed
        // it lost or gained.
        if (unit.isBoss && this.modificator.speed != 1f)
            this.modificator.speed = 1f + (this.modificator.speed - 1f) * 0.5f;
        unit.charasteristics.stats -= this.modificator;
        if (unit.isBoss && this.modificator.speed != 1f)
            this.modificator.speed = 1f + (this.modificator.speed - 1f) / 0.5f;
    }

}//end of class
