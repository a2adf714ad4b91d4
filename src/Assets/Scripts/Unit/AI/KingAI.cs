/*
 * AI for a stationary unit: getNextCheckpoint always returns zero, so it never moves, and copyFrom
 * copies nothing. It ranks monsters by the path left to their track end. It has no flying
 * restriction, so its melee targets are simply the nearest units that carry an AI.
 */
using UnityEngine;
using System.Collections.Generic;

public class KingAI : AIController
{
    private float    hitTime;
    private float    deadTime;
    private GameObject      target;

    public KingAI ()
    {
    }

    public void init( Unit unit_ )
    {
        _unit   = unit_;
    }

    override public bool isNearbyTarget( Vector2 v1, Vector2 v2 )
    {
        return Mathf.Abs( v1.x - v2.x ) < 0.01 && Mathf.Abs( v1.y - v2.y ) < 0.01;
    }

    override public void copyFrom(AIController ai)
    {
    }

    override public Vector2 getNextCheckpoint()
    {
        return Vector2.zero;
    }

    override public GameObject getLeftUnitFromList(List<GameObject> unitList, List<GameObject> exclude, bool ignoreMeleeSlots)
    {
        float           distance    = float.MaxValue;
        GameObject      result      = null;

        foreach (GameObject unit in unitList)
        {
            // A null exclude list means nothing is excluded.
            if (exclude!=null && exclude.IndexOf(unit)!=-1) { continue; }

            Monster    monster    = unit.GetComponent<Monster>();

            if (monster!=null)
            {
                // The lowest remaining path wins; units without a Monster component are never
                // chosen.
                float   monsterPath = monster.sqrDistanceToTrackEnd();

                if (result==null || monsterPath<distance)
                {
                    distance    = monsterPath;
                    result      = unit;
                }
            }
        }
        return result;

    }

    override public GameObject getUnitForMeleeAttack(List<GameObject> unitList, List<GameObject> exclude)
    {
        List<GameObject>    filteredUnitList    = new List<GameObject>();
        GameObject          result              = null;

        foreach (GameObject item in unitList)
        {
            if (exclude==null || exclude.IndexOf(item)==-1)
            {
                filteredUnitList.Add( item );
            }
        }
        result = findNoncombatantUnit( filteredUnitList );

        return result;
    }

    /// <summary>
    /// Melee is allowed against every enemy, flying or not, so findNoncombatantUnit accepts any
    /// unit that has an AI.
    /// </summary>
    override public bool canMeleeAttackEnemy(Unit enemy)
    {
        return true;
    }
}
