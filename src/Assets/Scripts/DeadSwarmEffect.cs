/*
 * When its Unit dies, this spawns count copies of unitPrefab at random points around it. Each copy
 * gets the dead Monster's path if it had one. killedByKingMagic spawns nothing: it unhooks
 * onKilled and, for factions other than Hero, credits the prefab's loot times count as gears.
 */
using UnityEngine;
using System;

public class DeadSwarmEffect : MonoBehaviour 
{
    public GameObject unitPrefab;
    Unit _unit;
    public int radius = 50;
    public int count = 5;

    void Start()
    {
        _unit = gameObject.GetComponent<Unit>();
        _unit.onKilled += onOwnerKilled;
    }

    void onOwnerKilled(GameObject go)
    {
        _unit.onKilled -= onOwnerKilled;
		
		for(int i=0; i<this.count; i++)
		{
			// Picks a random point in a circle of radius pixels, then halves y to make an ellipse.
			// A radius of 50 reaches 50 pixels sideways and 25 vertically.
			Vector2 position = UnityEngine.Random.insideUnitCircle * BaseGameSettings.pixelsToUnits(this.radius);
        	position.y /= 2;

			WavePath path = null;
			Monster monster = _unit.ai as Monster;
			// The as cast gives null for an AI that is not a Monster. The is test is then false,
			// so spawned units get a null path.
			if(monster is Monster)
			{
				path = monster.getPath();
			}

			Utils.spawnUnit(this.unitPrefab, _unit.faction, 
							(Vector2)transform.position + position, path);
		}
    }

    public void killedByKingMagic()
    {
        if (_unit != null)
        {
            _unit.onKilled -= onOwnerKilled;
            if (_unit.faction != "Hero" && unitPrefab != null)
            {
                UnitCharacteristics unitStats = unitPrefab.GetComponent<UnitCharacteristics>();
                if (unitStats != null)
                {
                    BattleState gameState = States.State<BattleState>();
                    // Both gear calls receive loot times count. For example, loot 3 with count 5
                    // gives 15.
                    gameState.changeGears(unitStats.loot * count);
                    gameState.earnGears(unitStats.loot * count);
                }
            }
        }
    }
	
}
