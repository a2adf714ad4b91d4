/*
 * Hides the unit, plays the side-specific RanaT/RanaB animation and finishes on the unit's
 * animation event. The handler is removed on exit.
 */
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory ("Guards")]
	public class ActionFakeDeath : UnitState
	{
		public FsmVector2 targetPoint;

		public override void OnEnter()
		{
			base.OnEnter();

			this.unit.isVisible = false;

			this.unit.onAnimationEvent += this.animationEnded;

			this.unit.setAnimTriggerBySide ("RanaT", "RanaB");
		}

		public void animationEnded()
		{
			this.Finish ();
		}

		
		public override void OnExit()
		{
			base.OnExit();

			this.unit.onAnimationEvent -= this.animationEnded;
		}
	}
}
