/*
 * Holds one formation prefab per difficulty level and forwards every spawning query to the
 * FormationSpawn it instantiates in init, so init must run before any of them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class FormationSpawnContainer : EnemySpawn
{
    public List<GameObject> modes;
    public int groupPower;
    public string groupName;

    private FormationSpawn formationSpawn;

    /// <summary>
    /// A difficulty level outside the modes list falls back to the first mode. The budget and
    /// delays are copied before formationSpawn.init, because init scales that budget; the new
    /// object takes the container's name and is placed under the container's parent.
    /// </summary>
    public void init(float difficultyMod, int difficultyLevel)
    {
        GameObject prefab = null;
        if(difficultyLevel >= 0 && difficultyLevel < modes.Count)
        {
            prefab = modes[difficultyLevel];
        }
        else
        {
            difficultyLevel = 0;
            prefab = modes[difficultyLevel];
        }

        GameObject g = (GameObject)Instantiate(prefab);
        formationSpawn = g.GetComponent<FormationSpawn>();
        formationSpawn._groupPower = this.groupPower;
        formationSpawn.delayAfterPrev = this.delayAfterPrev;
        formationSpawn.delaySeconds = this.delaySeconds;
        g.name = this.name;
        formationSpawn.transform.parent = transform.parent;

        formationSpawn.init(difficultyMod);
    }

    public override List<GameObject> spawnEnemy(WavePath path, float timer)
    {
        return formationSpawn.spawnEnemy(path, timer);
    }

    public override bool notSpawnedYet(float timer_)
    {
        return formationSpawn.notSpawnedYet(timer_);
    }
    public override bool isSpawningNow(float timer_)
    {
        return formationSpawn.isSpawningNow(timer_);
    }

    public override bool isAlreadySpawned(float timer_)
    {
        return formationSpawn.isAlreadySpawned(timer_);
    }


    public override bool isActive()
    {
        return formationSpawn.isActive();
    }
}
