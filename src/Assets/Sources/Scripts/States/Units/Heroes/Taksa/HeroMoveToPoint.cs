/*
 * Walks toward targetPoint and fires Idle on arrival, or at once if the point is zero. While
 * moving, an enemy that comes into melee, comes into sight or makes a melee attack is stored in
 * target. It then fires EnemyInMelee, EnemyInSight or MeleeAttacked, and the handlers are removed
 * on exit.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory ("Guards")]
	public class HeroMoveToPoint : UnitState 
	{
		public FsmGameObject target;
		public FsmVector2 targetPoint;
		
		public override void OnEnter()
		{
			this.isMovingState = true;

			base.OnEnter();

			this.unit.onEnemyInMelee += this.onEnemyInMelee;
			this.unit.onEnemyInSight += this.onEnemyInSight;
			this.unit.onMeleeAttacked += this.onMeleeAttacked;

			if (this.targetPoint.Value == Vector2.zero)
			{
				this.arrived ();
			}
		}

		public override void OnFixedUpdate()
		{
			base.OnFixedUpdate();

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

		private void onEnemyInMelee(GameObject enemy)
		{
			this.target.Value = enemy;

			this.Fsm.Event("EnemyInMelee");
		}
		
		private void onEnemyInSight(GameObject enemy)
		{
			this.target.Value = enemy;
			
			this.Fsm.Event("EnemyInSight");
		}

		private void onMeleeAttacked(GameObject enemy)
		{
			this.target.Value = enemy;

			this.Fsm.Event("MeleeAttacked");
		}
		
		public override void OnExit()
		{
			base.OnExit();

			this.unit.onMeleeAttacked -= this.onMeleeAttacked;
			this.unit.onEnemyInMelee -= this.onEnemyInMelee;
			this.unit.onEnemyInSight -= this.onEnemyInSight;
		}
	}
}
