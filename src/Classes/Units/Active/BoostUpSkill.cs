/*
 * Active skill that asks the state machine to use it whenever its unit is damaged. Using it adds a
 * timed BoostUpEffect to the owner, with a fresh modifier whose only speed entry is speedUpFactor,
 * plus the configured duration and color.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class BoostUpSkill : UnitActiveSkill
{
	public Color color = Color.red;
	public float duration = 5f;
	public float speedUpFactor = 1.5f;

	public override bool preUse (GameObject target)
	{
		return true;
	}
	
	public override bool use (GameObject target, Unit owner)
	{
		BoostUpEffect e = owner.gameObject.AddComponent<BoostUpEffect>();
		e.modificator = new UnitStats();
		e.modificator.speed = speedUpFactor;
		e.duration = duration;
		e.color = color;
		
		return true;
	}
	public override void prepare (Fsm fsm_, Unit unit_, FsmGameObject target_)
	{
		base.prepare (fsm_, unit_, target_);
		unit.onDamaged += onUnitDamaged;
	}
	public override void close()
	{
		base.close();
		unit.onDamaged -= onUnitDamaged;
	}

	void onUnitDamaged()
	{
		check();
	}
	void check()
	{
		switchToSkillState();
	}
}
