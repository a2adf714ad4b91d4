/*
 * Lightning hit attached to a unit. Half a second after Start it deals damage to that unit. While
 * lastEnemies is above zero, it adds a new copy to the nearest enemy not yet hit, with one fewer
 * jump and damage scaled by damageMod.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ChainLightingEffect : MonoBehaviour
{
	public float damageMod = 0.75f;

	public int lastEnemies;
	public int damage;

	public string ownerFaction;
	public List<BaseUnit> excludedUnits;

	public Transform effectFrom;

	private Unit unit;

	void Start ()
	{
		unit = GetComponent <Unit>();
		StartCoroutine(blink());
	}

	private IEnumerator<WaitForSeconds> blink()
	{
		yield return new WaitForSeconds (0.5f);
		use ();
	}

	private void use()
	{
		unit.makeDamage(damage, Unit.DamageType.Type3, false);

		if (lastEnemies > 0)
		{
			OrientationSystem os = States.State<BattleState>().orientationSystem;
			if (os != null)
			{
				BaseUnit nextUnit = os.getNearestEnemyExcept(ownerFaction, gameObject, excludedUnits, 1f);

				if (nextUnit != null)
				{
					ChainLightingEffect el = nextUnit.gameObject.AddComponent<ChainLightingEffect>();

					el.lastEnemies = lastEnemies - 1;
					// With the default 0.75, damage 100 becomes 75, then 56, then 42, because the
					// int cast truncates.
					el.damage = (int)(damage * damageMod);
					el.damageMod = damageMod;

					el.ownerFaction = ownerFaction;	
					// The same list object is handed on, so every link sees all units already hit
					// and none is chosen twice.
					excludedUnits.Add(nextUnit);
					el.excludedUnits = excludedUnits;

					el.effectFrom = transform;
				}
			}
		}
	}
}
