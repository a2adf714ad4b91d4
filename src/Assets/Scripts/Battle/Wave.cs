/*
 * Groups subwaves into one wave and advances them on a shared timer. After start, each fixed step
 * ticks every subwave and latches allSpawned once none is still spawning. On the first step where
 * every subwave is cleared, it triggers a shout and destroys the wave's own GameObject.
 */
using UnityEngine;


public class Wave : MonoBehaviour {

    bool _allSpawned = false;
    bool _allKilled = false;

    float _timer = 0;

    SubWave[] _subwaves;

    int _difficultyLevel = 0;

    bool _started = false;

    bool _endlessLevel = true;

    public float totalTime = 0;

    float _difficultyMod = 1f;

    public Wave()
    {

    }

    void Start()
    {
        _subwaves = GetComponentsInChildren<SubWave>();
    }

    /// <summary>
    /// Non-endless waves prepare their subwaves immediately, while endless ones wait for start.
    /// This reads _subwaves, so it must follow Start.
    /// </summary>
    public void init(float waveDifficulty, int difficultyLevel, bool isEndlessLevel)
    {
        _difficultyMod = waveDifficulty;
        _difficultyLevel = difficultyLevel;
        _endlessLevel = isEndlessLevel;

        if (!_endlessLevel)
        {
            initSubwaves();
        }
    }

    void initSubwaves()
    {
        foreach (SubWave sw in _subwaves)
        {
            sw.init(_difficultyMod, _difficultyLevel, _endlessLevel);
        }
    }

    public void start()
    {
        if (_endlessLevel)
        {
            initSubwaves();
        }
        _started = true;
        foreach (SubWave sw in _subwaves)
        {
            sw.start();
        }
    }

    void FixedUpdate()
    {
        if (!_started)
            return;

        // Time.deltaTime inside FixedUpdate returns the fixed step, so _timer holds the seconds
        // elapsed since start.
        _timer += Time.deltaTime;

        bool stillActive = false;
        bool all_Killed = true;
        foreach (SubWave sw in _subwaves)
        {
            sw.tick(_timer);
            if (sw.stillActive())
            {
                stillActive = true;
            }
            if (!sw.allKilled())
            {
                all_Killed = false;
            }
        }

        // Once set, _allSpawned is never cleared.
        if (!stillActive)
        {
            _allSpawned = true;
        }
        if (all_Killed)
        {
            // Destroy takes effect later, so the _allKilled flag keeps the shout and Destroy from
            // repeating.
            if(!_allKilled)
            {
                BattleUI.instance.antsShouts.onWaveBeenWinned();
                Destroy(gameObject);
            }
            _allKilled = true;
        }
    }

    public bool allSpawned()  // for check when to spawn other wave. *return*: <<true>> - all enemies are spawned; <<false>> if enemies still spawning
    {
        return _allSpawned;
    }
    public bool allKilled()    // to check END of wave. *return*: <<true>> - all enemies are killed;  <<false>> - some enemies are alive
    {
        return _allKilled;
    }
}
