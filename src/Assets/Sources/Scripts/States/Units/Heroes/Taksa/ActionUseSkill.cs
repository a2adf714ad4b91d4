/*
 * Casts the skill held in skill at target. The first OnEnter or OnFixedUpdate call starts it, and
 * _started prevents a second start. If the skill is not ready or preUse rejects the target, the
 * state returns to Idle. Otherwise it plays the skill's animations scaled to its duration, resets
 * the skill and waits that duration before Idle. The animation event triggers use, and a failed
 * use also returns to Idle.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory ("Guards")]
	public class ActionUseSkill : UnitState
	{
		public FsmGameObject target;
		public FsmObject skill;

		private bool _started;

		private UnitActiveSkill activeSkill;

		public override void OnEnter()
		{
			base.OnEnter();

			// Cleared on each entry so every visit to this state starts the skill again.
			this._started = false;

			this.checkAGoodTime();
		}

		public override void OnFixedUpdate()
		{
			base.OnFixedUpdate();

			this.checkAGoodTime();
		}

		private void checkAGoodTime()
		{
			if (!this._started)
			{
				this._started = true;

				this.start ();
			}
		}

		private void start()
		{
			this.activeSkill = skill.Value as UnitActiveSkill;

			if (!UnitActiveSkill.isReady(activeSkill) || !activeSkill.preUse(this.target.Value))
			{
				this.noEnemy ();
			}
			else
			{
				this.unit.onAnimationEvent += this.onActivate;
				
				this.setAnimationTrigger(this.activeSkill.animationTriggerTop, this.activeSkill.animationTriggerBottom);
				// Playback speed is the inverse of the duration, so an animationDuration of 0.5
				// gives speed 2.
				this.unit.view.setSpeed(1/this.activeSkill.animationDuration);

				activeSkill.reset();

				this.wait (this.activeSkill.animationDuration, "Idle");
			}
		}

		private void onActivate()
		{
			if (!this.activeSkill.use(this.target.Value, this.unit))
			{
				this.noEnemy ();
			}
		}

		private void noEnemy()
		{
			this.Fsm.MyLog.Log("ActionUseSkill::noEnemy : " + this.GetType().ToString());

			this.Fsm.Event("Idle");
		}

		public override void OnExit()
		{
			base.OnExit();
			// Restores the normal playback speed that start changed.
			this.unit.view.setSpeed(1f);
			this.clearAnimationTrigger ();

			this.unit.onAnimationEvent -= this.onActivate;
		}
	}
}
