/*
 * onMouseDown asks BattleUI to clear the current turret place selection.
 */
using UnityEngine;

public class RadialMenuHider : MonoBehaviour
{
    public void onMouseDown()
    {
        BattleUI.instance.clearTurretPlaceSelection();
    }
}
