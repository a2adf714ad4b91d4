/*
 * Describes one timed enemy spawn. Callers poll it with a running timer to learn whether it is
 * waiting, due or done, and call spawnEnemy once it is due. Spawning builds the enemy from a
 * prefab, attaches a Monster AI on a track of the given path and registers it with the battle's
 * orientation system. It then deactivates the spawn so it fires once.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemySpawn : MonoBehaviour
{
    public float        delaySeconds;
    public float        delayAfterPrev;
    public GameObject   enemyPrefab;

    protected bool      _isActive      = true;

    public EnemySpawn ()
    {
    }
    
    void Start ()
    {
    }

    /// <summary>
    /// True while the timer is still below the configured delay; the active flag is not consulted.
    /// </summary>
    public virtual bool notSpawnedYet( float timer_ )
    {
        return delaySeconds > timer_;
    }

    public virtual bool isSpawningNow( float timer_ )
    {
        return _isActive && delaySeconds <= timer_;
    }

    /// <summary>
    /// Depends only on the active flag, so the timer argument has no effect.
    /// </summary>
    public virtual bool isAlreadySpawned( float timer_ )
    {
        return !_isActive;
    }

    public virtual List<GameObject> spawnEnemy( WavePath path, float timer )
    {
        List<GameObject>    result  = new List<GameObject>();
        OrientationSystem   os      = States.State<BattleState>().orientationSystem;

        // Without an orientation system nothing is created, the list comes back empty and the
        // spawn stays active, so a later poll can try again.
        if ( os!=null )
        {
            // This start position is temporary; Monster.init moves the enemy onto the first point
            // of its track.
            GameObject  newEnemy    = (GameObject) Instantiate( enemyPrefab, new Vector3(0f,10f,0f), Quaternion.identity );
            Utils.removeCloneInName( newEnemy );
            Monster     monster     = newEnemy.AddComponent<Monster>();
            Unit        enemy       = newEnemy.GetComponent<Unit>();

            Track       track   = null;

            if(enemy.isBoss)
            {
                track = path.getTrack(0);
            }
            else{
                track = path.getRandomTrack();
            }

            monster.init(enemy, track, track.getPoint(0));

            enemy.init( "Monster", monster );
            os.unitCreated( newEnemy );
            _isActive = false;
            result.Add(newEnemy);

            // check new monster type and activate popup if new.
            if(Global.instance.playerManager.isNewMonster(newEnemy.name))
            {
                Global.instance.playerManager.addEncounteredMonster(newEnemy.name);
                States.State<BattleState>().onNewBug(enemyPrefab);
            }
        }
        return result;
    }
    
	void Update ()
    {
    }

    public virtual bool isActive()
    {
        return _isActive;
    }

}
