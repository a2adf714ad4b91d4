/*
 * Active skill that requests its use on prepare and again each time it becomes ready. Use spawns a
 * larva at the owner's position. It initializes the larva with the unit prefab, the owner's
 * faction and, when the owner's ai is a Monster, that monster's path; otherwise the path is null.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class SpawnCreatureSkill : UnitActiveSkill 
{
	public GameObject larvaPrefab;
	public GameObject unitPrefab;
	
	public override bool preUse (GameObject target)
	{
		return true;
	}
	
	public override bool use (GameObject target, Unit owner)
	{
		GameObject larvaObj = (GameObject)GameObject.Instantiate(larvaPrefab, owner.transform.position + new Vector3(0 , 0, 0.01f), Quaternion.identity); 
		Larva larva = larvaObj.GetComponent<Larva>();

		Monster m = owner.ai as Monster;
		WavePath path = null;
		if(m != null)
		{
			path = m.getPath();
		}
		larva.init(unitPrefab, owner.faction, path); 
		return true;
	}
	public override void prepare (Fsm fsm_, Unit unit_, FsmGameObject target_)
	{
		base.prepare (fsm_, unit_, target_);
		unit.onSkillPrepared += onSkillPrepared;
		check();
	}

	void check()
	{
		switchToSkillState();
	}
	
	public override void close()
	{
		base.close();
		unit.onSkillPrepared -= onSkillPrepared;
	}
	
	void onSkillPrepared(UnitActiveSkill skill)
	{
		if(skill == this) check();
	}
}
