/*
 * Runs one group of enemy spawns along a single path and tracks whether they have all spawned and
 * all died. Spawns are found among the children in Start, prepared by init or start depending on
 * the endless flag, and polled by tick with the wave's running time. Each released monster gets
 * difficulty-scaled hit points and loot, and is tracked until its destroyed event removes it.
 */
using System.Collections.Generic;
using UnityEngine;

public class SubWave : MonoBehaviour {

    public WavePath path;

    EnemySpawn[] _enemies;
    bool _allMonstersSpawned = false;
    int _difficultyLevel = 0;

    /// <summary>
    /// Starts true, so a subwave with no spawns counts as already cleared.
    /// </summary>
    bool _allMonstersKilled = true;

    bool _endlessLevel = true;

    float _difficultyMod = 1f;

    List<GameObject> _monsters = new List<GameObject>();

    void Start()
    {
        _enemies = GetComponentsInChildren<EnemySpawn>(); 
    }

    public void init(float difficultyMod, int difficultyLevel, bool isEndlessLevel)
    {
        _difficultyMod = difficultyMod;
        _difficultyLevel = difficultyLevel;
        _endlessLevel = isEndlessLevel;


        if (!_endlessLevel)
        {
            initMonsters();
        }
    }

    /// <summary>
    /// Reads _enemies, which Start fills, so it must run after Start. Only formation spawns and
    /// their containers are initialized here.
    /// </summary>
    void initMonsters()
    {
        bool hasMonsters = _enemies.Length > 0;
        foreach (EnemySpawn es in _enemies)
        {
            
            if (es is FormationSpawn)
            {
                FormationSpawn fs = es as FormationSpawn;
                fs.init(_difficultyMod);
            }
            if (es is FormationSpawnContainer)
            {
                FormationSpawnContainer fsc = es as FormationSpawnContainer;
                fsc.init(_difficultyMod, _difficultyLevel);
            }
        }

        if (hasMonsters)
        {
            _allMonstersKilled = false;
        }
    }


    public void start()
    {
        if (_endlessLevel)
        {
            initMonsters();
        }
    }

    public void tick(float timer_)
    {
        // Reset on every tick, then cleared again by any spawn that has not started or is still
        // releasing units.
        _allMonstersSpawned = true; ;
        foreach (EnemySpawn es in _enemies)
        {
            if (es.notSpawnedYet(timer_))
            {
                _allMonstersSpawned = false;
            }
            else if (es.isSpawningNow(timer_))
            {
                List<GameObject> newMonsters = es.spawnEnemy(path, timer_);
                foreach (GameObject monster in newMonsters)
                {
                    Unit m = monster.GetComponent<Unit>();
                    
                    m.onDestroyed += onMonsterDestroyed;
                    // Example: 100 hit points with a modifier of 1.25 becomes 125; loot of 3 with
                    // a modifier of 1.5 becomes 4.5, rounded up to 5.
                    m.charasteristics.maxHitPoints = Mathf.FloorToInt(Global.instance.hitPointsDifficultyMod(_difficultyLevel) * m.charasteristics.maxHitPoints);
                    m.charasteristics.loot = Mathf.CeilToInt(Global.instance.gearsRewardDifficultyMod(_difficultyLevel) * m.charasteristics.loot);

                    _monsters.Add(monster);
                }
                
                if (es.isSpawningNow(timer_))
                {
                    _allMonstersSpawned = false;
                }
                updateKilled();

            }
            else if (es.isAlreadySpawned(timer_))
            {

            }
        }
        // This final call sees the completed spawned flag; the calls inside the loop may see a
        // partial value.
        updateKilled();
    }

    void onMonsterDestroyed(GameObject m)
    {
        m.GetComponent<Unit>().onDestroyed -= onMonsterDestroyed;
        _monsters.Remove(m);
        updateKilled();
    }


    void updateKilled()
    {
        // True only when every spawn has finished and no tracked monster is still alive.
        _allMonstersKilled = _allMonstersSpawned && _monsters.Count == 0;
    }

    public bool stillActive()  // for check when to spawn other wave. *return*: <<true>> if enemies still spawning; <<false>> - all enemies are spawned 
    {
        return !_allMonstersSpawned;
    }

    public bool allKilled()    // to check END of wave. *return*: <<true>> - all enemies are killed;  <<false>> - some enemies are alive
    {
        return _allMonstersKilled;
    }


    void OnInspectorGUI()
    {
        // Keeps the subwave one unit below its parent.
        transform.position = transform.parent.position + Vector3.down;
    }
}
