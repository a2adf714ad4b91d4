/*
 * Units are added through unitCreated, which subscribes to their onDestroyed and onKilled, and
 * turrets through turretCreated. Both put every EllipseCollider under the object, inactive ones
 * included, into the list of that collider's layer. A destroyed unit is unsubscribed and dropped
 * from both registries, and a killed boss sets bossIsKilled. init must come before the path
 * queries, and deinit unsubscribes the remaining units and empties every collection.
 */
using UnityEngine;
using System.Collections.Generic;

// The battle's registry: the units and turrets on the field, their ellipse colliders by layer, the level's
// paths and the turret places a boss can wreck.
public class OrientationSystem
{
    private List<WavePath> _paths = new List<WavePath>();
    private List<BaseUnit> _units = new List<BaseUnit>();
    /// <summary>
    /// One list per layer, made on first use by getColliders; EllipseCollider entries are stored as
    /// Ellipse.
    /// </summary>
    private Dictionary<EllipseLayer, List<Ellipse>> _colliders = new Dictionary<EllipseLayer, List<Ellipse>>();
    private List<TurretPlaceDestroyable> _destroyablePlaces = new List<TurretPlaceDestroyable>();

    public bool bossIsKilled = false;

    public void init(List<WavePath> paths)
    {
        // The list is copied, so later changes to the caller's list do not reach the registry;
        // null gives no paths.
        _paths = paths != null ? new List<WavePath>(paths) : new List<WavePath>();
        bossIsKilled = false;
    }

    public void deinit()
    {
        foreach (BaseUnit unit in _units)
        {
            if (unit != null)
            {
                unit.onDestroyed -= unitDestroyed;
                unit.onKilled -= unitKilled;
            }
        }
        _units.Clear();
        _colliders.Clear();
        _paths.Clear();
        _destroyablePlaces.Clear();
    }

    public void unitCreated(GameObject go)
    {
        BaseUnit unit = go.GetComponent<BaseUnit>();
        // A unit registered twice keeps one entry and one subscription; colliders are still added,
        // and addColliders itself skips duplicates.
        if (unit != null && !_units.Contains(unit))
        {
            _units.Add(unit);
            unit.onDestroyed += unitDestroyed;
            unit.onKilled += unitKilled;
        }
        addColliders(go);
    }

    public void turretCreated(GameObject go)
    {
        addColliders(go);
    }

    public void registerDestroyablePlace(TurretPlaceDestroyable place)
    {
        if (!_destroyablePlaces.Contains(place))
        {
            _destroyablePlaces.Add(place);
        }
    }

    private void addColliders(GameObject go)
    {
        // The true argument includes inactive children, so colliders of parts not yet enabled are
        // registered too.
        foreach (EllipseCollider c in go.GetComponentsInChildren<EllipseCollider>(true))
        {
            List<Ellipse> list = getColliders(c.ellipseLayer);
            if (!list.Contains(c))
            {
                list.Add(c);
            }
        }
    }

    private void unitKilled(GameObject go)
    {
        BaseUnit unit = go.GetComponent<BaseUnit>();
        if (unit != null && unit.isBoss)
        {
            bossIsKilled = true;
        }
    }

    private void unitDestroyed(GameObject go)
    {
        BaseUnit unit = go.GetComponent<BaseUnit>();
        if (unit != null)
        {
            unit.onDestroyed -= unitDestroyed;
            unit.onKilled -= unitKilled;
            _units.Remove(unit);
        }
        // Colliders are removed even when the object has no BaseUnit, from the layer each one
        // reports now.
        foreach (EllipseCollider c in go.GetComponentsInChildren<EllipseCollider>(true))
        {
            getColliders(c.ellipseLayer).Remove(c);
        }
    }

    public List<BaseUnit> getAllUnits()
    {
        // Units destroyed without raising onDestroyed are pruned here, and the caller gets a copy,
        // so changing it leaves the registry alone.
        _units.RemoveAll(u => u == null);
        return new List<BaseUnit>(_units);
    }

    public List<BaseUnit> getUnitsByFaction(string faction)
    {
        return getAllUnits().FindAll(u => u.faction == faction);
    }

    // The nearest living enemy of the faction within maxDist of the object, leaving out the given units.
    public BaseUnit getNearestEnemyExcept(string faction, GameObject from, List<BaseUnit> except, float maxDist)
    {
        BaseUnit result = null;
        // Compares squared distances: maxDist 3 gives best 9, so a unit 2 right and 2 up (d 8) is
        // taken. Because of <=, a unit exactly at maxDist counts, and on ties the later unit wins.
        float best = maxDist * maxDist;
        foreach (BaseUnit unit in getAllUnits())
        {
            if (unit.gameObject == from || unit.isDead() || (except != null && except.Contains(unit)) ||
                !Factions.instance.isEnemy(faction, unit.faction))
            {
                continue;
            }
            // The cast to Vector2 drops z, so only the distance in the plane counts.
            float d = ((Vector2)(unit.transform.position - from.transform.position)).sqrMagnitude;
            if (d <= best)
            {
                best = d;
                result = unit;
            }
        }
        return result;
    }

    public WavePath getNearestPath(Vector2 pos)
    {
        WavePath result = null;
        float best = float.MaxValue;
        foreach (WavePath path in _paths)
        {
            float d = (path.getNearestPoint(pos) - pos).sqrMagnitude;
            // The strict < keeps the first path on ties; with no paths the result is null.
            if (d < best)
            {
                best = d;
                result = path;
            }
        }
        return result;
    }

    public WavePath getPathByName(string pathName)
    {
        return _paths.Find(p => p != null && p.name == pathName);
    }

    // The turret place with the lowest index after the last one wrecked that still holds a turret.
    public TurretPlaceDestroyable getNextDestroyableTurret(int lastDestroyedId)
    {
        TurretPlaceDestroyable result = null;
        foreach (TurretPlaceDestroyable place in _destroyablePlaces)
        {
            // Example: places with index 1, 2 and 4, all holding turrets, and lastDestroyedId 2
            // give index 4. Null when none is left.
            if (place != null && place.turret != null && place.index > lastDestroyedId && (result == null || place.index < result.index))
            {
                result = place;
            }
        }
        return result;
    }

    public List<Ellipse> getColliders(EllipseLayer layer)
    {
        List<Ellipse> list;
        if (!_colliders.TryGetValue(layer, out list))
        {
            list = new List<Ellipse>();
            _colliders.Add(layer, list);
        }
        // Returns the stored list itself, not a copy, so callers see later additions. Destroyed
        // entries are pruned only when the list is asked for again.
        list.RemoveAll(e => e == null);
        return list;
    }
}
