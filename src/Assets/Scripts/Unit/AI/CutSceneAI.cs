/*
 * AI for a unit that neither picks targets nor follows a track: the movement and targeting queries
 * log an error and return zero or null, copyFrom does nothing, and melee is always allowed.
 */
using UnityEngine;
using System.Collections.Generic;

public class CutSceneAI : AIController
{
    public CutSceneAI ()
    {
    }

    override public bool isNearbyTarget( Vector2 v1, Vector2 v2 )
    {
        // A position counts as reached when both axes are within 0.01 units.
        return Mathf.Abs( v1.x - v2.x ) < 0.01f && Mathf.Abs( v1.y - v2.y ) < 0.01f;
    }

    override public Vector2 getNextCheckpoint()
    {
        Debug.LogError( "Invalid call!" );
        return Vector2.zero;
    }

    public void init( Unit unit_ )
    {
        _unit = unit_;
    }

    override public void copyFrom(AIController ai)
    {
    }

    override public GameObject getLeftUnitFromList(List<GameObject> unitList, List<GameObject> exclude, bool ignoreMeleeSlots)
    {
        Debug.LogError( "Invalid call!" );
        return null;
    }

    override public GameObject getUnitForMeleeAttack(List<GameObject> unitList, List<GameObject> exclude)
    {
        Debug.LogError( "Invalid call!" );
        return null;
    }

    override public bool canMeleeAttackEnemy(Unit enemy)
    {
        return true;
    }
}
