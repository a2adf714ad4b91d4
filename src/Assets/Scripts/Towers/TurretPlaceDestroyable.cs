/*
 * A turret place that registers itself with the battle state once the base setup is done.
 */
using UnityEngine;

public class TurretPlaceDestroyable : TurretPlace {
    public int index;

    protected override void Awake()
    {
        base.Awake();
        States.State<BattleState>().registerDestroyablePlace(this);
    }
}
