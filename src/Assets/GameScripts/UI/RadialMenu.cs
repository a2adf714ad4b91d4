/*
 * Base for the turret radial menus. It tracks whether a menu is active and keeps the menu carrier
 * inside a margin of the screen. It opens the turret info window on the side away from the
 * carrier.
 */
using UnityEngine;

public class RadialMenu : MonoBehaviour
{
    public Transform leftInfoAnchor;
    public Transform rightInfoAnchor;
    public TurretInfoWindow infoWindow;
    public GameObject carrier;
    /// <summary>
    /// Click handlers in subclasses ignore input while this is false.
    /// </summary>
    protected bool _isActive;

    protected void show()
    {
        _isActive = true;
    }

    protected virtual void hide()
    {
        _isActive = false;
    }

    protected void showTurretInfo(GameObject currTurret, GameObject nextTurret)
    {
        // A carrier to the right of world x 0.535 gets the info window on the left anchor; any
        // other position uses the right anchor.
        if (carrier.transform.position.x > 0.535f)
        {
            infoWindow.init(currTurret, nextTurret, leftInfoAnchor.position);
        }
        else
        {
            infoWindow.init(currTurret, nextTurret, rightInfoAnchor.position);
        }
    }

    protected void updateBounds()
    {
        Vector3 pos = carrier.transform.localPosition;
        float screenHeight = 1536;
        // Width in UI units for a screen 1536 units high. For 2048x1536 pixels that is 2048, so x
        // is clamped to -814..814 and y to -558..558.
        float screenWidth = (screenHeight / Screen.height) * Screen.width;
        float marginLeft = ((screenWidth / -2f) + 210f);
        float marginRight = ((screenWidth / 2f) - 210f);

        float marginTop = 558f;
        float marginBottom = -558f;

        if (pos.x < marginLeft)
        {
            pos.x = marginLeft;
        }
        else if (pos.x > marginRight)
        {
            pos.x = marginRight;
        }

        if (pos.y < marginBottom)
        {
            pos.y = marginBottom;
        }
        else if (pos.y > marginTop)
        {
            pos.y = marginTop;
        }

        carrier.transform.localPosition = pos;
    }

    protected void hideTurretInfo()
    {
        infoWindow.deinit();
    }
}
