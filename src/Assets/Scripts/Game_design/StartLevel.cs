/*
 * On Awake, additively loads scene level_1 when States reports it is not initialized. Otherwise it
 * loads level_ followed by BattleState.levelToLoad, for example level_3.
 */
using UnityEngine;

public class StartLevel : MonoBehaviour { 

    void Awake()
    {
        if (!States.IsInited())
        {
            Application.LoadLevelAdditive("level_1");
        }
        else
        {
            Application.LoadLevelAdditive( "level_"+States.State<BattleState>().levelToLoad);		
        }
    }
    
}
