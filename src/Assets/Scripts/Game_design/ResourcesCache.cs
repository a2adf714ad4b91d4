/*
 * Caches sprite stores by bundle type and path, and loads audio clips and UI atlases from
 * Resources. findOrLoadStore builds the key and loads a missing store from a folder named after
 * the current ResolutionHelper definition. It calls init once, on the first successful load. clear
 * calls deinit on each cached store, empties the cache and unloads unused assets.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class ResourcesCache
{
    Dictionary<string, SpriteStore> _stores = new Dictionary<string, SpriteStore>();
    
    public SpriteStore findOrLoadStore(string pathInBundle, AssetBundleType bundleType)
    {
        // The bundle type is part of the key, so one path under two bundle types gives two
        // separate stores.
        pathInBundle = bundleType + "/" + pathInBundle;        
        if (!_stores.ContainsKey(pathInBundle))
        {
            SpriteStore store = loadSpriteStore("_" + ResolutionHelper.getDefinition() + "/" + pathInBundle, "store", bundleType);
            // Failed loads are not cached, so every later call for the same key tries again.
            if (store == null)
            {
                return null;
            }
            _stores.Add(pathInBundle, store);
            // init runs once per store, when the store is first added. clear pairs it with deinit.
            store.init();
        }
        
        return _stores[pathInBundle];
    }

    /// <summary>
    /// destroy caching
    /// </summary>
    public void clear()
    {
        foreach (SpriteStore store in _stores.Values)
        {
            store.deinit();
        }
        _stores.Clear();
        Resources.UnloadUnusedAssets();
    }
    
    public AudioClip loadAudioClip(string assetName, AssetBundleType bundleType, Boolean isMusic)
    {
        AudioClip clip = null;

        // Resolves to music/<bundleType>/<assetName> inside a Resources folder.
        assetName = "music/" + bundleType + "/" + assetName;

        clip = Resources.Load(assetName, typeof(AudioClip)) as AudioClip;

        if (clip == null)
        {
            Debug.LogError("AudiClip not found at path: " + assetName);
        }

        return clip;
    }

    private SpriteStore loadSpriteStore(string assetPath, string assetName, AssetBundleType bundleType)
    {
        SpriteStore store = null;
        
        // Resources is used only when useBundles is false. With bundles on, the store stays null
        // and the error below is logged.
        if (!Global.instance.useBundles)
        {
            // assetPath and assetName are joined with no separator, so the name store is appended
            // directly to the end of the key path.
            store = Resources.Load(assetPath + assetName, typeof(SpriteStore)) as SpriteStore;
        }
        
        if (store == null)
        {
            Debug.LogError("SpriteStore not found at path: " + assetPath + assetName);
        }
        return store;
    }

    public UIAtlas loadAtlas(string assetPath, string assetName, AssetBundleType bundleType)
    {
        UIAtlas atlas = null;

        // Both branches load the same path from Resources, whatever useBundles holds.
        if (!Global.instance.useBundles)
        {
            atlas = Resources.Load(assetPath + assetName, typeof(UIAtlas)) as UIAtlas;
        }
        else
        {
            atlas = Resources.Load(assetPath + assetName, typeof(UIAtlas)) as UIAtlas;
        }
        if (atlas == null)
        {
            Debug.LogError("UIAtlas not found at path: " + assetPath + assetName);
        }
        return atlas;
    }
}
