/*
 * One gun of a multi-gun turret that fires only at enemies inside its own angular sector around
 * the turret place. The owner calls init once, then update each frame. update adds frame time to a
 * private cooldown timer and re-arms the gun once the cooldown has passed and no attack is
 * playing. checkEnemies then picks a target and starts the attack animation. After that,
 * shotFiredEventHandler asks the owning turret to spawn the shot, and gotoIdleEventHandler ends
 * the attack.
 */
using UnityEngine;
using System.Collections.Generic;

public class TurretC03GunView : SpriteResizable
{
    public Turret.FacingDirection facingDir = Turret.FacingDirection.TR;
    public GameObject shotSpawn;
    private CustomAnimator animator;
    private bool _isShooting;
    private bool _canShoot;
    private TurretC03 turret;
    private float timer;
    private TurretChars _chars;
    private ColliderTrigger _sightTrigger;
    private GameObject currentTarget;
    private Vector3 lastTargetPos;

    protected override void Awake()
    {
        // The owning turret sits two levels up the hierarchy.
        if (transform.parent != null && transform.parent.parent != null)
        {
            turret = transform.parent.parent.GetComponent<TurretC03>();
        }
        // Sprite path and bundle are set before base.Awake, so they are in place when the base
        // setup runs.
        spritesPath = "turret_" + turret.type.ToString() + "/";
        bundleType = AssetBundleType.turrets;
        base.Awake();
    }

    public void init(TurretChars chars_, ColliderTrigger sightTrigger_) 
    {
        _chars = chars_;
        _sightTrigger = sightTrigger_;
        animator = new CustomAnimator(GetComponent<Animator>());
    }

    public void update() 
    {
        timer += Time.deltaTime;
        animator.update();
        if (isCanShoot())
        {
            _canShoot = true;
            checkEnemies();
        }
    }

    public void checkEnemies()
    {
        // Only an armed gun looks for targets; shoot disarms it until update re-arms it after the
        // cooldown.
        if (!_canShoot) { return; }
        currentTarget = getLeftUnitFromList(_sightTrigger.enemiesInZone);
        if (currentTarget != null)
        {
            // The position is captured at firing time and passed on to the shot along with the
            // target.
            lastTargetPos = currentTarget.transform.position;
            shoot();
        }
    }

    private void shoot()
    {
        BattleUI.instance.playSound(turret.soundOnShot);
        // setAnim ignores calls while _isShooting is set, so the attack trigger has to go out
        // before the flag is raised.
        setAnim(true);
        _isShooting = true;
        timer = 0;
        _canShoot = false;
    }
        
    private GameObject getLeftUnitFromList(List<GameObject> unitList)
    {
        float minDst = float.MaxValue;
        GameObject result = null;
        List<GameObject> group4 = null;
        // Group4 units inside this gun's sector take priority; if there are none, the whole list
        // is searched. Among the candidates only Monsters in the sector count, and the one with
        // the smallest squared distance to the track end wins. The result is null when nothing
        // qualifies.
        foreach (GameObject unit in unitList)
        {
            Unit u = unit.GetComponent<Unit>();
            if (u.charasteristics.group == Unit.Group.Group4 && inSector(unit))
            {
                if (group4 == null)
                {
                    group4 = new List<GameObject>();
                }
                group4.Add(unit);
            }
        }
        if (group4 == null)
        {
            group4 = unitList;
        }
        foreach (GameObject unit in group4)
        {
            Monster m = unit.GetComponent<Monster>();
            if (m != null)
            {
                if (!inSector(unit))
                {
                    continue;
                }
                float curDst = m.sqrDistanceToTrackEnd();
                if (result == null || curDst < minDst)
                {
                    minDst = curDst;
                    result = unit;
                }
            }
        }
        return result;
    }

    private bool inSector(GameObject unit) 
    {
        Vector3 toCenter = unit.transform.position - turret.getTurretPlace().transform.position;
        float a = Mathf.Atan2(toCenter.y, toCenter.x); // in radians from -pi to pi
        a *= Mathf.Rad2Deg;
        // Sectors are T (45°,135°], TR (15°,45°], R (-15°,15°], BR (-45°,-15°], B (-135°,-45°], BL
        // (-165°,-135°], TL (135°,165°], and L for the rest on both sides of ±180°. For example, a
        // unit at offset (1, 1) gives exactly 45° and falls into TR, not T.
        if (a <= 90 + 45 && a > 45 && facingDir == Turret.FacingDirection.T)
        {
            return true;
        }
        else if (a <= 45 && a > 15 && facingDir == Turret.FacingDirection.TR)
        {
            return true;
        }
        else if (a <= 15 && a > -15 && facingDir == Turret.FacingDirection.R)
        {
            return true;
        }
        else if (a <= -15 && a > -45 && facingDir == Turret.FacingDirection.BR)
        {
            return true;
        }
        else if (a <= -45 && a > -90 - 45 && facingDir == Turret.FacingDirection.B)
        {
            return true;
        }
        else if (a <= -90 - 45 && a > -90 - 90 + 15 && facingDir == Turret.FacingDirection.BL)
        {
            return true;
        }
        else if (a <= -90 - 90 + 15 || a > 90 + 90 - 15)
        {
            if (facingDir == Turret.FacingDirection.L)
            {
                return true;
            }
        }
        else if (a <= 90 + 90 - 15 && a > 90 + 45 && facingDir == Turret.FacingDirection.TL)
        {
            return true;
        }

        return false;
    }

    private bool isCanShoot()
    {
        return timer >= _chars.stats.cooldown && !_isShooting;
    }

    public void setAnim(bool isShootingAnim)
    {
        if (_isShooting) { return; }
        string animationName = isShootingAnim ? "Attack" : "Idle";
        animator.SetTrigger(animationName);
    }

    public void shotFiredEventHandler()
    {
        turret.onShotFired(this, currentTarget, lastTargetPos);
    }

    public void gotoIdleEventHandler()
    {
        // The flag is cleared first so that setAnim is allowed to switch back to Idle.
        _isShooting = false;
        setAnim(false);
        checkEnemies();
    }

    public bool isShooting
    {
        get { return !_canShoot; }
    }
}
