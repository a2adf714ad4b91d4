/*
 * Asset for one armor level: its protection value and a hidden atlas sprite reference.
 */
using UnityEngine;

public class KingArmorLevelData : ScriptableObject
{
    [HideInInspector, SerializeField]
    public string atlasPath;
    [HideInInspector, SerializeField]
    public string spriteName;

    public string type;
	public int protection;
}
