/*
 * Idle state of the king. On an entry that is not mid-switch, it prepares active skills and runs
 * the entry checks. If no move point is pending and nothing switched state, it listens for enemies
 * and damage. Enemies entering or leaving sight toggle between the in-battle and idle animations,
 * and damage fires Hitted.
 */
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory ("King")]
	public class KingIdleState : UnitIdleState
	{
		private bool _inBattle;

		public override void OnEnter()
		{
			base.OnEnter();

			// Reset on each entry so checkInBattle sets the animation for the current sight state.
			this._inBattle = false;

			if (!this.Fsm.IsSwitchingState)
			{
				foreach (UnitActiveSkill s in this.unit.activeSkills)
				{
					s.prepare(this.Fsm, this.unit, this.target);
				}

				this.checkOnEnter();

				if (!this.checkNextMovePoint() && !this.Fsm.IsSwitchingState)
				{
					this.unit.onEnemyInMelee += this.onEnemyInMelee;
					this.unit.onEnemyInSight += this.onEnemyInSight;
					this.unit.onEnemyOutSight += this.onEnemyOutSight;
					this.unit.onDamaged += this.onDamaged;

					this.checkInBattle();
				}
			}
		}
		
		public override void OnExit()
		{
			base.OnExit();
			
			this.unit.onEnemyInMelee -= this.onEnemyInMelee;
			this.unit.onEnemyInSight -= this.onEnemyInSight;
			this.unit.onEnemyOutSight -= this.onEnemyOutSight;
			this.unit.onDamaged -= this.onDamaged;

			foreach (UnitActiveSkill s in this.unit.activeSkills)
			{
				s.close();
			}
		}

		/// <summary>
		/// Overrides the base sight handler, so seeing an enemy here only updates the battle
		/// animation.
		/// </summary>
		protected override void onEnemyInSight (UnityEngine.GameObject enemy)
		{
			this.checkInBattle ();
		}

		private void onEnemyOutSight (UnityEngine.GameObject enemy)
		{
			this.checkInBattle ();
		}

		private void onDamaged()
		{
			this.Fsm.Event("Hitted");
		}

		private void checkInBattle()
		{
			// Only changes of state set a trigger. The first enemy in sight while _inBattle is
			// false sets InboiT/InboiB, and losing the last one returns to IdleT/IdleB.
			bool inBattle = unit.getEnemiesInSight().Count > 0;

			if (inBattle && !this._inBattle)
			{
				this._inBattle = true;
				this.unit.setAnimTriggerBySide("InboiT", "InboiB");
			}
			else if (!inBattle && this._inBattle)
			{
				this._inBattle = false;
				this.unit.setAnimTriggerBySide("IdleT", "IdleB");
			}
		}
	}
}
