using UnityEngine;

// A view whose sprites are replaced by the ones of the current resolution from the SpriteStore of its bundle,
// once: at Awake or, for views that set their path later, at the first LateUpdate.
public class SpriteResizable : MonoBehaviour
{
    public AssetBundleType bundleType = AssetBundleType.none;
    public string spritesPath = string.Empty;
    public bool includeChildren = false;
    public ResolutionHelper.CallTime callTime = ResolutionHelper.CallTime.Awake;

    private bool _resized = false;

    protected virtual void Awake()
    {
        if (callTime == ResolutionHelper.CallTime.Awake)
        {
            resize();
        }
    }

    protected virtual void LateUpdate()
    {
        if (callTime == ResolutionHelper.CallTime.Update && !_resized)
        {
            resize();
        }
    }

    private void resize()
    {
        _resized = true;
        if (GetComponent<UI2DSprite>() != null)
        {
            ResolutionHelper.updateNGUISpriteAtlas(this);
        }
        else
        {
            ResolutionHelper.updateSpriteAtlas(this);
        }
    }
}
