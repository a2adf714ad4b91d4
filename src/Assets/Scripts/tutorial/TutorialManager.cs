/*
 * Base class for the tutorial screens. It spawns hint prefabs under tutorialPanel and keeps
 * untimed hints in a list. destroyAllHints fades them and reports the id of the most recent hint
 * to Global.instance.completeTutorial. Comics sequences are handed to PTutorialState after that
 * state is pushed.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialManager : MonoBehaviour {

    public const int NONE = -1;

    public const int MAP_SELECT_FLAG = 1;
    public const int BATTLE_FIRST_TURRETS = 2;
    public const int MAP_START_BATTLE = 3;

    public const int BATTLE_BUILD_TURRET = 4;
    public const int BATTLE_BUILD_MACHINEGUN = 5;
    public const int BATTLE_BUILD_TURRET2 = 6;
    public const int BATTLE_BUILD_SIMPLE_TOWER = 7;
    public const int BATTLE_START_WAVE = 8; 
    public const int BATTLE_AFTER_WAVE1 = 9;    
    public const int BATTLE_START_WAVE2 = 10;

    /// <summary>
    /// These ids reuse values 6 to 9 of the battle ids, so completeTutorial receives the same
    /// number for either meaning.
    /// </summary>
    public const int MAP_TO_ANTHILL = 6;
    public const int ANTHILL_UPGRADES = 7;
    public const int BATTLE_ANTS = 8;
    public const int BATTLE_TRAPS = 9;
    
    public GameObject tutorialPanel;
    public GameObject tutorialComicsPanel;
    public GameObject hintPrefab;

    private List<GameObject> hints;
    private int currentId = NONE;

    protected void showHint (Transform place, string text, int id)
    {
        // The place must carry a TutorialHintConfig component.
        showHint(place.gameObject.GetComponent<TutorialHintConfig>(), text, id);
    }

    protected void showHint(TutorialHintConfig place, string text, int id)
    {
        showHint(place, text, id, -1f);
    }

    protected void showHint(TutorialHintConfig place, string text, int id, float time)
    {
        GameObject go = NGUITools.AddChild(tutorialPanel, hintPrefab);
        go.transform.position = place.transform.position;

        TutorialHint hint = go.GetComponent<TutorialHint>();
        hint.init(place, text);
        
        if (hints == null)
        {
            hints = new List<GameObject>();
        }
        
        // Every call overwrites the id, timed hints included, so only the last shown id is
        // completed.
        currentId = id;

        // Timed hints destroy themselves and stay out of the list; untimed ones wait for
        // destroyAllHints.
        if (time > 0)
        {
            hint.hideAfter(time);
        }
        else
        {
            hints.Add (go);
        }
    }

    protected void showSequenceOfComicses(GameObject prefab, int id, string path, List<string> images)
    {
        States.Push<PTutorialState>();
        States.State<PTutorialState>().showSequenceOfComicses(prefab, id, path, images);
    }
    
    public void destroyAllHints()
    {
        if (hints == null || hints.Count == 0)
            return;

        foreach (GameObject go in hints)
        {
            // Entries already destroyed by Unity compare equal to null and are skipped.
            if (null != go)
            {
                go.GetComponent<TutorialHint>().hideAfter(0);
            }
        }
        hints.Clear();

        if (currentId != NONE)
        {
            Global.instance.completeTutorial(currentId);

            currentId = NONE;
        }
    }
}
