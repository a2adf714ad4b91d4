/*
 * Plays LandT/LandB and finishes on the animation event, making the unit visible again on exit. If
 * the unit has a Monster and the battle has an orientation system, the Monster is given a random
 * track from the path nearest the unit. It starts from the unit's position and is attached to the
 * nearest checkpoint.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory ("Guards")]
	public class ActionLand : UnitState
	{
		public FsmVector2 targetPoint;

		public override void OnEnter()
		{
			base.OnEnter();

			this.unit.onAnimationEvent += this.animationEnded;

			this.unit.setAnimTriggerBySide ("LandT", "LandB");

			Monster monster = this.unit.GetComponent<Monster>();
			if (monster != null)
			{
				OrientationSystem os = States.State<BattleState>().orientationSystem;
				if (os != null)
				{
					monster.init(this.unit, os.getNearestPath(unit.transform.position).getRandomTrack(), (Vector2)this.unit.transform.position);
					
					monster.attachToNearestCheckpoint();
				}
			}
		}
		
		public void animationEnded()
		{
			this.Finish ();
		}

		public override void OnExit()
		{
			base.OnExit();

			this.unit.isVisible = true;

			this.unit.onAnimationEvent -= this.animationEnded;
		}
	}
}
