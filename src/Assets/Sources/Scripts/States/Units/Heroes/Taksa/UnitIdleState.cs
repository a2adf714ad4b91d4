using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	// Base of the idle actions: on entry, unless a skill has already switched the state, it meets an enemy
	// already in melee (and stays to fight it) or in sight, else it goes on to the next point of the unit's way
	// (asked from its AI).
	public class UnitIdleState : UnitState
	{
		public FsmGameObject target;

		protected void checkOnEnter()
		{
			if (this.Fsm.IsSwitchingState)
			{
				return;
			}
			GameObject enemy = this.unit.getRealEnemyInMelee(null, false);
			if (enemy != null)
			{
				this.onEnemyInMelee(enemy);
				return;
			}
			enemy = this.unit.getRealEnemyInSight(null, false);
			if (enemy != null)
			{
				this.onEnemyInSight(enemy);
			}
			this.checkNextMovePoint();
		}

		// Sends the unit on to its AI's next checkpoint; false when it has none.
		protected bool checkNextMovePoint()
		{
			if (this.unit.ai == null || this.Fsm.IsSwitchingState)
			{
				return false;
			}
			Vector2 point = this.unit.ai.getNextCheckpoint();
			if (point == Vector2.zero || this.unit.isDead())
			{
				return false;
			}
			this.Fsm.GetFsmVector2("targetPoint").Value = point;
			this.Fsm.Event("MoveToPoint");
			return true;
		}

		protected virtual void onEnemyInSight(GameObject enemy)
		{
			this.target.Value = enemy;
			this.Fsm.Event("EnemyInSight");
		}

		protected virtual void onEnemyInMelee(GameObject enemy)
		{
			this.target.Value = enemy;
			this.Fsm.Event("EnemyInMelee");
		}
	}
}
