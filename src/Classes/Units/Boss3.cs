/*
 * Unit that exposes the towers inside its sight trigger, which TowerDestroySkill reads.
 */
using UnityEngine;
using System.Collections.Generic;

public class Boss3 : Unit
{
	public List<GameObject> getTowersInSight()
	{
		return _sightTrigger.towersInZone;
	}
}
