/*
 * Ties a group of units into a formation: one commander and any number of slaves whose speed is
 * locked to a shared value. Slaves take the speed passed to addSlave, and setCommander copies the
 * commander's speed onto every slave registered so far. Kill events keep the list current: a dead
 * slave is dropped, and a dead commander sends every slave back to its base speed and notifies it.
 * FormationPosition holds the per-slot placement data set in the inspector.
 */
using System.Collections.Generic;
using UnityEngine;

public class Formation : MonoBehaviour
{
    public FormationPosition[]  spawns;

    [HideInInspector]
    private int                   commanderSpeed;
    [HideInInspector]
    private Unit                  commander                = null;
    [HideInInspector]
    private List<Unit>            slaves                   = new List<Unit>();

    public Formation ()
    {
    }


    void Awake()
    {
    }

    public void setCommander( Unit commander_)
    {
        commander = commander_;
        // Subscribing here lets the formation learn of the commander's death; onCommanderKilled
        // removes this subscription again.
        commander.onKilled += onCommanderKilled;

        foreach (Unit slave in slaves)
        {
            if (commander!=null)
            {
                slave.charasteristics.stats.speed = commander.charasteristics.stats.speed;
                slave.charasteristics.stats.__movingSpeed = commander.charasteristics.stats.speed;
            }
        }
    }

    public void addSlave( Unit slave_, float speed )
    {
        slaves.Add( slave_ );
        slave_.onKilled += onSlaveKilled;
        slave_.charasteristics.stats.speed = speed;
        slave_.charasteristics.stats.__movingSpeed = speed;
    }

    public void onCommanderKilled( GameObject c )
    {
        commander.onKilled -= onCommanderKilled;
        commander = null;

        foreach (Unit slave in slaves)
        {
            // Base stats are the snapshot taken when the unit's characteristics woke, so this
            // restores the speed the slave had before joining.
            slave.charasteristics.stats.speed           = slave.charasteristics.baseStats.speed;
            slave.charasteristics.stats.__movingSpeed   = slave.charasteristics.baseStats.speed;

            if (slave.onCommanderKilled !=null)
            {
                slave.onCommanderKilled( c );

            }
        }
    }

    public void onSlaveKilled( GameObject s )
    {
        Unit slave = s.GetComponent<Unit>();
        slaves.Remove(slave);
        slave.onKilled -= onSlaveKilled;
    }

    /// <summary>
    /// Returns every non-commander slot in array order; an empty spawns array gives an empty list.
    /// </summary>
    public List<FormationPosition>  getNonCommanderSpawns()
    {
        List<FormationPosition>  result = new List<FormationPosition>();

        foreach (FormationPosition spawn in spawns)
        {
            if (spawn.isCommander == false)
            {
                result.Add( spawn );
            }
        }
        return result;
    }

    /// <summary>
    /// Returns the first slot marked as commander, or null if none is marked.
    /// </summary>
    public FormationPosition getCommanderSpawn()
    {
        foreach (FormationPosition spawn in spawns)
        {
            if (spawn.isCommander)
            {
                return spawn;
            }
        }
        return null;
    }
}

[System.Serializable]
public class FormationPosition
{
    const float SquaresToSeconds = 0.075f;

    public bool             isCommander;
    public int              trackId;
    public float            delay;
    [HideInInspector]
    public GameObject       prefabForSpawn;
    [HideInInspector]
    public bool             isActive = true;

    public FormationPosition ()
    {
    }

    /// <summary>
    /// Converts a spacing given in squares into a time delay for a unit moving at the given speed.
    /// For example, a delay of 20 at speed 3 gives 0.075 × 20 / 3 = 0.5 seconds. A speed of zero or
    /// below returns 0 instead of dividing.
    /// </summary>
    public float getDelayInSeconds(float unitSpeedInUnits)
    {
        if (unitSpeedInUnits <= 0.0f)
        {
            return 0.0f;
        }
        return SquaresToSeconds * delay / unitSpeedInUnits;
    }
}
