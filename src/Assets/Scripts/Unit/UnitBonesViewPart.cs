/*
 * Wraps one animated body part: init builds a CustomAnimator over the part's Animator, Update
 * ticks it, and animation events are passed up to the parent UnitBonesView.
 */
using UnityEngine;

public class UnitBonesViewPart : MonoBehaviour
{
    [HideInInspector]
    public CustomAnimator animator;

    public UnitBonesViewPart ()
    {
    }

    /// <summary>
    /// Must run before the first Update, which otherwise has no animator to tick.
    /// </summary>
    public void init()
    {
        animator = new CustomAnimator(GetComponent<Animator>());
    }

    void Update()
    {
        animator.update();
    }

    public void animationEventHandler1()
    {
        UnitBonesView view = this.transform.parent.GetComponent<UnitBonesView>();

        if(view!=null)
        {
            view.animationEventHandler1();
        }
        else
        {
            // Logs the parent and part names when the parent has no UnitBonesView to receive the
            // event.
            string parentStr = this.transform.parent==null?"--":this.transform.parent.name;
            Debug.LogError("Invalid bone unit view anim 1 : "+parentStr+"/"+this.name);
        }
    }

    public void animationEventHandler2()
    {
        UnitBonesView view = this.transform.parent.GetComponent<UnitBonesView>();

        if(view!=null)
        {
            view.animationEventHandler2();
        }
        else
        {
            string parentStr = this.transform.parent==null?"--":this.transform.parent.name;
            Debug.LogError("Invalid bone unit view anim 2 : "+parentStr+"/"+this.name);
        }
    }
}
