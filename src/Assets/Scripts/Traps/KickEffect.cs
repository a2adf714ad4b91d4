/*
 * Pushes a monster along its path. Start predicts a point ahead on the path, sets duration from
 * the distance to it at speed, stuns the unit and sends the PlayMaker FSM to Idle. Update moves
 * the object toward that point every frame until ContinuousEffect destroys the component.
 * OnDestroy reattaches the monster to its nearest checkpoint and clears the stun. A target without
 * a Monster, or a kick of zero length, removes the component at once.
 */
using UnityEngine;

public class KickEffect : ContinuousEffect
{
    public int distance = 100;
    public int speed = 130;
    private Vector3 pos;

    protected override void Start()
    {
        base.Start();
        Unit unit = this.GetComponent<Unit>();
        Monster monster = this.GetComponent<Monster>();
        if (monster != null) //if target is mob
        {
            //set parametrs
            this.pos = monster.prognoseMoveAlongPath((float)this.distance / (float)this.speed, this.speed);
            float d = ((Vector2)(this.transform.position - this.pos)).magnitude;
            d = BaseGameSettings.unitsToPixels(d);
            // Duration is the actual distance in pixels divided by speed, so a path that ends
            // sooner gives a shorter kick. For example, 65 pixels at 130 gives 0.5 seconds.
            this.duration = d / speed;
            if (this.duration == 0)
            {
                DestroyObject(this);
                return;
            }

            //stop monster
            unit.isStunned = true;
            PlayMakerFSM fsm = this.GetComponent<PlayMakerFSM>();
            fsm.SendEvent("Idle");
        }
        else //if target is not mob
        {
            DestroyObject(this);
            return;
        }
    }

    // Update is called once per frame
    protected override void Update()
    {
        base.Update();

        // Keeps the current z so only x and y move.
        this.pos.z = this.transform.position.z;
        this.transform.position = Vector3.MoveTowards(this.transform.position, this.pos, 
            Time.deltaTime * BaseGameSettings.pixelsToUnits(this.speed));

        transform.position = BaseGameSettings.gamePosition(transform.position);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        Unit unit = this.GetComponent<Unit>();
        if (unit != null)
        {
            Monster monster = this.GetComponent<Monster>();
            // Reattaches the monster to its path before the stun is cleared.
            if (monster != null)
                monster.attachToNearestCheckpoint();
            unit.isStunned = false;
        }
    }
}
