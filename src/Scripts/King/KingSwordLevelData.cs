/*
 * Asset for one sword level: damage, cooldown, radius and a hidden atlas sprite reference.
 */
using UnityEngine;

public class KingSwordLevelData : ScriptableObject
{
    [SerializeField, HideInInspector]
    public string atlasPath;
    [HideInInspector, SerializeField]
    public string spriteName;

    public string type;

	public int damage;
	public float cooldown;
	public int radius;
}
