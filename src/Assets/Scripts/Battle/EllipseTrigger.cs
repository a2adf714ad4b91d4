/*
 * Each Update refreshes the cached position and then, per colliding layer, diffs the orientation
 * system's colliders against its own overlap map. It calls exit hooks before enter hooks.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class EllipseTrigger : Ellipse
{
    public EllipseLayer[] collidingLayers;

    /// <summary>
    /// Keyed by instance ID, kept across frames and shared by all layers in collidingLayers.
    /// </summary>
    private Dictionary<int, Ellipse> _colliders = new Dictionary<int, Ellipse>();

    protected override void Update()
    {
        base.Update();

        OrientationSystem system = States.State<BattleState>().orientationSystem;
        if (system != null)
        {
            for (int i = 0, cnt = collidingLayers.Length; i < cnt; i++)
            {
                EllipseLayer el = collidingLayers[i];
                List<Ellipse> colliders = system.getColliders(el);
				List<Ellipse> exit = new List<Ellipse>();
				List<Ellipse> enter = new List<Ellipse>();
				Ellipse.findIntersections(this, _colliders, colliders, ref exit, ref enter);
				
				foreach(Ellipse e in exit) {
					// as yields null for an Ellipse that is not an EllipseCollider, and the hook
					// receives that null.
					onColliderExit(e as EllipseCollider);
				}
				
				foreach(Ellipse e in enter) {
					onColliderEnter(e as EllipseCollider);
				}
            }
        }
    }

    protected abstract void onColliderEnter(EllipseCollider e);

    protected abstract void onColliderExit(EllipseCollider e);
}
