/*
 * Base for unit skills. Start caches the Unit on the same object and calls unlock when isUnlocked
 * is set. Subclasses therefore do their setup in unlock, and any Start override must call
 * base.Start.
 */
using UnityEngine;

[System.Serializable]
public class UnitSkill : MonoBehaviour
{
	public enum Type
	{
		None,
		Resurrection,
		Heal,
		StunAttack,
		PushAttack,
		PhysAttackBonus,
		PhysDefenceBonus,
		HPBonus,
		InspirationAura,
		Rage,
		MeatChopper,
		MagicArrow,
		RegenerationAura,
		Swarm,
		FireArrow,
		FireBall,
		FireWall,
		Lighting,
		ElectricDischarge,
		ChainLighting,
		ChrystalArmor,
		FreezeAura,
		Snowstorm,
		MeleeAttack,
		RangeAttack,
		Level1,
		Level2,
		Level3,
	}
	public Type type;
	
	protected Unit unit;
	public bool isUnlocked = true;
	
	protected virtual void Start ()
	{
		unit = GetComponent<Unit>();
		if(isUnlocked)
		{
			unlock();
		}
	}

	public virtual void unlock()
	{
		isUnlocked = true;
	}


}
