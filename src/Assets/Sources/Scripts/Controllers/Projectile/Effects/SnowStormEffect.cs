/*
 * Adds modificator to the unit's stats on Start and subtracts it on destroy.
 */
using UnityEngine;

public class SnowStormEffect : MonoBehaviour 
{
	public UnitStats modificator;
	private Unit unit;

	void Start () 
	{
		unit = GetComponent <Unit>();

		unit.charasteristics.stats += this.modificator;
	}
	
	void OnDestroy()
	{
		unit.charasteristics.stats -= this.modificator;
	}
}
