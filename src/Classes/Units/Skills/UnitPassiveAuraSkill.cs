/*
 * Passive skill that, once unlocked, adds a UnitPassiveAuraEffect carrying its modifier to its
 * unit, and destroys that effect when the skill is destroyed.
 */
using UnityEngine;

[System.Serializable]
public class UnitPassiveAuraSkill : UnitSkill
{
	public UnitStats modifier;
	
	UnitPassiveAuraEffect _effect;
	
	protected override void Start () 
	{
		base.Start();
	}
	
	public override void unlock()
	{
		base.unlock();
		init();
	}
	
	public void init()
	{
		_effect = unit.gameObject.AddComponent<UnitPassiveAuraEffect>();
		_effect.modifier = modifier;
	}
	
	void OnDestroy()
	{
		GameObject.Destroy(_effect);
	}
	
}
