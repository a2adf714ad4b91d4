using System.Collections.Generic;
using UnityEngine;

// The sprites of one bundle path for one resolution; views look their sprites up by name.
public class SpriteStore : ScriptableObject
{
    public Sprite[] resourcesSprites = new Sprite[0];

    private Dictionary<string, Sprite> _sprites;

    public void init()
    {
        _sprites = new Dictionary<string, Sprite>();
        foreach (Sprite s in resourcesSprites)
        {
            if (s != null)
            {
                _sprites[s.name] = s;
            }
        }
    }

    public void deinit()
    {
        _sprites = null;
    }

    public Sprite findSprite(string spriteName)
    {
        if (_sprites == null)
        {
            init();
        }
        Sprite s;
        return _sprites.TryGetValue(spriteName, out s) ? s : null;
    }
}
