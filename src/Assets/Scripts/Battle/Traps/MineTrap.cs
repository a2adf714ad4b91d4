/*
 * Proximity mine: each time an enemy enters or leaves the zone, checkEnemies starts the activation
 * animation once, unless flyers are excluded and every enemy inside is flying; the activated event
 * then damages the zone's enemies and the idle event removes the mine after five seconds.
 */
using UnityEngine;

public class MineTrap : Trap {
	
	public bool affectFlyers = false;
	
	/// <summary>
	/// Latches after the first trigger, so later zone changes cannot restart the animation.
	/// </summary>
	private bool _isActivated = false;	
	
	public override void init (string faction_, TrapLevelData data)
	{
		base.init (faction_, data);
		onActivatedEvent += onActivated;
		onGotoIdleEvent += onGotoIdle;
	}	
	
	protected override void checkEnemies ()
	{
		if(_isActivated) {
			return;
		}		
		
		if(_sightTrigger.enemiesInZone.Count > 0){
			if(!affectFlyers) {
				
				bool check = false;
				
				foreach(GameObject go in _sightTrigger.enemiesInZone) {
					Unit u = go.GetComponent<Unit>();
					if(!u.charasteristics.isFlying) {
						check = true;
						break;
					}
				}
				
				if(!check) {
					return;
				}
			}
			
			animator.SetTrigger("Activate");
			_isActivated = true;
		}
	}	

	private void onActivated() {
		
		for(int i = _sightTrigger.enemiesInZone.Count - 1; i>=0; i--) {
			GameObject enemyObj = _sightTrigger.enemiesInZone[i];
			Unit enemy = enemyObj.GetComponent<Unit>();
			
			if(!affectFlyers && enemy.charasteristics.group == Unit.Group.Group4) {
				continue;
			}	
			
			enemy.makeDamage(data.damage, Unit.DamageType.Type3, true,
				Unit.AttackerType.Trap, data.type);			
		}
		
		playRandomUseSound();
		
		deinit();
	}
	
	private void onGotoIdle() {
		animator.SetTrigger("Destroyed");
		Destroy(gameObject, 5.0f);	
	}
}
