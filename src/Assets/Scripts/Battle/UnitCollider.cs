/*
 * Tracks ally units whose colliders overlap this one, split into living and dead lists, using the
 * same subscription scheme as ColliderTrigger. Enemies and towers are ignored, and no outward
 * delegates fire. The enter and exit overrides resolve the overlapping collider's parent and add
 * or remove it. onKilled and onResurrected move units between the two lists, and onDestroyed
 * removes them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UnitCollider : EllipseCollider
{
    public string faction;
    public List<GameObject> crossedAllies = new List<GameObject>();
    /// <summary>
    /// An ally is in crossedAllies or crossedDeadAllies, never both.
    /// </summary>
    public List<GameObject> crossedDeadAllies = new List<GameObject>();

    protected override void Awake()
    {
        base.Awake();     
    }

    /// <summary>
    /// Removes every handler added in allyInZone, allyKilled and allyResurrected; the GameObject
    /// stays active.
    /// </summary>
    public void deinit()
    {
        foreach (GameObject o in crossedAllies)
        {
            BaseUnit unit = o.GetComponent<BaseUnit>();
            unit.onDestroyed -= allyOutZone;
            unit.onKilled -= allyKilled;
        }

        foreach (GameObject o in crossedDeadAllies)
        {
            BaseUnit unit = o.GetComponent<BaseUnit>();
            unit.onDestroyed -= allyOutZone;
            unit.onResurrected -= allyResurrected;
        }
    }

    override protected void onColliderEnter(EllipseCollider collisionInfo)
    {
        if (!Factions.instance.isFaction(collisionInfo.gameObject.tag)) { return; }
        // A collider under the same parent belongs to this unit and is skipped.
        if (collisionInfo.transform.parent == transform.parent)
        {
            return;
        }

        bool isAlly = Factions.instance.isAlly(faction, collisionInfo.gameObject.tag);
        if (isAlly)
        {
            allyInZone(collisionInfo.transform.parent.gameObject);
        }
    }

    override protected void onColliderExit(EllipseCollider collisionInfo)
    {
        if (!Factions.instance.isFaction(collisionInfo.gameObject.tag)) { return; }
        if (collisionInfo.transform.parent == transform.parent)
        {
            return;
        }

        bool isAlly = Factions.instance.isAlly(faction, collisionInfo.gameObject.tag);
        if (isAlly)
        {
            allyOutZone(collisionInfo.transform.parent.gameObject);
        }
    }

    private void allyInZone(GameObject ally)
    {
        // Already-tracked allies return early, so overlapping twice never subscribes twice.
        if (ally.transform == transform.parent || crossedAllies.IndexOf(ally) != -1 || crossedDeadAllies.IndexOf(ally) != -1)
        {
            return;
        }

        BaseUnit unit = ally.GetComponent<BaseUnit>();
        if (unit != null)
        {
            // onDestroyed stays subscribed for as long as the ally is tracked, alive or dead, so
            // destruction always clears it.
            unit.onDestroyed += allyOutZone;
            if (unit.isDead())
            {
                crossedDeadAllies.Add(ally);
                unit.onResurrected += allyResurrected;
            }
            else
            {
                crossedAllies.Add(ally);
                unit.onKilled += allyKilled;
            }
        }
    }

    private void allyResurrected(GameObject ally)
    {
        crossedDeadAllies.Remove(ally);
        crossedAllies.Add(ally);
        BaseUnit unit = ally.GetComponent<BaseUnit>();
        unit.onResurrected -= allyResurrected;
        unit.onKilled += allyKilled;
    }

    /// <summary>
    /// A killed ally stays tracked and moves to the dead list with a resurrection handler in place
    /// of the kill handler.
    /// </summary>
    private void allyKilled(GameObject ally)
    {
        crossedAllies.Remove(ally);
        crossedDeadAllies.Add(ally);
        BaseUnit unit = ally.GetComponent<BaseUnit>();
        unit.onKilled -= allyKilled;
        unit.onResurrected += allyResurrected;
    }

    /// <summary>
    /// Shared by the exit path and onDestroyed, so it removes the ally from both lists and drops
    /// all three subscriptions.
    /// </summary>
    private void allyOutZone(GameObject ally)
    {
        if (ally.transform == transform.parent)
        {
            return;
        }

        BaseUnit unit = ally.GetComponent<BaseUnit>();
        if (unit != null)
        {
            crossedAllies.Remove(ally);
            crossedDeadAllies.Remove(ally);
            unit.onKilled -= allyKilled;
            unit.onResurrected -= allyResurrected;
            unit.onDestroyed -= allyOutZone;
        }
    }
}
