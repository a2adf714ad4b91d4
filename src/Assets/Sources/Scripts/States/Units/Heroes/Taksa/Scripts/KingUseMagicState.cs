/*
 * Plays MagicT/MagicB. On the animation event it deals kingMagicAttack damage of Type3 to every
 * unit whose faction is not Hero, then finishes 1.5 seconds later.
 */
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory ("King")]
	public class KingUseMagicState : UnitState 
	{
		public override void OnEnter()
		{
			base.OnEnter();
			
			this.unit.onAnimationEvent += this.onActivate;
			
			this.setAnimationTrigger("MagicT", "MagicB");
		}

		private void onActivate()
		{
			OrientationSystem os = States.State<BattleState>().orientationSystem;
			if (os != null)
			{
				System.Collections.Generic.List<BaseUnit> units = os.getAllUnits();
				foreach(BaseUnit unit in units)
				{
					if (unit != null && unit.faction != "Hero")
					{
						Unit enemy = unit as Unit;
						
						DeadSwarmEffect dss = unit.GetComponent<DeadSwarmEffect>();
						if (dss != null)
						{
							// Notified before the damage call, so the effect learns about the
							// king's magic before the unit is hit.
							dss.killedByKingMagic();
						}
						
						enemy.makeDamage(Global.instance.kingMagicAttack, Unit.DamageType.Type3, false);
					}
				}
			}

			this.Fsm.MyLog.Log("KingUseMagicState::Activate -> Finish in 1.5f seconds : " + this.GetType().ToString());

			this.wait(1.5f, this.Finish);
		}
		
		public override void OnExit()
		{
			base.OnExit();
			this.clearAnimationTrigger ();
			
			this.unit.onAnimationEvent -= this.onActivate;
		}
	}

}
