/*
 * Grenade that goes off unconditionally: Start triggers the activation animation, the animation's
 * activated event damages every enemy then in the zone and deinits the sight trigger, and the idle
 * event plays the destroyed animation.
 */
using UnityEngine;

public class GrenadeTrap : Trap {
	
	public override void init (string faction_, TrapLevelData data)
	{
		base.init (faction_, data);
		onActivatedEvent += onActivated;
		onGotoIdleEvent += onGotoIdle;
	}			

	protected override void Start() {		
		if(isFake) {
			return;
		}		
		base.Start();
		
		animator.SetTrigger("Activate");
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
		animator.SetTrigger("Destroyed");
		// Destroy is delayed five seconds, which leaves time for the Destroyed animation to play.
		Destroy(gameObject, 5.0f);	
	}
}
