/*
 * Tracks which other objects overlap this elliptic zone, sorting them by faction tag into living
 * allies, dead allies, living enemies, dead enemies and towers. EllipseTrigger.Update calls the
 * enter and exit overrides, which resolve the overlapping collider's parent GameObject and
 * dispatch to the matching in/out method. For units it subscribes to onKilled and onResurrected to
 * move entries between the living and dead lists, and to onDestroyed to drop them. The public
 * delegates fire when a living ally or enemy enters, on every ally or enemy exit, and on tower
 * entry and exit. deinit detaches all these handlers and deactivates the GameObject.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ColliderTrigger : EllipseTrigger
{
    public delegate void onAllyInZoneHandler(GameObject ally);
    public delegate void onAllyOutZoneHandler(GameObject ally);
    public delegate void onEnemyInZoneHandler(GameObject enemy);
    public delegate void onEnemyOutZoneHandler(GameObject enemy);

    public delegate void onTowerInZoneHandler(GameObject tower);
    public delegate void onTowerOutZoneHandler(GameObject tower);

    /// <summary>
    /// Invoked only when the unit is alive on entry; a dead unit entering, or a later resurrection,
    /// does not call these.
    /// </summary>
    public onAllyInZoneHandler onAllyInZone;
    public onAllyOutZoneHandler onAllyOutZone;
    public onEnemyInZoneHandler onEnemyInZone;
    public onEnemyOutZoneHandler onEnemyOutZone;

    public onTowerInZoneHandler onTowerInZone;
    public onTowerOutZoneHandler onTowerOutZone;

    public string faction;

    /// <summary>
    /// A unit is in either its living list or its dead list, never both; killed and resurrected
    /// handlers move it across.
    /// </summary>
    public List<GameObject> alliesInZone = new List<GameObject>();
    public List<GameObject> deadAlliesInZone = new List<GameObject>();
    public List<GameObject> enemiesInZone = new List<GameObject>();
    public List<GameObject> deadEnemiesInZone = new List<GameObject>();
    public List<GameObject> towersInZone = new List<GameObject>();

    protected override void Awake()
    {
        base.Awake();
    }

    /// <summary>
    /// Runs the EllipseTrigger intersection pass on demand, outside the frame's normal Update.
    /// </summary>
    public void forcedUpdate()
    {
        base.Update();
    }

    /// <summary>
    /// Destroyed entries compare equal to null in Unity and are logged instead of dereferenced.
    /// </summary>
    public void deinit()
    {
        foreach (GameObject obj in alliesInZone)
        {
            if (obj != null)
            {
                BaseUnit unit = obj.GetComponent<BaseUnit>();
                unit.onDestroyed -= allyOutZone;
                unit.onKilled -= allyKilled;
            }
            else
            {
                Debug.LogError(String.Format("Invalid ally {0} in zone {1}.", obj, name));
            }
        }

        foreach (GameObject obj in deadAlliesInZone)
        {
            if (obj != null)
            {
                BaseUnit unit = obj.GetComponent<BaseUnit>();
                unit.onDestroyed -= allyOutZone;
                unit.onResurrected -= allyResurrected;
            }
            else
            {
                Debug.LogError(String.Format("Invalid dead ally {0} in zone {1}.", obj, name));
            }
        }

        foreach (GameObject obj in enemiesInZone)
        {
            if (obj != null)
            {
                BaseUnit unit = obj.GetComponent<BaseUnit>();
                unit.onDestroyed -= enemyOutZone;
                unit.onKilled -= enemyKilled;
            }
            else
            {
                Debug.LogError(String.Format("Invalid enemy {0} in zone {1}.", obj, name));
            }
        }

        foreach (GameObject obj in deadEnemiesInZone)
        {
            if (obj != null)
            {
                BaseUnit unit = obj.GetComponent<BaseUnit>();
                unit.onDestroyed -= enemyOutZone;
                unit.onResurrected -= enemyResurrected;
            }
            else
            {
                Debug.LogError(String.Format("Invalid dead enemy {0} in zone {1}.", obj, name));
            }
        }

        foreach (GameObject obj in towersInZone)
        {
            obj.GetComponent<Turret>().onDestroyed -= towerOutZone;
        }

        // Deactivating stops Update, so no more enter or exit calls arrive after the handlers are
        // gone.
        gameObject.SetActive(false);
    }

    override protected void onColliderEnter(EllipseCollider collisionInfo)
    {
        if (!Factions.instance.isFaction(collisionInfo.gameObject.tag)) { return; }
        // A collider sharing this trigger's parent belongs to the same object and is ignored.
        if (collisionInfo.transform.parent == transform.parent)
        {
            return;
        }

        bool isAlly = Factions.instance.isAlly(faction, collisionInfo.gameObject.tag);
        if (isAlly)
        {
            // An ally parent with a BaseUnit counts as a unit; any other ally parent is treated as
            // a tower and must carry a Turret.
            GameObject obj = collisionInfo.transform.parent.gameObject;
            BaseUnit unit = obj.GetComponent<BaseUnit>();
            if (unit != null)
            {
                allyInZone(obj);
            }
            else
            {
                towerInZone(obj);
            }
        }
        else
        {
            // Enemies are handled only as units; an enemy parent without a BaseUnit is dropped in
            // enemyInZone.
            bool isEnemy = Factions.instance.isEnemy(faction, collisionInfo.gameObject.tag);
            if (isEnemy)
            {
                enemyInZone(collisionInfo.transform.parent.gameObject);
            }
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
            GameObject obj = collisionInfo.transform.parent.gameObject;
            BaseUnit unit = obj.GetComponent<BaseUnit>();
            if (unit != null)
            {
                allyOutZone(obj);
            }
            else
            {
                towerOutZone(obj);
            }
        }
        else
        {
            bool isEnemy = Factions.instance.isEnemy(faction, collisionInfo.gameObject.tag);
            if (isEnemy)
            {
                enemyOutZone(collisionInfo.transform.parent.gameObject);
            }
        }
    }

    private void allyInZone(GameObject ally)
    {
        // Entries already in either list return early, so repeated enter calls do not subscribe
        // twice.
        if (ally.transform == transform.parent || alliesInZone.IndexOf(ally) != -1 || deadAlliesInZone.IndexOf(ally) != -1)
        {
            return; 
        }

        BaseUnit unit = ally.GetComponent<BaseUnit>();
        if (unit != null)
        {
            // onDestroyed is kept for the whole stay, so a destroyed unit leaves the lists whether
            // it is alive or dead.
            unit.onDestroyed += allyOutZone;
            if (unit.isDead())
            {
                deadAlliesInZone.Add(ally);
                unit.onResurrected += allyResurrected;
            }
            else
            {
                alliesInZone.Add(ally);
                unit.onKilled += allyKilled;
                if (onAllyInZone != null)
                {
                    onAllyInZone.Invoke(ally);
                }
            }
        }
    }

    private void allyResurrected(GameObject ally)
    {
        deadAlliesInZone.Remove(ally);
        alliesInZone.Add(ally);
        BaseUnit unit = ally.GetComponent<BaseUnit>();
        unit.onResurrected -= allyResurrected;
        unit.onKilled += allyKilled;
    }

    /// <summary>
    /// Killed units stay in the zone and move to the dead list; no out-zone delegate fires.
    /// </summary>
    private void allyKilled(GameObject ally)
    {
        alliesInZone.Remove(ally);
        deadAlliesInZone.Add(ally);
        BaseUnit unit = ally.GetComponent<BaseUnit>();
        unit.onKilled -= allyKilled;
        unit.onResurrected += allyResurrected;
    }

    /// <summary>
    /// Used both as the exit path and as the onDestroyed handler, so it clears both lists and all
    /// three subscriptions.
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
            alliesInZone.Remove(ally);
            deadAlliesInZone.Remove(ally);
            unit.onKilled -= allyKilled;
            unit.onResurrected -= allyResurrected;
            unit.onDestroyed -= allyOutZone;
            if (onAllyOutZone != null)
            {
                onAllyOutZone.Invoke(ally);
            }
        }
    }

    private void enemyInZone(GameObject enemy)
    {
        if (enemy.transform == transform.parent || enemiesInZone.IndexOf(enemy) != -1 || deadEnemiesInZone.IndexOf(enemy) != -1)
        {
            return;
        }

        BaseUnit unit = enemy.GetComponent<BaseUnit>();
        if (unit != null)
        {
            unit.onDestroyed += enemyOutZone;

            if (unit.isDead())
            {
                deadEnemiesInZone.Add(enemy);
                unit.onResurrected += enemyResurrected;
            }
            else
            {
                enemiesInZone.Add(enemy);
                unit.onKilled += enemyKilled;
                if (onEnemyInZone != null)
                {
                    onEnemyInZone.Invoke(enemy);
                }
            }
        }
    }

    private void enemyResurrected(GameObject enemy)
    {
        deadEnemiesInZone.Remove(enemy);
        enemiesInZone.Add(enemy);
        BaseUnit unit = enemy.GetComponent<BaseUnit>();
        unit.onResurrected -= enemyResurrected;
        unit.onKilled += enemyKilled;
    }

    private void enemyKilled(GameObject enemy)
    {
        enemiesInZone.Remove(enemy);
        deadEnemiesInZone.Add(enemy);
        BaseUnit unit = enemy.GetComponent<BaseUnit>();
        unit.onKilled -= enemyKilled;
        unit.onResurrected += enemyResurrected;
    }

    private void enemyOutZone(GameObject enemy)
    {
        if (enemy == null)
        {
            Debug.LogWarning("enemy == null");
        }
        if (gameObject == null)
        {
            Debug.LogWarning("gameObject == null");
        }
        if (enemy.transform == transform.parent)
        {
            return;
        }

        BaseUnit unit = enemy.GetComponent<BaseUnit>();
        if (unit != null)
        {

            enemiesInZone.Remove(enemy);
            deadEnemiesInZone.Remove(enemy);
            unit.onKilled -= enemyKilled;
            unit.onResurrected -= enemyResurrected;
            unit.onDestroyed -= enemyOutZone;

            if (onEnemyOutZone != null)
            {
                onEnemyOutZone.Invoke(enemy);
            }
        }
    }
    
    private void towerInZone(GameObject tower)
    {
        // Repeated enters of the same tower are ignored, keeping one onDestroyed subscription per
        // tower.
        if (towersInZone.IndexOf(tower) != -1)
        {
            return;
        }

        Turret turret = tower.GetComponent<Turret>();

        turret.onDestroyed += towerOutZone;

        towersInZone.Add(tower);

        if (onTowerInZone != null)
        {
            onTowerInZone.Invoke(tower);
        }
    }

    /// <summary>
    /// Also the Turret onDestroyed handler, so a destroyed tower leaves the list without an exit
    /// event.
    /// </summary>
    private void towerOutZone(GameObject tower)
    {
        Turret turret = tower.GetComponent<Turret>();

        turret.onDestroyed -= towerOutZone;

        towersInZone.Remove(tower);

        if (onTowerOutZone != null)
        {
            onTowerOutZone.Invoke(tower);
        }
    }

    public void setRadiusInPixels(int r)
    {
        float coef = BaseGameSettings.pixelsToUnits(r);
        radX = coef;
        // Vertical radius is half the horizontal; r=384 gives radX 0.78 and radY 0.39.
        radY = coef / 2f;
    }

    public void setRadiusInPixels(int r, int dr)
    {
        float coef = BaseGameSettings.pixelsToUnits(r);
        radX = coef;
        radY = coef / 2f;

        // The donut radii mark an inner hole that Ellipse.intersectedWith excludes once they are
        // above zero.
        float dCoef = BaseGameSettings.pixelsToUnits(dr);
        donutRadX = dCoef;
        donutRadY = dCoef / 2f;
    }

}
