/*
 * Shell that, on explosion, adds a new SwarmEffect with damagePerSec to every non-null target in
 * focus, removes each effect after durationSec seconds, then destroys itself.
 */
using UnityEngine;

public class SwarmShell : Shell {
	
	public int damagePerSec = 1;
	
	public int durationSec = 3;
	
	protected override void explode()
	{
		foreach(GameObject enemy in inFocus) {
			if(enemy != null) {
				SwarmEffect eff = enemy.AddComponent<SwarmEffect>();
                eff.damage = damagePerSec;
				Destroy(eff, durationSec);
			}
		}
		Destroy(gameObject);
	}
}
