/*
 * Runs a level's waves in order. init gathers fence places, the waves under the level settings
 * object and the turret places, and gives each wave a difficulty that rises from the first wave to
 * the last. spawnNextWave starts the next queued wave, and Update waits until it has spawned
 * everything, then reports the end of the wave. A win is declared once no waves remain and no
 * monsters are left, or once the boss is killed. The turret queries count places and built
 * turrets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;


public class LevelMap : MonoBehaviour
{
    public TrapsWall trapsWall;
    public GameObject turretPlacesFolder;

    private Wave currentWave;

    /// <summary>
    /// Number of waves started so far: 1 during the first wave, and equal to wavesCount during the
    /// last.
    /// </summary>
    private int _currentWaveIndex = 0;

    [HideInInspector]
    public int wavesCount = 0;

    bool _started = false;
    bool _gameOver = false;

    [HideInInspector]
    public LevelSettings settings;

    [HideInInspector]
    public List<TurretPlace> turretPlaces;

    [HideInInspector]
	public AudioSource music;

    [HideInInspector]
    int difficultyMode;

    List<Wave> waves = new List<Wave>();


    public KingPlace kingPlace;
    public List<FencePlace> fencePlaces;
 
    void Awake()
    {
        // Relies on an object tagged LevelSettings that carries a LevelSettings component.
        settings = GameObject.FindGameObjectWithTag("LevelSettings").GetComponent<LevelSettings>();
    }

    public void init(int _diffMode)
    {
        difficultyMode = _diffMode;

        FencePlace[] fencePlaces_ = FindObjectsOfType<FencePlace>();
        fencePlaces = new List<FencePlace>();
        foreach (FencePlace fencePlace in fencePlaces_)
            fencePlaces.Add(fencePlace);

        //список волн< врагов >
        Wave[] waves_ = settings.GetComponentsInChildren<Wave>();
        foreach (Wave currentWave in waves_)
            waves.Add(currentWave);

        //список качалок
        TurretPlace[] turretPlaces_ = turretPlacesFolder.GetComponentsInChildren<TurretPlace>();
        foreach (TurretPlace currentTurretPlace in turretPlaces_)
            turretPlaces.Add(currentTurretPlace);

        wavesCount = waves.Count;
        for (int i = 0; i < waves.Count; i++ )
        {
            // Base difficulty plus a linear ramp that reaches totalDifficulty - 1 at the last
            // wave. Example: with 5 waves, a mode modifier of 0.1 and a total difficulty of 2,
            // wave 2 gets 1 + 0.1 + 2 × 0.25 = 1.6. A single wave gets no ramp.
            float diffMod = 1f + Global.instance.difficultyModByDifficulty[difficultyMode] + (wavesCount > 1 ? i*((settings.totalDifficulty(difficultyMode) - 1f)/(wavesCount - 1)) : 0f); 

            //ищем во всех волнах такого под номером i.
            Wave currentWave =  waves[i];
            
            // Passed as non-endless, so each wave builds its formations now rather than when it
            // starts.
            currentWave.init(diffMod, difficultyMode, false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (_gameOver || !_started) return;

        // Waves before the last are dropped once fully spawned, and the level then pauses until
        // spawnNextWave is called again. The last wave stays referenced until it destroys itself.
        if (currentWave != null && !isLastWave())
            if (currentWave.allSpawned())
            {
                currentWave = null;
                _started = false;
				States.State<BattleState> ().onWaveEnded ();
			}

        OrientationSystem playerSystem = States.State<BattleState>().orientationSystem;
        if (playerSystem != null)
        {
            // Wave destroys its own object once all its monsters are killed, and Unity's equality
            // then reports the destroyed reference as null, which lets this condition fire after
            // the last wave.
            if ((waves.Count == 0 && currentWave == null && playerSystem.getUnitsByFaction("Monster").Count == 0) || playerSystem.bossIsKilled)
            {
                _started = false;
                _gameOver = true;
                // _gameOver is set before win, so later frames return early and the win runs only
                // once.
                win();
            }
        }
    }

    public void spawnNextWave()
    {
        // The index is incremented even when no wave is left to start.
        _started = true;
        _currentWaveIndex++;
		if (_currentWaveIndex == 1) {
			BattleUI.instance.playSound (BattleUI.instance.firstWaveSound);
		} else if(isLastWave())
		{
			BattleUI.instance.playSound (BattleUI.instance.lastWaveSound);
		}


        // A mid-battle dialog is pushed only at the seventh wave of level 30 in difficulty mode 0,
        // and only if such a dialog exists; skipping it pops the dialog state.
        if (_currentWaveIndex == 7)
        {
            BattleState battleState = States.State<BattleState>();
            if (battleState.levelToLoad == 30 && (difficultyMode == 0))
            {
                DialogData dialogData = Global.instance.findDialog(DialogData.DialogTime.MiddleBattle, battleState.levelToLoad);
                if (dialogData != null)
                {
                    PDialogState dialogState = States.State<PDialogState>();
                    dialogState.onSkip = () =>
                    {
                        States.Pop();
                    };
                    dialogState.dialogData = dialogData;
                    States.Push<PDialogState>();
                }
            }
        }

        // Waves are taken from the front, in the order GetComponentsInChildren returned them.
        if (waves.Count > 0)
        {
            currentWave = waves[0];
            waves.RemoveAt(0);
            currentWave.start();
            BattleUI.instance.waveSpawned(_currentWaveIndex, currentWave.totalTime); 
        }         
    }

    bool isLastWave()
    {
        return _currentWaveIndex == wavesCount;
    }

    public int currentWaveID
    {
        get
        {
            return _currentWaveIndex;
        }
    }

    /// <summary>
    /// Delays the win by one second through a coroutine.
    /// </summary>
    void win()
    {
        StartCoroutine(winCor());
    }

    private IEnumerator winCor()
    {
        yield return new WaitForSeconds(1f);
        States.State<BattleState>().win();
    }

    public int getTotalTurrets()
    {
        int count = 0;
        foreach(TurretPlace tp in turretPlaces)
        {
            if (tp.turret != null)
                count++;
        }
        return count;

    }

    /// <summary>
    /// Number of turret places, whether built or not.
    /// </summary>
    public int getTotalStones()
    {
        int count = turretPlaces.Count;
        return count;
    }

    /// <summary>
    /// Counts built turrets at level 3.
    /// </summary>
    public int getTopLevelTurrets()
    {
        int count = 0;
        foreach (TurretPlace tp in turretPlaces)
        {
            if (tp.turret != null)
            {
                if (tp.turret.level == 3)
                    count++;
            }
        }
        return count;
    }
}
