/*
 * Drives the first-battle tutorial and the pre-battle comics. onStartBattle caches the level and,
 * on the easiest difficulty, queues comics for the level, traps and each turret. The later
 * handlers step a chain of hints through building a turret, choosing the machine gun, building a
 * second turret, starting the wave and speeding up, tracked by the private flags. The chain runs
 * only on level 1 while firstInstructionsShowed is false, and onNextWaveShown sets that flag to
 * end it.
 */
using System.Collections.Generic;
using UnityEngine;

public class BattleTutorialGUI : TutorialManager
{
    public GameObject tutorialPrefab;
    public TutorialHintConfig firstTurretStone;
    public TutorialHintConfig startBattleButton;
    public TutorialHintConfig startWaveButton;
    public TutorialHintConfig secondTurretStone;
    public TutorialHintConfig machineGunHint;
    public TutorialHintConfig simpleTowerHint;
    public TutorialHintConfig hpBarHint;
    public TutorialHintConfig gearsHint;
    public TutorialHintConfig waveBarHint;
    public TutorialHintConfig pauseHint;
    
    private TutorialSave tutorial;
    private bool _firstTurretBuilt;
    private bool _secondTurretBuilt;
    private bool _firstStoneOccupied;
    private bool _secondStoneOccupied;
    private bool _firstWaveStarted;
    private bool _secondWaveStarted;

    private TurretPlace place1;
    private TurretPlace place2;

    private int _level;

	void Start()
    {
        tutorial = Global.instance.playerManager.tutorial;
    }

	public void onStartBattle (int level, int difficulty, List<Turret.Type> turrets)
    {
        // The stones are looked up by GameObject name only for the first tutorial run;
        // onTurretBuilt compares against them.
        if (level == 1 && !tutorial.firstInstructionsShowed)
        {
            place1 = GameObject.Find("TurretPlace1").GetComponent<TurretPlace>();
            place2 = GameObject.Find("TurretPlace2").GetComponent<TurretPlace>();
        }

        _level = level;
        // Comics need the easiest difficulty and at least one turret; other levels keep id NONE
        // unless the trap branch below replaces it.
        if (difficulty == 0 && turrets.Count > 0) // first difficulty only
        {
            List<string> images = new List<string>();
            int id = TutorialManager.NONE;

            switch (level)
            {
                case 1:
                    id = TutorialManager.BATTLE_FIRST_TURRETS;
                    break;

                case 5:
                    id = TutorialManager.BATTLE_ANTS;
                    images.Add("tut_img1_dopants_1");
                    images.Add("tut_img1_dopants_2");

                    break;
            }

            // comics for traps
            if (!Global.instance.playerManager.tutorial.trapTutorialShowed)
            {
                bool anyTrapInInventory = false;
                // Inventory slots may be null; any non-null entry counts as a trap.
                foreach (TrapInInventorySave tramSave in Global.instance.playerManager.getTrapsInventory())
                {
                    if (tramSave != null)
                    {
                        anyTrapInInventory = true;
                        break;
                    }
                }

                if (anyTrapInInventory)
                {
                    // Overrides the level id, so level 5 with a trap sends BATTLE_TRAPS while
                    // keeping the ant images.
                    id = TutorialManager.BATTLE_TRAPS;
                    images.Add("tut_img1_traps");

                    Global.instance.playerManager.tutorial.trapTutorialShowed = true;
                }
            }
            
            // Turret images follow the others: level 5 with traps and turret A01_1 gives
            // dopants_1, dopants_2, traps, then tut_img1_turret_A01_1.
            foreach (var turret in turrets)
            {
                images.Add("tut_img1_turret_" + turret);
            }

            showSequenceOfComicses(tutorialPrefab, id, "turrets/", images);
        }
        
        if (_level == 1 && !tutorial.firstInstructionsShowed)
        {
            showHint(firstTurretStone, LocDB.Get("#hint_build_turret"), TutorialManager.BATTLE_BUILD_TURRET);
        }
    }
	
