/*
 * A shell that damages every enemy unit gathered in inFocus with damage type Type3 when it
 * explodes, then destroys itself at once without the base explosion effect.
 */
using UnityEngine;

public class FireArrowShell : Shell {
    public int damage = 1;

    protected override void explode()
    {
        foreach (var go in inFocus)
        {
            if (go != null)
            {
                Unit unit = go.GetComponent<Unit>();
                if (unit != null)
                {
                	// Only units of an enemy faction take damage.
                	if( Factions.instance.isEnemy(_faction, unit.faction) )
                 	{
                        unit.makeDamage(damage, Unit.DamageType.Type3, false);
					}
                }
            }           
        }

        Destroy(gameObject);
    }
}
