using System;
using System.Collections;
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	// Base of the units' FSM actions: the unit of the FSM's object, its animation triggers, timed events,
	// and the link from the unit's HP reaching 0 to its FSM's "Death" event.
	public class UnitState : FsmStateAction
	{
		private bool _movingState;

		// A stunned unit's action is not moving: it stands until the stun ends.
		public bool isMovingState
		{
			get { return this._movingState && !this.unit.isStunned; }
			set { this._movingState = value; }
		}

		protected Unit unit;

		private Coroutine _wait;

		public override void OnEnter()
		{
			this.unit = this.Fsm.GameObject.GetComponent<Unit>();
			this.unit.onNoHP += this.onNoHP;
		}

		public override void OnExit()
		{
			this.unit.onNoHP -= this.onNoHP;
			if (this._wait != null)
			{
				this.unit.StopCoroutine(this._wait);
				this._wait = null;
			}
		}

		private void onNoHP()
		{
			this.Fsm.Event("Death");
		}

		protected void setAnimationTrigger(string top, string bottom)
		{
			this.unit.setAnimTriggerBySide(top, bottom);
		}

		protected void clearAnimationTrigger()
		{
			this.unit.view.clearAnimationTrigger();
		}

		protected void wait(float seconds, string eventName)
		{
			this.wait(seconds, () => this.Fsm.Event(eventName));
		}

		protected void wait(float seconds, Action action)
		{
			this._wait = this.unit.StartCoroutine(this.waitFor(seconds, action));
		}

		private IEnumerator waitFor(float seconds, Action action)
		{
			yield return new WaitForSeconds(seconds);
			this._wait = null;
			action();
		}
	}
}
