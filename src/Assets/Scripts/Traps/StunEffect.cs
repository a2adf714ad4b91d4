/*
 * Stuns the Unit for the effect's lifetime. Start sets isStunned and sends the PlayMaker FSM to
 * Idle, and OnDestroy clears isStunned.
 */
using UnityEngine;

public class StunEffect : ContinuousEffect
{
    protected override void Start()
    {
        base.Start();
        Unit unit = this.GetComponent<Unit>();
        unit.isStunned = true;

        //////=============== PLAYMAKER METHOD =============////
        PlayMakerFSM fsm = this.GetComponent<PlayMakerFSM>();
        fsm.SendEvent("Idle");
    }

    protected override void Update()
    {
        base.Update();

        Vector3 pos = transform.position;
        pos += Vector3.back;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        Unit unit = this.GetComponent<Unit>();
        // The null check lets removal go ahead when the Unit has already been destroyed.
        if (unit != null)
        {
            unit.isStunned = false;
        }
    }
}
