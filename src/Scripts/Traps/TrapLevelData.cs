/*
 * Asset for one trap level: damage, cooldown, radius, duration, kind, and a prefab fetched through
 * ResourceLoader on every read.
 */
using UnityEngine;

public class TrapLevelData : ScriptableObject
{
    public string type;
    [HideInInspector, SerializeField]    
    public string atlasPath; 
    [SerializeField, HideInInspector]        
    public string spriteName;
	public int damage;
	public float cooldown;
	public int radius;
    public float duration;
	public string prefabPath;

	public enum Type
	{
		Grenade,
		FingerOfTranclucation,
		Mine
	}

	/// <summary>
	/// Assets that never set trapType get Mine.
	/// </summary>
	public Type trapType = Type.Mine;

    public GameObject prefab
    {
        get
        {
            return ResourceLoader.loadAsset(prefabPath);
        }
    }
}
