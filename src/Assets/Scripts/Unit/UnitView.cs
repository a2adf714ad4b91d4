/*
 * Single-animator unit view that ticks its CustomAnimator each frame and passes triggers, speed
 * and trigger clearing straight to it. Awake picks the asset bundle from the parent: a King uses
 * the king bundle, a parent whose name contains gate uses fences, and anything else uses bugs.
 */
using UnityEngine;

public class UnitView : BaseUnitView
{

    Unit unit;
    [HideInInspector]
    private CustomAnimator animator;

    public UnitView ()
    {
    }

    override protected void Awake ()
    {
        // The animator is created in Awake, so Update always has one to tick.
        animator = new CustomAnimator(GetComponent<Animator>());
        string objName = string.Empty;
        unit = transform.parent.GetComponent<Unit>();
        objName = transform.parent.name.Replace("(Clone)", string.Empty);
        spritesPath = objName + "/";
        if(unit is King)
        {
            bundleType = AssetBundleType.king;
        }
        else if (transform.parent.name.IndexOf("gate")!=-1)
        {
            bundleType = AssetBundleType.fences;
        }
        else
        {
            bundleType = AssetBundleType.bugs;
        }
        base.Awake();
    }


    void Update()
    {
        animator.update();
    }

    public override void setTrigger(string trigger)
    {
        animator.SetTrigger(trigger);
    }

    public override void clearAnimationTrigger()
    {
        animator.clearAnimationTrigger();
    }

    public override void setSpeed(float f)
    {
        animator.setSpeed(f);
    }

    /// <summary>
    /// Both handlers raise the same parent unit event; a missing unit or listener is ignored.
    /// </summary>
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
