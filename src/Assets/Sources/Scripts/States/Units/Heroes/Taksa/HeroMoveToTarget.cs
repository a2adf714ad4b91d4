/*
 * Chases the Unit on target each fixed update and fires Idle on arrival, or when that enemy is
 * missing or dead. Sight and melee events replace target with the new enemy and fire EnemyInSight
 * or EnemyInMelee. The handlers are removed on exit.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory ("Guards")]
	public class HeroMoveToTarget : UnitState 
	{
		public FsmGameObject target;

		private Unit _enemy;

		public override void OnEnter()
		{
			this.isMovingState = true;

			base.OnEnter();

			this.unit.onEnemyInMelee += this.onEnemyInMelee;
			this.unit.onEnemyInSight += this.onEnemyInSight;
			
			// Read only once on entry. Later changes to target by the handlers lead to a state
			// event, not to a new chase here.
			this._enemy = this.target.Value.GetComponent<Unit>();
		}

		public override void OnFixedUpdate()
		{
			base.OnFixedUpdate();
			
			// Checked before moving, so a destroyed or dead enemy is never chased.
			if (this._enemy == null || this._enemy.isDead())
			{
				this.noEnemy ();
			}
			else if (this.unit.moveTowards(this._enemy.transform.position))
			{
				this.Fsm.MyLog.Log("HeroMoveToTarget::OnUpdate unit arrived at " + this._enemy.name);

				this.Fsm.Event("Idle");
			}
		}

		private void noEnemy()
		{
			this.Fsm.MyLog.Log("HeroMoveToTarget::noEnemy");

			this.Fsm.Event("Idle");
		}

		private void onEnemyInMelee(GameObject enemy)
		{
			this.target.Value = enemy;

			this.Fsm.MyLog.Log("HeroMoveToTarget::onEnemyInMelee : " + enemy.name);

			this.Fsm.Event("EnemyInMelee");
		}
		
		private void onEnemyInSight(GameObject enemy)
		{
			this.target.Value = enemy;

			this.Fsm.MyLog.Log("HeroMoveToTarget::onEnemyInSight : " + enemy.name);

			this.Fsm.Event("EnemyInSight");
		}
		
		public override void OnExit()
		{
			base.OnExit();

			this.unit.onEnemyInMelee -= this.onEnemyInMelee;
			this.unit.onEnemyInSight -= this.onEnemyInSight;
		}
	}
}
