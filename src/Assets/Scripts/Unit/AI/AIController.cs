/*
 * Base class for unit AI: each subclass supplies movement checkpoints, arrival tests, target
 * picking and melee rules, and all of them share one nearest-target search. Per-frame speed
 * adjustment is an optional hook whose default does nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class AIController : MonoBehaviour
{
    public delegate void    onEmptyAttackSlotHandler( GameObject unit );

    public onEmptyAttackSlotHandler onEmptyAttackSlot;

    protected Unit _unit;

    protected AIController ()
    {
    }

    public abstract Vector2 getNextCheckpoint();
    public abstract bool isNearbyTarget( Vector2 v1, Vector2 v2 );
    public abstract void copyFrom(AIController ai);
    public abstract GameObject getLeftUnitFromList(List<GameObject> unitList, List<GameObject> exclude, bool ignoreTauntSlots);
    public abstract GameObject getUnitForMeleeAttack(List<GameObject> unitList, List<GameObject> exclude);
    public abstract bool canMeleeAttackEnemy(Unit enemy);

    /// <summary>
    /// Picks the unit nearest to this object among those carrying an AIController that
    /// canMeleeAttackEnemy accepts. Squared distances keep the same order without a square root.
    /// Returns null for an empty list or when no unit qualifies.
    /// </summary>
    protected GameObject findNoncombatantUnit(List<GameObject> units)
    {
        float           distance    = float.MaxValue;
        GameObject      result      = null;

        foreach (GameObject unit in units)
        {
            AIController        ai          = unit.GetComponent<AIController>();

            if (ai!=null)
            {
                Unit unitCharacteristics = unit.GetComponent<Unit>();

                if (canMeleeAttackEnemy(unitCharacteristics))
                {
                    float               tempDistance    = (unit.transform.position - transform.position).sqrMagnitude;

                    if (result==null || tempDistance<distance)
                    {
                        distance = tempDistance;
                        result = unit;
                    }
                }
            }
        }
        return result;
    }

    public virtual void checkSpeed()
    {

    }

}
