using UnityEngine;

/// <summary>
/// Ellipse with a layer tag and empty enter and exit hooks to override.
/// </summary>
public class EllipseCollider : Ellipse
{
    public EllipseLayer ellipseLayer;

    protected virtual void onColliderEnter(EllipseCollider e)
    {
        
    }

    protected virtual void onColliderExit(EllipseCollider e)
    {
        
    }
}
