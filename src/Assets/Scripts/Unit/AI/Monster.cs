/*
 * Enemy AI that walks a Track checkpoint by checkpoint and is destroyed when it runs past the last
 * one. init attaches the unit to a track, places it and snaps it to the nearest checkpoint.
 * getNextCheckpoint then advances the index each time the unit arrives, and checkSpeed slows the
 * unit near corners using speeds the track computes. The remaining path length ranks monsters for
 * defender targeting. Flying monsters can only melee enemies that can block flyers.
 */
using UnityEngine;
using System.Collections.Generic;

public class Monster : AIController
{
    private Track               _track;

    private List<Unit>          attacked;

    private int                 _checkpointID;

    private Vector2             _checkpoint         = Vector2.zero;

    public Monster ()
    {
    }

    public void init( Unit unit_, Track track_, Vector2 pos )
    {
        _unit   = unit_;
        _track  = track_;
        // The unit's PlayMaker state machine reads the track from this variable, and the unit is
        // reparented under the track's transform.
        gameObject.GetComponent<PlayMakerFSM>().FsmVariables.GetFsmGameObject( "track" ).Value = _track.gameObject;
        transform.parent    = _track.transform;

        // The position must be set before attachToNearestCheckpoint, which searches from the
        // current position.
        transform.position = BaseGameSettings.gamePosition(pos);

        attachToNearestCheckpoint();
    }

    public Vector3 prognoseMoveAlongPath( float time, float speed )
    {
        Vector2 point = BaseGameSettings.prognoseUnitMoveAlongPath(transform.position, _track, _checkpointID, time, speed);

        return new Vector3(point.x, point.y, 0f);
    }

    override public void copyFrom(AIController ai)
    {
        Monster  destination = ai as Monster;
        init( GetComponent<Unit>(), destination._track, destination.transform.position );
    }

    public void attachToNearestCheckpoint()
    {
        _checkpointID  = _track.getNearestCheckpoint( transform.position );
        _checkpoint    = _track.getPoint( _checkpointID );
    }


    private Vector2 checkNextCheckpoint(Track track)
    {
        // A zero checkpoint restarts the walk at index 0 and moves the unit onto the first point.
        if (_checkpoint == Vector2.zero)
        {
            _checkpointID = 0;
            transform.position = track.getPoint(0);
        }
        else if (isNearbyTarget(_checkpoint, transform.position))
        {
            // Arrival uses the 0.01 tolerance of isNearbyTarget on both axes.
            _checkpointID++;
        }

        if (_checkpointID < track.getLength())
        {
            _checkpoint = track.getPoint(_checkpointID);
        }
        else
        {
            // Past the end, for example index 5 on a five-point track, the checkpoint resets to
            // zero and the unit is destroyed.
            _checkpoint = Vector2.zero;
            stealLife();
        }
        return _checkpoint;
    }

    override public void checkSpeed()
    {
        // Inside the after-corner zone the current moving speed is kept as it is; neither the
        // before-corner speed nor the normal speed is applied.
        if (speedAffectedAfterCorner())
        {
            return;
        }

        if(speedAffectedBeforeCorner())
        {
            setSpeedBeforeCorner();
        }
        else
        {
            // Outside both corner zones the moving speed returns to the unit's speed, which is
            // never below 5.
            setNormalSpeed();
        }
    }

    private bool speedAffectedAfterCorner()
    {
        // affect speed after corner
        float distFromPrevCheckpoint = _track.getDistToCheckpoint(_checkpointID-1, transform.position);

        if (distFromPrevCheckpoint < _track.getAffectedDistAfterCorner(_checkpointID-1, _unit.charasteristics.speed))
        {
            return true;
        }
        return false;
    }
    private bool speedAffectedBeforeCorner()
    {
        float distToCheckPoint    = _track.getDistToCheckpoint(_checkpointID, transform.position);

        if (distToCheckPoint < _track.getAffectedDistBeforeCorner(_checkpointID, _unit.charasteristics.speed))
        {
            return true;
        }
        return false;
    }

    private void setSpeedBeforeCorner()
    {
         float  before            = _track.getSpeedBeforeCorner( _checkpointID, _unit.charasteristics.speed );

         _unit.charasteristics.stats.__movingSpeed = before;
    }
    private void setNormalSpeed()
    {
        _unit.charasteristics.stats.__movingSpeed = _unit.charasteristics.speed;
    }

    private void stealLife()
    {
        _unit.destroy();
    }

    override public bool isNearbyTarget(Vector2 v1, Vector2 v2)
    {
        return Mathf.Abs(v1.x - v2.x) < 0.01f && Mathf.Abs(v1.y - v2.y) < 0.01f;
    }

    override public Vector2 getNextCheckpoint()
    {
        Vector2 p1 = checkNextCheckpoint( _track );
        return p1;
    }

    override public GameObject getLeftUnitFromList(List<GameObject> unitList, List<GameObject> exclude, bool ignoreMeleeSlots)
    {
        float           dist        = float.MaxValue;
        GameObject      result      = null;

        foreach(GameObject unit in unitList)
        {
            if(exclude!=null && exclude.IndexOf(unit)!=-1){continue;}

            // Chooses the unit with the smallest x, the leftmost one; ignoreMeleeSlots has no
            // effect here.
            if (result==null || unit.transform.position.x<dist)
            {
                dist    = unit.transform.position.x;
                result  = unit;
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

    public float sqrDistanceToTrackEnd()
    {
        // The result is a plain length, not a squared one: the distance to the current checkpoint
        // plus each later segment. At (0,0) with checkpoints (3,4) and then (3,10) ahead, it gives
        // 5 + 6 = 11.
        float   result  = ((Vector2)transform.position-_track.getPoint(_checkpointID)).magnitude;

        for(int i=_checkpointID;i<_track.getLength()-1;++i)
        {
            Vector2 diff    = _track.getPoint(i)-_track.getPoint(i+1);
            result         += diff.magnitude;
        }
        return result;
    }

    override public bool canMeleeAttackEnemy(Unit enemy)
    {
        if(_unit.charasteristics.isFlying && !enemy.charasteristics.canBlockFlying)
        {
            return false;
        }
        return true;
    }
    public WavePath getPath()
    {
        return _track.getPath();
    }
}
