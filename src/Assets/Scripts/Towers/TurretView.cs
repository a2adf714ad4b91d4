/*
 * The visual part of a turret. It loads the sprites for the parent turret's type and relays
 * animation events to the turret's onShotFiredEvent and onGotoIdleEvent. It also shows or hides
 * the range circles using scale and alpha tweens on their parent. setRadius sizes the circles from
 * pixel radii and leaves them hidden until showRadius is called.
 */
using UnityEngine;

public class TurretView : SpriteResizable
{
    public GameObject outerRadius;
    public GameObject innerRadius;

    private Turret turret;

    protected override void Awake()
    {
        // The turret is the direct parent; both circles start hidden.
        turret = transform.parent.GetComponent<Turret>();
        outerRadius.SetActive(false);
        if (innerRadius != null)
        {
            innerRadius.SetActive(false);
        }
        spritesPath = "turret_" + turret.type.ToString() + "/";
        bundleType = AssetBundleType.turrets;
        base.Awake();
    }
	
	public void shotFiredEventHandler()
	{
		// Forwarded only when a handler is subscribed.
		if (turret != null && turret.onShotFiredEvent != null)
		{
			turret.onShotFiredEvent();
		}
	}

    public void bulb()
    {
        // Replays the parent's scale tween from its start, if there is one.
        var ts = transform.parent.gameObject.GetComponent<TweenScale>();
        if (ts)
        {
            ts.ResetToBeginning();
            ts.PlayForward();
        }
    }
	
	public void gotoIdleEventHandler()
	{
		if (turret != null && turret.onGotoIdleEvent != null)
		{
			turret.onGotoIdleEvent();
		}
	}

    public void setRadius(int outerR, int innerR)
    {
        float outerRadiusInUnits = BaseGameSettings.pixelsToUnits(outerR);
        outerRadius.transform.localScale = new Vector3(outerRadiusInUnits * 3.2f, outerRadiusInUnits * 3.2f, 1);
        outerRadius.SetActive(false);
        // The inner circle is optional; only the outer one is always sized.
        if (innerRadius != null)
        {
            float innerRadiusInUnits = BaseGameSettings.pixelsToUnits(innerR);
            innerRadius.transform.localScale = new Vector3(innerRadiusInUnits * 3.2f, innerRadiusInUnits * 3.2f, 1);
            innerRadius.SetActive(false);
        }
    }

    public void showRadius()
    {
        outerRadius.SetActive(true);

        if (innerRadius != null)
        {
            innerRadius.SetActive(true);
        }

        var ts = outerRadius.transform.parent.GetComponent<TweenScale>();
        if (ts)
        {
            // Clears any pending hide callback, so a hide that was still running does not
            // deactivate the circles after they are shown again.
            ts.onFinished.Clear();
            ts.PlayForward();
            ts.ResetToBeginning();
            ts.PlayForward();
        }

        var ta = outerRadius.transform.parent.GetComponent<TweenAlpha>();
        if (ta)
        {
            ta.PlayForward();
            ta.ResetToBeginning();
            ta.PlayForward();
        }
    }

    public void hideRadius()
    {
        var ts = outerRadius.transform.parent.GetComponent<TweenScale>();
        if (ts)
        {
            // Deactivates the circles only after the reverse scale tween finishes, then removes
            // itself so it runs once.
            EventDelegate.Callback act = 
                () =>
                {
                    outerRadius.SetActive(false);
                    if (innerRadius != null)
                    {
                        innerRadius.SetActive(false);
                    }
                    ts.onFinished.Clear();
                };
            ts.SetOnFinished(act);
            ts.PlayReverse();
            ts.ResetToBeginning();
            ts.PlayReverse();
        }

        var ta = outerRadius.transform.parent.GetComponent<TweenAlpha>();
        if (ta)
        {
            ta.PlayReverse();
            ta.ResetToBeginning();
            ta.PlayReverse();
        }
    }
}