    public void onBuildMenuShow()
    {
        // Destroying hints first completes the last shown hint's step, for example
        // BATTLE_BUILD_TURRET after the player taps the stone.
        destroyAllHints();
        if (_level == 1 && !tutorial.firstInstructionsShowed)
        {
            if (!_firstTurretBuilt)
            {
                showHint(machineGunHint, LocDB.Get("#hint_build_machine_gun"), TutorialManager.BATTLE_BUILD_MACHINEGUN);
            }
            else if (!_secondTurretBuilt)
            {
                showHint(simpleTowerHint, LocDB.Get("#hint_build_simple_tower"), TutorialManager.BATTLE_BUILD_SIMPLE_TOWER);
            }
        }
    }

    public void onTurretBuilt(TurretPlace place)
    {
        if (_level == 1 && !tutorial.firstInstructionsShowed)
        {
            // Records which stone is taken so the next hint points at the other one.
            if (place == place1)
            {
                _firstStoneOccupied = true;
            }
            else if (place == place2)
            {
                _secondStoneOccupied = true;
            }
            destroyAllHints();

            if (!_firstTurretBuilt)
            {
                // if player has enough gears to build 2 turrets
                var battleState = States.State<BattleState>();
                // Affordability is judged against the A01_1 buy cost: with a cost of 80 and 100
                // gears, the first flag is set and the second-stone hint is shown.
                if (battleState.gears >= Global.instance.findTurretData(Turret.Type.A01_1).chars.buyCost)
                {
                    TutorialHintConfig anotherTurretPlace = _secondStoneOccupied ? firstTurretStone : secondTurretStone;
                    showHint(anotherTurretPlace, LocDB.Get("#hint_build_turret2"), TutorialManager.BATTLE_BUILD_TURRET2);
                    _firstTurretBuilt = true;
                }
                else if (!_secondTurretBuilt)
                {
                    TutorialHintConfig anotherTurretPlace = _secondStoneOccupied ? firstTurretStone : secondTurretStone;
                    showHint(anotherTurretPlace, LocDB.Get("#hint_build_turret2"), TutorialManager.BATTLE_BUILD_TURRET2);
                    // Without enough gears the second flag is set first and _firstTurretBuilt
                    // stays false. The next build then goes through this block again and sets it.
                    _secondTurretBuilt = true;                 
                }
                else
                {
                    _firstTurretBuilt = true;
                }
            }
            else
            {
                if (!_secondTurretBuilt)
                {
                    _secondTurretBuilt = true;
                }
            }

            // Both flags set before the first wave is the cue to point at the start button.
            if (_secondTurretBuilt && _firstTurretBuilt && !_firstWaveStarted)
            {
                showHint(startBattleButton, LocDB.Get("#hint_tap_to_start"), TutorialManager.BATTLE_START_WAVE);
            }
        }
    }

    public void onWaveStarted()
    {
        // On level 1, hints are cleared on every wave start, even after the tutorial has ended.
        if (_level == 1)
        {
            destroyAllHints();
            if (!tutorial.firstInstructionsShowed && !_firstWaveStarted)
            {
                // Timed hints; the flag limits them to the first wave.
                showHint(hpBarHint, LocDB.Get("#hint_tip_hp_bar"), TutorialManager.BATTLE_AFTER_WAVE1, 7f);
                showHint(gearsHint, LocDB.Get("#hint_tip_gears"), TutorialManager.NONE, 7f);
                showHint(waveBarHint, LocDB.Get("#hint_tip_wave_bar"), TutorialManager.NONE, 7f);
                showHint(pauseHint, LocDB.Get("#hint_tip_pause"), TutorialManager.NONE, 7f);
                _firstWaveStarted = true;
            }
        }
    }

    public void onNextWaveShown()
    {
        if (_level == 1 && !tutorial.firstInstructionsShowed)
        {
            destroyAllHints();
            if (_firstWaveStarted && !_secondWaveStarted)
            {
                showHint(startWaveButton, LocDB.Get("#hint_tap_to_speedup"), TutorialManager.BATTLE_START_WAVE2);
                _secondWaveStarted = true;
                // Ends the level-1 chain; every handler above checks this flag.
                tutorial.firstInstructionsShowed = true;
            }
        }
    }
}
