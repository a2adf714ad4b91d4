/*
 * Kills the unit, listens for resurrection and plays its death trigger. On the animation event it
 * spawns one random blur prefab at the unit's local position under the same parent, then destroys
 * the unit. Resurrection fires Resurrect instead, and exit removes both handlers.
 */
using System;
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory ("Guards")]
	public class HeroDeath : UnitState 
	{
		public override void OnEnter()
		{
			base.OnEnter();
			
			this.unit.kill();
			
			this.unit.onResurrected += this.onResurrected;
			this.unit.onAnimationEvent += this.animationEnded;

			this.unit.setDeathTrigger();
		}

		public void animationEnded()
		{
			if (this.unit.blurs != null && this.unit.blurs.Count > 0)
			{
				// The integer Random.Range excludes Count, so the index is always a valid element.
				GameObject blur = UnityEngine.Object.Instantiate(this.unit.blurs[UnityEngine.Random.Range(0, this.unit.blurs.Count)]) as GameObject;
				blur.transform.parent = this.unit.transform.parent;
				blur.transform.localPosition = this.unit.transform.localPosition;
			}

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
