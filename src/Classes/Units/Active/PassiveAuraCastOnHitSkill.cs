/*
 * Active skill triggered whenever its unit is damaged. Using it adds a UnitPassiveAuraEffect to
 * the owner with the configured modifier, duration and view prefab. It fires only if the skill is
 * ready and no state switch is running.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class PassiveAuraCastOnHitSkill : UnitActiveSkill
{
	public GameObject viewPrefab;
	public UnitStats modifier;
	public float duration = 5;
	
	
	public override bool preUse (GameObject target)
	{
		return true;
	}
	
	public override bool use (GameObject target, Unit owner)
	{
		UnitPassiveAuraEffect e = owner.gameObject.AddComponent<UnitPassiveAuraEffect>();
		e.modifier = modifier;
		e.duration = duration;
		e.viewPrefab = viewPrefab;
		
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
