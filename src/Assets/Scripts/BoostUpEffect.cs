/*
 * Applies the ChangeStatsEffect stat change and tints the unit's view with color. OnDestroy puts
 * back the saved color.
 */
using UnityEngine;

public class BoostUpEffect : ChangeStatsEffect
{    
    public Color color;
    private Color _oldColor;

    protected override void Start()
    {
        base.Start();
        this._oldColor = ResolutionHelper.getSpriteColor(unit.view);
        ResolutionHelper.setSpritesColor(unit.view, this.color);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        ResolutionHelper.setSpritesColor(unit.view, this._oldColor);
    }

}//end of class   
