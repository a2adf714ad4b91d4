/*
 * Deals damagePerSecond as Type3 damage to the Unit once in Start, then every second through the
 * IterativeEffect timer, credited to attackerType and attackerName.
 */
using UnityEngine;

public class DOTEffect : IterativeEffect
{
    public int damagePerSecond;
    private Unit unit;
	public Unit.AttackerType attackerType;
	public string attackerName = string.Empty;
	
	// Use this for initialization
	protected override void Start () 
    {
		base.Start();
		this.unit = GetComponent<Unit>();
		this.use();
	}

	protected override void use()
	{		
		unit.makeDamage(this.damagePerSecond, Unit.DamageType.Type3, false, attackerType, attackerName);	
	}
}
