/*
 * Defensive unit AI that holds a circular nest around its track point and targets monsters.
 * Movement asks for a random point inside the nest's circle collider until the unit stands on it,
 * then returns zero. getLeftUnitFromList prefers the monster with the least path left before its
 * track ends. Melee goes to the nearest acceptable unit, with flying rules set by both sides'
 * characteristics.
 */
using UnityEngine;
using System.Collections.Generic;

public class Guardian : AIController
{
    public enum Class
    {
        Melee,
        Distance,
        Mage,
        Healer,
        Summoner
    }
    public enum Tactics
    {
        Attack,
        Defence,
        Support,
        Healing,
        Sabotage,
        ShiftTargeting
    }


    public GameObject       trackPoint;
    public int              healthPotions = 2;

    private Vector2         anchor;
    private float           hitTime;
    private float           deadTime;
    private GameObject      spawnPos;
    private GameObject      target;
    public bool             isReserved;


    public Guardian ()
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

    public void launch( GameObject trackPoint_ )
    {
        // A null track point is logged but still stored, so getNextCheckpoint then returns zero
        // and the guardian stays put.
        if(trackPoint_ == null)
        {
            Debug.LogError("Invalid track point for Guardian");
        }

        trackPoint  = trackPoint_;
        isReserved  = false;
    }

    override public void copyFrom(AIController ai)
    {
        // Expects another Guardian; any other AI type makes the cast yield null and the next line
        // throw.
        Guardian  destination = ai as Guardian;
        launch( destination.trackPoint );
    }

    override public Vector2 getNextCheckpoint()
    {
        if( trackPoint != null)
        {
            Collider2D[]    colliders       = Physics2D.OverlapPointAll(transform.position);
            CircleCollider2D  collider2D    = trackPoint.GetComponent<CircleCollider2D>();

            bool            onNest          = false;
            foreach(Collider2D item in colliders)
            {
                if(item == collider2D )
                {
                    onNest = true;
                    break;
                }
            }

            if(!onNest)
            {
                CircleCollider2D collider = trackPoint.GetComponent<CircleCollider2D>();
                // A new random point is chosen on each call while the unit is off the nest, so the
                // target can change from frame to frame.
                return Utils.getRandomPointInCircle(collider);
            }
        }
        return Vector2.zero;
    }


    override public GameObject getLeftUnitFromList(List<GameObject> unitList, List<GameObject> exclude, bool ignoreMeleeSlots)
    {
        float           distance    = float.MaxValue;
        GameObject      result      = null;

        foreach (GameObject unit in unitList)
        {
            if (exclude!=null && exclude.IndexOf(unit)!=-1) { continue; }

            Monster    target    = unit.GetComponent<Monster>();

            if (target!=null)
            {
                // A smaller remaining path means the monster is closer to its track end, so it
                // wins: a monster 3 units from its end beats one 10 units away.
                float   targetPath  = target.sqrDistanceToTrackEnd();

                if (result==null || targetPath<distance)
                {
                    distance = targetPath;
                    result = unit;
                }
            }
        }
        return result;

    }

    override public GameObject getUnitForMeleeAttack(List<GameObject> unitList, List<GameObject> exclude)
    {
        List<GameObject> filteredUnitList = new List<GameObject>();
        GameObject result = null;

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
    /// Returns the first unit that carries a Monster component, or null.
    /// </summary>
    GameObject findLowestTauntedUnit(List<GameObject> units)
    {
        GameObject result = null;

        foreach (GameObject unit in units)
        {
            Monster monster = unit.GetComponent<Monster>();

            if (monster!=null)
            {
                if (result==null)
                {
                    result = unit;
                }
            }
        }
        return result;
    }

    override public bool canMeleeAttackEnemy(Unit enemy)
    {
        // A guardian able to block flyers may melee anything. Otherwise a flying guardian hits
        // anything and a ground guardian hits only ground enemies.
        if(_unit.charasteristics.canBlockFlying)
        {
            return true;
        }

        return _unit.charasteristics.isFlying || !enemy.charasteristics.isFlying;
    }

}
