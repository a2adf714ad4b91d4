/*
 * Loads a GameObject from Resources, giving null for an empty path or for any asset that is not a
 * GameObject.
 */
using UnityEngine;


public class ResourceLoader
{
    public static GameObject loadAsset(string assetPath)
    {
        if (!string.IsNullOrEmpty(assetPath))
        {
            var prefab = Resources.Load(assetPath, typeof(GameObject)) as GameObject;
            return prefab;
        }

        return null;

    }
}
