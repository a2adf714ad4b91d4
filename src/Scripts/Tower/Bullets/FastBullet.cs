/*
 * An instant hit: everything happens in init, which applies the hit to a live target, plays the
 * explosion at its position and destroys the shell in the same call.
 */
using UnityEngine;

public class FastBullet : Bullet
{
    public override void init( Turret owner_, GameObject target_, Vector3 lastTargetPos_, Vector3 viewPosition, Vector3 viewRotation, int shellSpeed, int splashRadius, Vector2 dispersion )
	{
		base.init( owner_, target_, lastTargetPos_, viewPosition, viewRotation, shellSpeed, splashRadius, dispersion );		
		
        // With no target the explosion stays at the last known target position.
        Vector3 _aimPos = lastTargetPos_;

        if(target_ != null)
        {
            Unit unit = target_.GetComponent<Unit>();

            GameObject viewGO  = target_.transform.FindChild("view").gameObject;
            
            Transform tr = viewGO.transform.FindChild("aim");
            if (tr != null)
            {
                viewGO = tr.gameObject;
            }

            // A dead target only moves the explosion to its aim point or view; no hit is applied.
            _aimPos = viewGO.transform.position;

            if(unit != null && !unit.isDead())
            {
                // A live target's explosion is placed at the unit, slightly in front in z.
                _aimPos = unit.transform.position + new Vector3(0, 0, -0.01f);
                applyAtUnit(unit, false);
            }
        }   

        onExploded(_aimPos);

        Destroy(gameObject);
    }
}
