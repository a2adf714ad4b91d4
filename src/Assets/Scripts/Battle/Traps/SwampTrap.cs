/*
 * Swamp that slows: on every zone change, each enemy inside without a SlowEffect gets one with the
 * modifier and data.duration, while enemies already slowed keep their existing effect unchanged.
 */
using UnityEngine;

public class SwampTrap : Trap {
	
	
	public GameObject iconPrefab;	
	public UnitStats modifier;
	
	public override void init (string faction_, TrapLevelData data)
	{
		base.init (faction_, data);
	}	
	
	protected override void checkEnemies ()
	{
		foreach(GameObject enemyCollider in _sightTrigger.enemiesInZone) {
			
			SlowEffect eff = enemyCollider.GetComponent<SlowEffect>();
			
			if(eff == null)
			{
				eff = enemyCollider.AddComponent<SlowEffect>();
				eff.init(iconPrefab);
				eff.modificator = modifier;
				eff.duration = data.duration;
			}			
		}	
	}	
}
