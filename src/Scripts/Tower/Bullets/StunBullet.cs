/*
 * An instant-hit shell that pins the unit with a stun stake. Since it extends FastBullet the hit
 * runs during init; the first hit on a unit creates a stake parented to the unit's view and a
 * StakeStunEffect, and later hits only reset the existing effect.
 */
using UnityEngine;

public class StunBullet : FastBullet
{
    public GameObject stakePrefab; // hack: simple particle
    public float duration = 1;

    override protected void applyAtUnit( Unit unit, bool isSplash )
	{
		base.applyAtUnit( unit, isSplash );
        
        // Add StakeStun if empty

        StakeStunEffect stakeStun = unit.gameObject.GetComponent<StakeStunEffect>();

        if (stakeStun != null)
        {
            stakeStun.reset();
        }
        else
        {
            GameObject go = (GameObject)Instantiate(stakePrefab);

            Transform tr = unit.view.transform;

            Transform aim = unit.view.transform.FindChild("aim");
            // Without an aim child the stake sits at the view's own position.
            if (aim == null)
            {
                aim = tr;
            }
            // z is placed in front of the view so the stake draws over the unit.
            go.transform.position = new Vector3( aim.position.x, aim.position.y, BaseGameSettings.gamePositionZInFront( tr.transform.position ) );

            // Parenting makes the stake follow the unit's view.
            go.transform.parent = tr;

            stakeStun = unit.gameObject.AddComponent<StakeStunEffect>();

            if(!unit.isBoss)
            {
                stakeStun.duration = duration;
            }
            else
            {
                // Bosses are stunned for half as long: duration 1 becomes 0.5.
                stakeStun.duration = duration / 2.0f;
            }

            stakeStun.initFX(go, transform.position);
        }
	}
} 
