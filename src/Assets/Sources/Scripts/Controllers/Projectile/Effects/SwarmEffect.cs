/*
 * Repeating effect that deals damage of Type2 to its own unit each time use runs.
 */
using UnityEngine;

public class SwarmEffect:IterativeEffect
{
	public int damage;

	private Unit unit;

	protected override void Start()
	{
		base.Start();

		this.unit = GetComponent <Unit>();
	}
	
	protected override void use()
	{
		this.unit.makeDamage(this.damage, Unit.DamageType.Type2, false);
	}
}
