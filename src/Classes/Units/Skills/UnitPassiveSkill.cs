/*
 * Passive skill that, once unlocked, adds its modifier to both the current and base stats of its
 * unit; deinit subtracts it again. init and deinit must be paired, since each init stacks the
 * modifier once more.
 */
using UnityEngine;

[System.Serializable]
public class UnitPassiveSkill : UnitSkill
{
	public enum SkillLevel
	{
		Level1 = 0,
		Level2 = 1,
		Level3 = 2,
	}

	public UnitStats modifier;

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
		Unit unit = GetComponent<Unit>();
		unit.charasteristics.stats += modifier;
		unit.charasteristics.baseStats += modifier;
	}
	
	public void deinit()
	{
		Unit unit = GetComponent<Unit>();
		unit.charasteristics.stats -= modifier;
		unit.charasteristics.baseStats -= modifier;
	}
	
}
