/*
 * Two-step sell button. showIcon shows the sell sprite and clears clicked, and showOk shows the
 * confirm sprite and sets clicked. The menus read clicked to decide whether a click sells.
 */
using UnityEngine;

public class RadialMenuSellButton : RadialMenuButton
{
    /// <summary>
    /// Not serialised, so it is not saved with the object and starts false.
    /// </summary>
    [System.NonSerialized]
    [HideInInspector]
    public bool clicked;

    public UILabel label;

    public void updateCost(int sellCost)
    {
        label.text = sellCost.ToString();
    }

    public void showIcon()
    {
        clicked = false;
        iconSprite.spriteName = "rm_but_destroy";
    }

    public void showOk()
    {
        clicked = true;
        iconSprite.spriteName = "rm_icon_delta";
    }
}
