/*
 * Default melee behaviour. check takes an enemy from the unit and attacks it when it is in melee
 * range; otherwise, unless a state switch is already running, it moves toward an enemy in sight.
 * It reruns when an enemy enters sight or melee, when the skill becomes ready, and when a seen
 * enemy reports an empty attack slot. Those per-enemy subscriptions are added in prepare and
 * onEnemyInSight, and removed in close and onEnemyOutSight.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class MeleeAttackSkill : UnitActiveSkill
{
	public MeleeAttackSkill()
	{
	}
	protected override void Start () 
	{
		base.Start();
	}
	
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
		if (target == null) return false;

		// This local shadows the inherited unit field: this.unit is the attacker, and unit is the
		// target.
		Unit unit = target.GetComponent<Unit>();

		int attackDamage = 0;

		// A King deals the owner's attack as Type1 damage through makeDamage; every other unit
		// uses meleeDamage with its own attack.
		if(!(this.unit is King))
		{
			unit.meleeDamage(this.unit, this.unit.charasteristics.attack);
		}
		else
		{
			attackDamage = owner.charasteristics.attack;
			unit.makeDamage(attackDamage, Unit.DamageType.Type1, false, this.unit.getAttackerType(), this.unit.getType());
		}		
		return true;
	}
	
	public override void prepare (Fsm fsm_, Unit unit_, FsmGameObject target_)
	{
		base.prepare (fsm_, unit_, target_);
		unit.onEnemyInMelee += onEnemyInMelee;
		unit.onEnemyInSight += onEnemyInSight;
		unit.onEnemyOutSight += onEnemyOutSight;
		unit.onSkillPrepared += onSkillPrepared;
		foreach(Unit enemyUnit in unit.getEnemiesInSight())
		{
			enemyUnit.ai.onEmptyAttackSlot += onEnemyEmptyAttackSlot;
		}
		check();
	}

	void check()
	{
		target.Value = unit.getEnemyForMeleeAttack();
		
		if (unit.isEnemyInMelee(target.Value, false))
		{
			attackEnemy(target.Value);
		}
		// Once attackEnemy has started a state switch, this guard skips the move, so an attack
		// takes precedence over approaching.
		if (!fsm.IsSwitchingState)
		{
			GameObject enemyForMelee = unit.getEnemyForMeleeAttackInSight(target.Value);
			if (unit.isEnemyInSight(enemyForMelee, false))
			{
				moveUnitToTarget(enemyForMelee);
			}
		}
	}
	
	public override void close()
	{
		base.close();
		foreach(Unit enemyUnit in unit.getEnemiesInSight())
		{
			enemyUnit.ai.onEmptyAttackSlot -= onEnemyEmptyAttackSlot;
		}
		unit.onSkillPrepared -= onSkillPrepared;
		unit.onEnemyInSight -= onEnemyInSight;
		unit.onEnemyOutSight -= onEnemyOutSight;
		unit.onEnemyInMelee -= onEnemyInMelee;
	}

	void onEnemyEmptyAttackSlot(GameObject enemy)
	{
		check();
	}
	
	void onEnemyInMelee (GameObject enemy)
	{
		check();
	}
	
	void attackEnemy (GameObject enemy)
	{
		if (fsm.IsSwitchingState)
		{
			return;
		}
		fsm.MyLog.Log("MeleeAttackSkill::attackEnemy : " + enemy.name);
		target.Value = enemy;
		switchToSkillState();
	}
	
	void onEnemyInSight (GameObject enemy)
	{
		// Subscribing before the switching check keeps this enemy's slot events coming even when
		// this check is skipped.
		enemy.GetComponent<Unit>().ai.onEmptyAttackSlot += onEnemyEmptyAttackSlot;
		if (fsm.IsSwitchingState)
		{
			return;
		}
		check();
	}
	
	void onEnemyOutSight (GameObject enemy)
	{
		Unit enemyUnit = enemy.GetComponent<Unit>();
		enemyUnit.ai.onEmptyAttackSlot -= onEnemyEmptyAttackSlot;
	}

	void onSkillPrepared(UnitActiveSkill skill)
	{
		if(skill == this) check();
	}
	
}
