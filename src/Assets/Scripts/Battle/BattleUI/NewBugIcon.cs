/*
 * Shows a named sprite at pixel-perfect size and forwards clicks to the callback from init; before
 * init or after deinit, clicks do nothing.
 */
using UnityEngine;

public class NewBugIcon : MonoBehaviour 
{
    public UISprite icon;

    private System.Action _onClick;

    public void init(string iconName, System.Action onClick_)
    {
        icon.spriteName = iconName;
        icon.MakePixelPerfect();
        _onClick = onClick_;
    }

    public void deinit()
    {
        _onClick = null;
    }

    public void onClick()
    {
        if (_onClick != null)
        {
            _onClick();
        }
    }
}
