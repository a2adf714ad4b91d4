/*
 * Moves its object onto the UnitClickSurface layer; onMouseDown hands the parent object to
 * BattleUI.showUnitInfo.
 */
using UnityEngine;

public class UnitClickSurface : MonoBehaviour
{
    private void Awake()
    {
        gameObject.layer = LayerMask.NameToLayer("UnitClickSurface");
    }

    private void onMouseDown()
    {
        BattleUI.instance.showUnitInfo(transform.parent.gameObject);
    }
}
