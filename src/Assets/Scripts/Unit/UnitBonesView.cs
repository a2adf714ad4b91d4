/*
 * Drives a unit view split into top and bottom animated parts, only one of which is visible at a
 * time. Triggers ending in T play on the top part and all others on the bottom part. Speed and
 * trigger clearing apply to both parts. Animation events reach the parent Unit's onAnimationEvent.
 */
using UnityEngine;

public class UnitBonesView : BaseUnitView
{
    public UnitBonesViewPart topPart;
    public UnitBonesViewPart bottomPart;
    Unit unit;

    public UnitBonesView ()
    {
    }

    override protected void Awake ()
    {
        string objName = string.Empty;
        unit = transform.parent.GetComponent<Unit>();
        // Sprites are looked up under the parent's name with any (Clone) suffix removed, in the
        // bugs bundle.
        objName = transform.parent.name.Replace("(Clone)", string.Empty);
        spritesPath = objName + "/";
        bundleType = AssetBundleType.bugs;

        // Each part's animator is created here, before base.Awake; the bottom part starts visible.
        topPart.gameObject.SetActive( false );
        topPart.init();
        bottomPart.gameObject.SetActive( true );
        bottomPart.init();
        base.Awake();
    }
    public override void setTrigger(string trigger)
    {

        if(isTopTrigger(trigger))
        {
            bottomPart.gameObject.SetActive( false );
            topPart.gameObject.SetActive( true );
            topPart.animator.SetTrigger( trigger );
        }
        else
        {
            bottomPart.gameObject.SetActive( true );
            topPart.gameObject.SetActive( false );
            bottomPart.animator.SetTrigger( trigger );
        }
    }

    private bool isTopTrigger(string trigger)
    {
        // For example, AttackT has its last T at index 6 and a length of 7, so it is a top
        // trigger. An empty string also matches, because both sides are -1.
        return trigger.LastIndexOf("T") == trigger.Length - 1;
    }

    public override void clearAnimationTrigger()
    {
        bottomPart.animator.clearAnimationTrigger();
        topPart.animator.clearAnimationTrigger();
    }
    public override void setSpeed(float f)
    {
        bottomPart.animator.setSpeed( f );
        topPart.animator.setSpeed( f );
    }

    public void animationEventHandler1()
    {
        if (unit != null && unit.onAnimationEvent != null)
        {
            unit.onAnimationEvent();
        }
    }
    public void animationEventHandler2()
    {
        if (unit != null && unit.onAnimationEvent != null)
        {
            unit.onAnimationEvent();
        }
    }
}
