/*
 * Picks a definition label from memory and screen height, and swaps sprites for same-named ones
 * from a store loaded through the global resources cache. The store is looked up by the object's
 * spritesPath and bundleType, for either SpriteRenderer or NGUI UI2DSprite. It also sets and reads
 * sprite colors.
 */
using System;
using UnityEngine;

public class ResolutionHelper
{
    public enum CallTime
    {
        Never, Awake, Update
    };

    public enum Type
    {
        LD, SD, MD, HD
    }

    public ResolutionHelper()
    {
    }

    public static string getDefinition()
    {
        // Both limits must be exceeded: 1024 MB memory with a 720-pixel screen height still gives
        // SD, and LD and MD are never returned here.
        if (SystemInfo.systemMemorySize > 768 && Screen.height > 768)
        {
            return "HD";
        }
        else
        {
            return "SD";
        }
    }

    public static void updateSpriteAtlas(SpriteResizable obj)
    {
        // Without a bundle type no store can be looked up, so the sprites are left as they are.
        if (obj.bundleType == AssetBundleType.none)
        {
            Debug.LogWarning(obj.name + " : undefined Sprite bundle type");
            return;
        }
        SpriteStore store = Global.instance.resourcesCache.findOrLoadStore(obj.spritesPath, obj.bundleType);
        if (store == null)
        {
            Debug.LogWarning("Invalid sprites store : " + obj.spritesPath + obj.bundleType);
            return;
        }

        if (obj.includeChildren)
        {
            // GetComponentsInChildren also includes the object's own renderer, and by default it
            // skips inactive children.
            SpriteRenderer[] srs = obj.GetComponentsInChildren<SpriteRenderer>(); 
            foreach (SpriteRenderer sr in srs)
            {
                if (sr.sprite != null)
                {
                    string spriteName = sr.sprite.name;
                    // Matching is by sprite name; a renderer whose name has no counterpart in the
                    // store keeps its current sprite.
                    Sprite bestfit = store.findSprite(spriteName);
                    if (bestfit != null)
                    {
                        sr.sprite = bestfit;
                    }
                }
            }
        }
        else
        {
            SpriteRenderer sr = obj.GetComponent<SpriteRenderer>();
            if (sr != null && sr.sprite != null)
            {
                string spriteName = sr.sprite.name;
                Sprite bestfit = store.findSprite(spriteName);
                if (bestfit != null)
                {
                    sr.sprite = bestfit;
                }
            }
        }
    }

    /// <summary>
    /// Same lookup and name-based swap as updateSpriteAtlas, applied to UI2DSprite.sprite2D.
    /// </summary>
    public static void updateNGUISpriteAtlas(SpriteResizable obj)
    {
        if (obj.bundleType == AssetBundleType.none)
        {
            Debug.LogWarning(obj.name + " : undefined NGUI bundle type");
            return;
        }
        SpriteStore store = Global.instance.resourcesCache.findOrLoadStore(obj.spritesPath, obj.bundleType);
        if (store == null)
        {
            Debug.LogWarning("Invalid sprites NGUI store : " + obj.spritesPath + obj.bundleType);
            return;
        }

        if (obj.includeChildren)
        {
            UI2DSprite[] srs = obj.GetComponentsInChildren<UI2DSprite>();
            foreach (UI2DSprite sr in srs)
            {
                if (sr.sprite2D != null)
                {
                    string spriteName = sr.sprite2D.name;
                    Sprite bestfit = store.findSprite(spriteName);
                    if (bestfit != null)
                    {
                        sr.sprite2D = bestfit;
                    }
                }
            }
        }
        else
        {
            UI2DSprite sr = obj.GetComponent<UI2DSprite>();
            if (sr != null && sr.sprite2D != null)
            {
                string spriteName = sr.sprite2D.name;
                Sprite bestfit = store.findSprite(spriteName);
                if (bestfit != null)
                {
                    sr.sprite2D = bestfit;
                }
            }
        }
    }

    public static void setSpritesColor(SpriteResizable sr, Color color)
    {
        // Colors every SpriteRenderer found on the object and its active children.
        SpriteRenderer[] s = sr.GetComponentsInChildren<SpriteRenderer>();
        for (int i = 0; i < s.Length; i++)
        {
            s[i].color = color;
        }
    }

    public static Color getSpriteColor(SpriteResizable sr)
    {
        // Reads the first renderer found; white is returned when there is none.
        SpriteRenderer s = sr.gameObject.GetComponentInChildren<SpriteRenderer>();
        if (s != null)
        {
            return s.color;
        }

        return Color.white;
    }
}
