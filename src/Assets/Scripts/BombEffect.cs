/*
 * When its Unit dies, this damages every unit inside a circle of radius pixels, allies and enemies
 * alike. Start hooks the Unit's onKilled event. The handler adds a ColliderTrigger sized by radius
 * with the owner's faction, forces it to refresh, and calls makeDamage on each entry of both
 * lists.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BombEffect : MonoBehaviour 
{
    Unit _unit;
    public int radius = 100;
    public int damage = 10;

    void Start()
    {
        _unit = gameObject.GetComponent<Unit>();
        _unit.onKilled += onOwnerKilled;
    }

    void onOwnerKilled(GameObject go)
    {
        // Unhooking first stops a second onKilled call from adding another trigger and dealing the
        // damage again.
        _unit.onKilled -= onOwnerKilled;

        ColliderTrigger ct = gameObject.AddComponent<ColliderTrigger>();
        ct.setRadiusInPixels(radius);
        ct.collidingLayers = new EllipseLayer[1];
        ct.faction = _unit.faction;
        // The zone lists are read straight after this refresh, so they hold what is inside the
        // circle at the moment of death.
        ct.forcedUpdate();

        List<GameObject> alliesList = ct.alliesInZone;
        List<GameObject> enemiesList = ct.enemiesInZone;

        // The count starts at Count, so the guard below skips the first pass. The guard also skips
        // any index left past the end if the list shrinks while damage is dealt.
        for (int i = alliesList.Count; i >= 0; i--)
        {
            if (i >= alliesList.Count)
                continue;

            GameObject target = alliesList[i];
            Unit unit = target.GetComponent<Unit>();
            unit.makeDamage(damage, global::Unit.DamageType.Type1, true, _unit.getAttackerType(), _unit.getType());
        }


        for (int i = enemiesList.Count; i >= 0; i--)
        {
            if (i >= enemiesList.Count)
                continue;

            GameObject target = enemiesList[i];
            Unit unit = target.GetComponent<Unit>();
            unit.makeDamage(damage, global::Unit.DamageType.Type1, true, _unit.getAttackerType(), _unit.getType());
        }
    }
}
