/*
 * Flying state that saves the unit's group, switches it to Group4 and raises its speed. It moves
 * with FlyT/FlyB until targetPoint is reached. Exit attaches any Monster to its nearest
 * checkpoint, resets speed to the base value and restores the saved group.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory ("Guards")]
	public class HeroFlyToPoint : UnitState 
	{
		public FsmVector2 targetPoint;

		private Unit.Group _group;

		public override void OnEnter()
		{
			this.isMovingState = true;

			base.OnEnter();

			this._group = this.unit.charasteristics.group;
			this.unit.charasteristics.group = Unit.Group.Group4;

			// A zero point means no destination, so the state ends at once.
			if (this.targetPoint.Value == Vector2.zero)
			{
				this.arrived ();
			}
			else
			{
				float speedMod = 2f;

				if (this.unit is Boss1)
				{
					speedMod = 4f;
				}

				// Base speed 3 becomes 6, or 12 for Boss1. Starting from baseStats keeps the
				// multiplier from compounding on repeated flights.
				this.unit.charasteristics.stats.speed = this.unit.charasteristics.baseStats.speed * speedMod;
			}
		}

		public override void OnFixedUpdate()
		{
			base.OnFixedUpdate();

			if (unit.moveTowards((Vector3)targetPoint.Value, true, "FlyT", "FlyB"))
			{
				this.arrived ();
			}
		}

		private void arrived()
		{
			this.Fsm.Event("Idle");
			this.Finish ();
		}

		public override void OnExit()
		{
			Monster monster = this.unit.GetComponent<Monster>();
			if (monster != null)
			{
				monster.attachToNearestCheckpoint();
			}

			this.unit.charasteristics.stats.speed = this.unit.charasteristics.baseStats.speed;
			
			this.unit.charasteristics.group = this._group;

			base.OnExit();
		}
	}
}
