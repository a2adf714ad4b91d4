/*
 * Kills the unit, plays DieT/DieB and destroys the unit on the animation event. Resurrection fires
 * Resurrect instead. Unlike HeroDeath, it spawns no blur.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory ("King")]
	public class KingDeathState : UnitState 
	{
		public override void OnEnter()
		{
			base.OnEnter();
			
			this.unit.kill();
			
			this.unit.onResurrected += this.onResurrected;
			this.unit.onAnimationEvent += this.animationEnded;
			
			this.unit.setAnimTriggerBySide("DieT", "DieB");
		}
		
		public void animationEnded()
		{
			this.unit.destroy();
		}
		
		public void onResurrected(GameObject unit)
		{
			this.Fsm.Event("Resurrect"); 
		}

		public override void OnExit()
		{
			base.OnExit();
			
			this.unit.onResurrected -= this.onResurrected;
			this.unit.onAnimationEvent -= this.animationEnded;
		}
	}

}
