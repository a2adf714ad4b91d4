/*
 * Boss skill that destroys turret places in the order the orientation system gives. check asks for
 * the next destroyable place after the last destroyed index. If a tower in the boss's sight stands
 * on that place and the skill is ready, it targets that tower and switches to the skill state. use
 * then has the battle state destroy the turret on the target's place. Checks run on prepare, on a
 * tower entering sight, and when the skill becomes ready.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class TowerDestroySkill : UnitActiveSkill
{
	/// <summary>
	/// Index of the place last handed to destroyTurret, or -1 before any; it is set when the use is
	/// requested, not after use.
	/// </summary>
	int lastDestroyedID = -1;

	protected override void Start () 
	{
		base.Start();
	}
	
	public override bool preUse (GameObject target)
	{
		if (target == null)
		{
			Debug.LogWarning("Invalid target tower in preUse!");
			return false;
		}
		unit.checkFlip(target.transform.position);
		unit.checkTargetSide(target.transform.position);

		return true;
	}
	
	public override bool use (GameObject target, Unit owner)
	{
		if(target == null)
		{
			Debug.LogWarning("Invalid target tower in use!");
			return false;
		}


		Turret turret = target.GetComponent<Turret>();

		BattleState battleState = States.State<BattleState>();
		battleState.destroyTurret(turret.getTurretPlace());
		return true;
	}
	
	public override void prepare (Fsm fsm_, Unit unit_, FsmGameObject target_)
	{
		base.prepare (fsm_, unit_, target_);
		unit.onTowerInSight += onTowerInSight;
		unit.onSkillPrepared += onSkillPrepared;
		check();
	}
	
	public override void close()
	{
		base.close();
		unit.onSkillPrepared -= onSkillPrepared;
		unit.onTowerInSight -= onTowerInSight;
	}
	
	void onTowerInSight (GameObject encountered)
	{
		check();
	}
	void check()
	{
		if (fsm.IsSwitchingState)
		{
			return;
		}

		OrientationSystem os = States.State<BattleState>().orientationSystem;

		if (os != null)
		{
			TurretPlaceDestroyable nextDestroyable = os.getNextDestroyableTurret(lastDestroyedID);
			
			if(nextDestroyable != null)
			{
				// The owner is expected to be a Boss3, the unit type that exposes towers in sight.
				Boss3 boss = unit as Boss3;
				foreach (var t in boss.getTowersInSight())
				{
					Turret turret = t.GetComponent<Turret>();
					TurretPlaceDestroyable tp = turret.getTurretPlace() as TurretPlaceDestroyable;
					if(tp.index == nextDestroyable.index && isReady(this))
					{
						destroyTurret(t);
						lastDestroyedID = tp.index;
					}
				}

			}
		}
	}
	
	void onTowerOutSight (GameObject enemy)
	{

	}
	
	void onSkillPrepared(UnitActiveSkill skill)
	{
		if(skill == this) check();
	}
	
	void destroyTurret (GameObject t)
	{	
		if (fsm.IsSwitchingState)
		{
			Debug.LogWarning("State is switching!");
			return;
		}
		fsm.MyLog.Log("TowerDestroySkill::attackEnemy : " + t.name);
		target.Value = t;
		switchToSkillState();
	}
}
