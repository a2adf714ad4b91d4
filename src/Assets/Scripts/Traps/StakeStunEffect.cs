/*
 * Stuns the Unit while the effect lasts and owns a stake effect object. Start stuns the unit and
 * sends the PlayMaker FSM to Idle. initFX stores the fx object and tilts it. OnDestroy clears the
 * stun and destroys fx.
 */
using UnityEngine;

public class StakeStunEffect : ContinuousEffect
{
    private GameObject _fx;

    protected override void Start()
    {
        base.Start();
        Unit unit = this.GetComponent<Unit>();
        unit.isStunned = true;
        //////=============== PLAYMAKER METHOD =============////
        PlayMakerFSM fsm = this.GetComponent<PlayMakerFSM>();
        fsm.SendEvent("Idle");
    }

    public GameObject fx { get { return this._fx; } }
    public void initFX(GameObject fx_, Vector3 turretPos)
    {
        _fx = fx_;
        Vector3 direct = transform.position - turretPos;
        // Tilts by 10 to 45 degrees, and negates the angle when this object is left of the turret.
        // For example, 30 becomes -30.
        float angle = UnityEngine.Random.Range(10f, 45f);
        if (direct.x < 0) angle *= -1;
        fx.transform.Rotate(0f, 0f, angle);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        Unit unit = this.GetComponent<Unit>();
        if (unit != null)
        {
            unit.isStunned = false;
        }
        // fx is destroyed even when the Unit is already gone.
        Destroy(fx);
    }
}
