/*
 * Asks BattleUI to hide the unit info when this object's collider is clicked.
 */
using UnityEngine;

public class BugInfoHider : MonoBehaviour
{
    private void OnMouseDown()
    {
        BattleUI.instance.hideUnitInfo();
    }
}
