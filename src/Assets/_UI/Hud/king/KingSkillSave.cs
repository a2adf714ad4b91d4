/*
 * Component that holds a saved skill name, level and progress value.
 */
using UnityEngine;

public class KingSkillSave: MonoBehaviour{
	public string skillName;
	public int level;
	public int progress;
}
