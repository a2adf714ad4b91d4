/*
 * Idle-derived moving state that walks the unit to targetPoint and fires Idle on arrival. On entry
 * it prepares every active skill and runs the base entry checks. If no transition started, it
 * listens for melee, melee-attack and sight events. A zero targetPoint counts as already arrived.
 * Exit unsubscribes and closes the skills.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory ("Guards")]
	public class ActionPatrolToPoint : UnitIdleState
	{
		public FsmVector2 targetPoint;

		public override void OnEnter()
		{
			this.isMovingState = true;

			base.OnEnter();
			foreach (UnitActiveSkill s in this.unit.activeSkills)
			{
				s.prepare(this.Fsm, this.unit, this.target);
			}

			this.checkOnEnter();

			// Skipped when checkOnEnter has already started a state switch.
			if (!this.Fsm.IsSwitchingState)
			{
				this.unit.onMeleeAttacked += this.onMeleeAttacked;
				this.unit.onEnemyInMelee += this.onEnemyInMelee;
				this.unit.onEnemyInSight += this.onEnemyInSight;

				if (this.targetPoint.Value == Vector2.zero)
				{
					this.arrived ();
				}
			}
		}

		public override void OnUpdate()
		{
			base.OnUpdate();

			// A true result from moveTowards is treated as arrival.
			if (unit.moveTowards((Vector3)targetPoint.Value))
			{
				this.arrived ();
			}
		}

		private void arrived()
		{
			this.Fsm.Event("Idle");
		}

		private void onMeleeAttacked(GameObject enemy)
		{
			// The attacker goes into the shared target variable before the event fires.
			this.target.Value = enemy;

			this.Fsm.Event("MeleeAttacked");
		}
		
		public override void OnExit()
		{
			base.OnExit();

			this.unit.onMeleeAttacked -= this.onMeleeAttacked;
			this.unit.onEnemyInMelee -= this.onEnemyInMelee;
			this.unit.onEnemyInSight -= this.onEnemyInSight;

			foreach (UnitActiveSkill s in this.unit.activeSkills)
			{
				s.close();
			}
		}
	}
}
