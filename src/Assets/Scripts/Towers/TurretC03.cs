/*
 * Runs a turret built from several independent gun views, one for each facing direction. init
 * fills the guns map from the inspector list and gives each gun the shared stats and sight
 * trigger. Every frame, update and checkEnemies are passed on to all guns. When a gun's attack
 * animation fires, the gun calls back onShotFired, which turns that gun's spawn point into a
 * single shot.
 */
using UnityEngine;
using System.Collections.Generic;

public class TurretC03 : Turret
{
    public List<TurretC03GunView> gunViews;
    public Dictionary<FacingDirection, TurretC03GunView> guns = new Dictionary<FacingDirection, TurretC03GunView>();

    protected override void init()
    {
        foreach (var gun in gunViews) 
        {
            // Guns are keyed by facing, so a later view with the same facingDir replaces an
            // earlier one and only the last one is driven.
            guns[gun.facingDir] = gun;
        }
        foreach (var kvp in guns) 
        {
            kvp.Value.init(chars, _sightTrigger);
            kvp.Value.setAnim(false);
        }
    }

    protected override void update() 
    {
        foreach (var kvp in guns) 
        {
            kvp.Value.update();
        }
    }

    protected override void checkEnemies()
    {
        foreach (var kvp in guns) 
        {
            kvp.Value.checkEnemies();
        }
    }

    public void onShotFired(TurretC03GunView gun, GameObject target, Vector3 lastTargetPos) 
    {
        GameObject shotSpawn = gun.shotSpawn;
        
        Vector3 center =  getTurretPlace().transform.position;
        Vector3 gunPos = shotSpawn.transform.position;
        gunPos.z = 0;
        Vector3 toCenter = center - gunPos;
        float a = Turret.facingAngles[gun.facingDir];
        Vector3 targetPos = Vector3.zero;
        // The tangent is unusable at ±90°, so vertical guns take their y offset from the L gun
        // instead; guns must then contain an L entry or the indexer throws.
        if (a == 90 || a == -90) 
        {
            targetPos = new Vector2(gunPos.x, center.y - (guns[FacingDirection.L].transform.position - gunPos).y);
        }
        else 
        {
            targetPos = new Vector2(gunPos.x, center.y - toCenter.x * Mathf.Tan(a * Mathf.Deg2Rad));
        }

        createShot(targetPos, gunPos, shotSpawn.transform.eulerAngles, chars.shellSpeed, chars.stats.splashRadius, target, lastTargetPos, Vector2.zero);
    }
}
