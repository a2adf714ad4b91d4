/*
 * Active skill that picks a random ally in melee range, stores it in the shared target variable
 * and asks the state machine to use the skill. use then attaches a KickEffect carrying flyDistance
 * and flySpeed to that ally. The check runs on prepare, whenever an ally enters melee, and when
 * this skill becomes ready.
 */
using UnityEngine;
using System.Collections.Generic;
using HutongGames.PlayMaker;

public class KickAlliesSkill : UnitActiveSkill 
{
	public int flyDistance = 100;
	public int flySpeed = 130;
	
	
	public override bool preUse (GameObject target)
	{
		if (target == null)
		{
			return false;
		}
		unit.checkFlip(target.transform.position);
		unit.checkTargetSide(target.transform.position);
		return true;
	}
	
	public override bool use (GameObject target, Unit owner)
	{
		if (target == null)
		{
			return false;
		}
		KickEffect e = target.AddComponent<KickEffect>();
		e.distance = flyDistance;
		e.speed = flySpeed;
		
		return true;
	}

	public override void prepare (Fsm fsm_, Unit unit_, FsmGameObject target_)
	{
		base.prepare (fsm_, unit_, target_);
		unit.onAllyInMelee += onAllyInMelee;
		unit.onSkillPrepared += onSkillPrepared;
		check();
	}
	void onAllyInMelee(GameObject ally)
	{
		check();
	}

	void check()
	{
		if (fsm.IsSwitchingState)
		{
			return;
		}

		List<GameObject> _t = new List<GameObject>();
		foreach(GameObject ally in unit.getAlliesInMelee())
		{
			Unit allyUnit = ally.GetComponent<Unit>();
			// Group3 allies are never candidates.
			if(allyUnit.charasteristics.group != Unit.Group.Group3)
			{
				_t.Add(ally);
			}
		}
		if (_t.Count > 0)
		{
			// Random.Range with int arguments excludes the upper bound, so any index from 0 to
			// Count-1 can be drawn.
			target.Value = _t[Random.Range(0 , _t.Count)];
			fsm.MyLog.Log("KickSkill::kick : " + target.Value.name);
			switchToSkillState();
		}
	}

	public override void close()
	{
		base.close();
		unit.onSkillPrepared -= onSkillPrepared;
		unit.onAllyInMelee -= onAllyInMelee;
	}
	
	void onSkillPrepared(UnitActiveSkill skill)
	{
		if(skill == this) check();
	}
	
}
