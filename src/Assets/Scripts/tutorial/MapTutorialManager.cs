/*
 * Shows world-map and difficulty-window hints while the tutorial is active, choosing by the win
 * count in the shared TutorialSave.
 */
using UnityEngine;

public class MapTutorialManager : TutorialManager
{
    public Transform firstLocation;
    public Transform anthillButton;
    public Transform startBattle;

	public void onWorldMapOpened (MapScroller map)
    {
        TutorialSave tutorial = Global.instance.playerManager.tutorial;
        if (tutorial.tutorIsActive)
        {
            // Before the first win, the first location is highlighted and the map's firstMapBC
            // component is disabled. After exactly one win, the anthill button is highlighted
            // until the anthill has been opened.
            if (tutorial.numOfWins == 0)
            {
                showHint(firstLocation, LocDB.Get("#hint_start_battle"), TutorialManager.MAP_SELECT_FLAG);
                map.firstMapBC.enabled = false;
            }
            else if (tutorial.numOfWins == 1 && !tutorial.anthillWasOpened)
            {
                showHint(anthillButton, LocDB.Get("#hint_go_to_anthill"), TutorialManager.MAP_TO_ANTHILL);
            }
        }
    }

    public void onDifficultyWindowOpened ()
    {
        TutorialSave tutorial = Global.instance.playerManager.tutorial;
        if (tutorial.tutorIsActive && tutorial.numOfWins == 0)
        {
            showHint(startBattle, LocDB.Get("#hint_select_difficulty"), TutorialManager.MAP_START_BATTLE);
        }
    }
}
