/*
 * An exploding shell that damages each enemy in range, pushes it away from the blast and stuns it
 * for as long as the push lasts, then lets the object linger for explosionDuration.
 */
using UnityEngine;

public class FireBallShell : Shell {
    public int damage = 1;
    public float pushDistance = 20.0f;
    public float explosionDuration = 0.5f;

    protected override void explode()
    {
        foreach (var go in inFocus)
        {
            if (go != null)
            {
                Unit unit = go.GetComponent<Unit>();
                if (unit != null)
                {
                	if( Factions.instance.isEnemy(_faction, unit.faction) )
                 	{
                        unit.makeDamage(damage, Unit.DamageType.Type3, true);
						
                        PushEffect pe = go.AddComponent<PushEffect>();
                        pe.distance = pushDistance;
                        // The push points from the shell toward the unit, so units move away from
                        // the blast centre.
                        pe.direction = go.transform.position - transform.position;
                        pe.notNecessaryInit();

                        StunEffect se = go.AddComponent<StunEffect>();
                        // Read after notNecessaryInit, so the stun length matches the push
                        // duration.
                        se.duration = pe.duration; // hack
					}
                }
            }           
        }

        Destroy(gameObject, explosionDuration);
        // Disabling stops Update, which would otherwise call explode again every frame until
        // destruction.
        enabled = false;
    }
}
