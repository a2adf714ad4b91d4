/*
 * Binds the base bar to a unit's hit points. Start takes the maximum from maxHitPoints and
 * subscribes to onChangeHitPoints, and each reported value goes to changeValue.
 */
using UnityEngine;

public class UnitHPProgressBar : UnitProgressBar
{
    private Animator animator;
    private int oldValue = -1;

    protected override void Start()
    {
        base.Start();
        maxValue = _unit.charasteristics.maxHitPoints;
        _unit.charasteristics.onChangeHitPoints += onChangeHP;
    }

    protected override void OnDestroy()
    {
        // Both unsubscribes, including the base one, run only when a unit is set.
        if (_unit != null)
        {
            _unit.charasteristics.onChangeHitPoints -= onChangeHP;
            base.OnDestroy();
        }
    }

    protected void onChangeHP(GameObject unit, int newValue)
    {
        oldValue = newValue;
        changeValue(newValue);
    }
}
