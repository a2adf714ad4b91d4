/*
 * Asset for one fence level: protection, a flightProtect flag, and a prefab fetched through
 * ResourceLoader.loadAsset on every read of prefab.
 */
using UnityEngine;

public class KingFenceLevelData : ScriptableObject
{
    [SerializeField, HideInInspector]
    public string atlasPath;
    [SerializeField, HideInInspector]
    public string spriteName;

    public string type;
    public string prefabPath;
    public int protection;
    public bool flightProtect;

    public GameObject prefab
    {
        get
        {
            return ResourceLoader.loadAsset(prefabPath);
        }
    }
}
