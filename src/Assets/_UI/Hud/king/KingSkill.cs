/*
 * Inspector-set stats and an icon texture for one king skill.
 */
using UnityEngine;

public class KingSkill : MonoBehaviour
{
	public Texture icon;
	public int damage;
	public float cooldown;
	public int radius;
	public float duration;
	public int hp;
	public int flight;
}
