/*
 * Hit reaction that sets the UronT/UronB trigger and finishes on the next animation event. The
 * trigger is cleared on exit.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory ("King")]
	public class KingHittedState : UnitState 
	{
		public override void OnEnter()
		{
			base.OnEnter();

			this.unit.onAnimationEvent += this.onActivate;
			
			this.setAnimationTrigger("UronT", "UronB");
		}

		private void onActivate()
		{
			this.Fsm.MyLog.Log("KingHittedState::Finish : " + this.GetType().ToString());

			this.Finish ();
		}
		
		public override void OnExit()
		{
			base.OnExit();
			this.clearAnimationTrigger ();
			
			this.unit.onAnimationEvent -= this.onActivate;
		}
	}
}
