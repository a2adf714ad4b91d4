/*
 * Single meteor spawned by the meteor storm: Start overrides the data.radius zone size set by
 * base.Start with its own radius field, and when the animation's idle event fires it damages
 * everything in the zone, plays the explode animation and removes itself 0.4 seconds later.
 */
using UnityEngine;

public class Meteor : Trap
{
	public int radius;	

	public override void init (string faction_, TrapLevelData data)
	{		
		base.init (faction_, data);		
	}	
	
	protected override void Start()
	{		
		if(isFake) {
			return;
		}		
		base.Start();
		
		_sightTrigger.setRadiusInPixels(radius);
		
		onGotoIdleEvent += onGotoIdle;
	}
		
	protected override void checkEnemies ()
	{
		//nothing
	}
	
	private void onActivated() {
		for(int i = _sightTrigger.enemiesInZone.Count - 1; i >= 0; i--) {
			GameObject enemyObj = _sightTrigger.enemiesInZone[i];
			Unit enemy = enemyObj.GetComponent<Unit>();
			enemy.makeDamage(data.damage, Unit.DamageType.Type3, true,
				Unit.AttackerType.Trap, data.type);
		}
		
		playRandomUseSound();
		
		deinit();
	}	
	
	private void onGotoIdle() {
		onActivated();
		animator.SetTrigger("Explode");
		Destroy(gameObject, 0.4f);	
	}
}
