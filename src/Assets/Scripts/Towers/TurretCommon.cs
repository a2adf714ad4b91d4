/*
 * A single-body turret that turns one octant at a time toward its target and fires once aligned.
 * update adds frame time to the cooldown timer, follows the current target through lookAt, and
 * re-arms once the cooldown has passed. checkEnemies picks a target by group priority and shoots
 * only if the turret already faces that target's octant. shoot starts the attack animation; the
 * view then raises onShotFiredEvent, which spawns bulletsCount shells, and onGotoIdleEvent, which
 * clears the shooting flag and looks for the next target. While _isShooting is set, turning and
 * animation changes are ignored.
 */
using UnityEngine;
using System.Collections.Generic;

public class TurretCommon : Turret 
{
    /// <summary>
    /// Minimum time between two one-octant turn steps in lookAt.
    /// </summary>
    private const float TURNING_TIME = 0.1f;

    public bool canRotate = true;
    public int bulletsCount = 1;
    /// <summary>
    /// Radius of the random offset added to each shell; its vertical part is halved.
    /// </summary>
    public float dispersion;

    [HideInInspector]
    public CustomAnimator animator;

    private FacingDirection facingDir = FacingDirection.B;
    private GameObject currentTarget;
    private Vector3 _lastTargetPos;
    private bool _isShooting;
	private bool _canShoot;
	private float timer;
    private bool facingRight = false;
    private float turningEndTime;

    /// <summary>
    /// Trace text appended by init, setSide, checkEnemies and onGotoIdle; kept out of serialization
    /// and the inspector.
    /// </summary>
    [System.NonSerialized]
    [HideInInspector]
    public string log = string.Empty;

    protected override void init()
    {
        onGotoIdleEvent += onGotoIdle;
        onShotFiredEvent += onShotFired;
        animator = new CustomAnimator(GetComponentInChildren<Animator>());
        setSide(FacingDirection.B);
        // Starts the timer half a second short of the cooldown, so the first shot can come 0.5 s
        // after init whatever the cooldown is.
        timer = chars.stats.cooldown - 0.5f;
        
        log += "Init\n";
    }

    protected override void Start()
    {
        base.Start();
    }

	protected override void update()
	{
        timer += Time.deltaTime;
        animator.update();
        bool dirChanged = false;

        // Tracks a moving target each frame; lookAt may step the facing by one octant.
        if (currentTarget != null)
        {
            var prevDir = facingDir;
            _lastTargetPos =  currentTarget.transform.position;
            lookAt(_lastTargetPos);
            if (prevDir != facingDir)
            {
                dirChanged = true;
            }
        }
		
		// Re-checks either when the cooldown has just elapsed, or when the turret is already armed
		// and has just taken another turn step toward its target.
		if (!_canShoot && isCanShoot() || _canShoot && dirChanged)
		{
			_canShoot = true;
			checkEnemies();
		}
	}
		
	protected override void checkEnemies()
	{
        if (!_canShoot) { return; }

        // The target is picked again on every check, so it can change while the turret is still
        // turning.
        currentTarget = getLeftUnitFromList (_sightTrigger.enemiesInZone);

        if (currentTarget != null)
        {
            _lastTargetPos = currentTarget.transform.position;
            lookAt(_lastTargetPos);
            // Fires only once the facing matches the target's octant; otherwise the turret stays
            // armed and the next direction change in update triggers another check.
            if (targetDir(_lastTargetPos) == facingDir)
            {
                log += Time.time + ": Target at sight. Shooting\n";
                shoot ();
            }
        }
	}

    /// <summary>
    /// Returns the visible units whose group is in groups, or null rather than an empty list when
    /// none match.
    /// </summary>
    private List<GameObject> findUnitsOfTypes(List<GameObject> unitList, Unit.Group[] groups)
    {
        List<GameObject> result = null;
        foreach (GameObject obj2 in unitList)
        {
            Unit u = obj2.GetComponent<Unit>();
            if (u.isVisible)
            {
                if (System.Array.IndexOf(groups, u.charasteristics.group) != -1)
                {
                    if (result == null)
                    {
                        result = new List<GameObject>();
                    }
                    result.Add(obj2);
                }
            }
        }
        return result;
    }

    private GameObject getLeftUnitFromList(List<GameObject> unitList)
    {
        float minDst = float.MaxValue;
        GameObject result = null;

        List<GameObject> list = null;
        // Group priority depends on the turret family. 01 types prefer Group3, then Group1/2. 02
        // types take Group3 only, and C02 also adds Group4. 03 types prefer Group4, then Group2,
        // then Group1/3. All other types prefer Group1, then Group2/3.
        if (type == Type.A01_1 ||
            type == Type.A01_2 ||
            type == Type.B01_1 ||
            type == Type.B01_2 ||
            type == Type.C01_1 ||
            type == Type.C01_2 ||
            type == Type.D01_1 ||
            type == Type.D01_2)
        {
            list = findUnitsOfTypes(unitList, new Unit.Group[]{
                Unit.Group.Group3,
            });
            if (list == null)
            {
                list = findUnitsOfTypes(unitList, new Unit.Group[]{
                    Unit.Group.Group1,
                    Unit.Group.Group2,
                    });
            }
        }
        else if (
            type == Type.A02_1 ||
            type == Type.A02_2 ||
            type == Type.B02_1 ||
            type == Type.B02_2 ||
            type == Type.C02_1 ||
            type == Type.C02_2 ||
            type == Type.D02_1 ||
            type == Type.D02_2) 
        {
            list = findUnitsOfTypes(unitList, new Unit.Group[]{
                Unit.Group.Group3,
            });
            if (type == Type.C02_1 || type == Type.C02_2)
            {
                List<GameObject> result2 = findUnitsOfTypes(unitList, new Unit.Group[]{
                    Unit.Group.Group4,
                });
                if (result2 != null)
                {
                    if (list == null)
                    {
                        list = new List<GameObject>();
                    }
                    list.AddRange(result2);
                }
            }
        }
        else if (type == Type.A03_1 || type == Type.A03_2 ||
                 type == Type.B03_1 || type == Type.B03_2 ||
                 type == Type.C03_1 || type == Type.C03_2 ||
                 type == Type.D03_1 || type == Type.D03_2)
        {
            list = findUnitsOfTypes(unitList, new Unit.Group[]{
                Unit.Group.Group4,
            });
            if (list == null)
            {
                list = findUnitsOfTypes(unitList, new Unit.Group[]{
                    Unit.Group.Group2,
                });
            }
            if (list == null)
            {
                list = findUnitsOfTypes(unitList, new Unit.Group[]{
                    Unit.Group.Group1,
                    Unit.Group.Group3,
                });
            }
        }
        else
        {
            list = findUnitsOfTypes(unitList, new Unit.Group[]{
                Unit.Group.Group1,
            });
            if (list == null)
            {
                list = findUnitsOfTypes(unitList, new Unit.Group[]{
                    Unit.Group.Group2,
                    Unit.Group.Group3,
                });
            }
        }

        if (list != null)
        {
            foreach (GameObject unit in list)
            {
                Monster m = unit.GetComponent<Monster>();
                if (m != null)
                {
                    float curDst = m.sqrDistanceToTrackEnd();
                    // For 02 types, units that already carry a slow, stun or stake stun effect are
                    // passed over.
                    if (Extinsions.isType02(type))
                    {
                        if (curDst < minDst
                                    && unit.GetComponent<SlowEffect>() == null
                                    && unit.GetComponent<StunEffect>() == null
                                    && unit.GetComponent<StakeStunEffect>() == null
                            )
                        {
                            minDst = curDst;
                            result = unit;
                        }
                    }
                    else if (curDst < minDst)
                    {
                        minDst = curDst;
                        result = unit;
                    }
                }
            }

            // When no Monster was chosen, for example because every candidate already carries an
            // effect, the first candidate is taken.
            if (result == null && list.Count > 0)
            {
                result = list[0];
            }
        }

        return result;
    }

    private FacingDirection targetDir(Vector3 target)
    {
        // Octants split unevenly: T and B span 90°, the six others 30° each. For example, a target
        // straight below gives -90° and B, while an offset of (-1, 0.1) gives about 174° and L.
        FacingDirection result = FacingDirection.TR;
        Vector3 toCenter = target - getTurretPlace().transform.position;
        
        float a = Mathf.Atan2(toCenter.y, toCenter.x); // in radians from -pi to pi
        a *= Mathf.Rad2Deg;

        if (a <= 90 + 45 && a > 45)
        {
            result = FacingDirection.T;
        }
        else if (a <= 45 && a > 15)
        {
            result = FacingDirection.TR;
        }
        else if (a <= 15 && a > -15)
        {
            result = FacingDirection.R;
        }
        else if (a <= -15 && a > -45)
        {
            result = FacingDirection.BR;
        }
        else if (a <= -45 && a > -90 - 45)
        {
            result = FacingDirection.B;
        }
        else if (a <= -90 - 45 && a > -90 - 90 + 15)
        {
            result = FacingDirection.BL;
        }
        else if (a <= -90 - 90 + 15 || a > 90 + 90 - 15)
        {
            result = FacingDirection.L;
        }
        else if (a <= 90 + 90 - 15 && a > 90 + 45)
        {
            result = FacingDirection.TL;
        }

        return result;
    }

    private void lookAt(Vector3 target)
    {
        if (_isShooting) { return; }
        // Limits turning to one octant step per TURNING_TIME.
        if (Time.time < turningEndTime)
        {
            return;
        }
        FacingDirection newDir = targetDir(target);
        if (newDir != facingDir)
        {
            turningEndTime = Time.time + TURNING_TIME;
            setSide(newDir);
        }
        checkFlip();
    }
    /// <summary>
    /// Mirrors the view horizontally so left-side and right-side octants share one set of
    /// animations; T and B keep whatever mirroring is current. Does nothing when canRotate is
    /// false.
    /// </summary>
    public void checkFlip()
    {
        if (canRotate)
        {
            if (facingDir == FacingDirection.BL || facingDir == FacingDirection.L || facingDir == FacingDirection.TL)
            {
                if (facingRight)
                {
                    flip();
                }
            }
            else if (facingDir == FacingDirection.BR || facingDir == FacingDirection.R || facingDir == FacingDirection.TR)
            {
                if (!facingRight)
                {
                    flip();
                }
            }
        }
    }
    private void flip()
    {
        facingRight = !facingRight;
        Vector3 scale = _turretView.transform.localScale;
        scale.x *= -1;
        _turretView.transform.localScale = scale;
    }

    private void shoot ()
	{
        BattleUI.instance.playSound(soundOnShot);
        // Switches to the attack animation before _isShooting is raised, because setSide ignores
        // calls once it is set.
        setSide(facingDir, true);
        _isShooting = true;
		timer = 0;
		_canShoot = false;
	}
		
	private bool isCanShoot()
	{
		return timer >= chars.stats.cooldown && !_isShooting;
	}

    /// <summary>
    /// With canRotate, facingDir moves one step toward fd around the eight-value ring, taking the
    /// shorter way and wrapping between 0 and 7. For example, from 1 to 6 dif is 5, so the step is
    /// -1 and facing becomes 0. From 0 to 7 dif is 7, so the step gives -1, which wraps to 7. A
    /// difference of exactly ±4 steps in the sign of dif.
    /// </summary>
    private void setSide(FacingDirection fd, bool isShootingAnim = false)
    {
        if (_isShooting) { return; }
        string trig = string.Empty;
        if (canRotate)
        {
            int dif = (int)fd - (int)facingDir;
            int moveDir = 0;
            if (dif > 4)
            {
                moveDir = -1;
            }
            else if (dif > 0)
            {
                moveDir = 1;
            }
            else if (dif < -4)
            {
                moveDir = 1;
            }
            else if (dif < 0)
            {
                moveDir = -1;
            }
            moveDir += (int)facingDir;
            if (moveDir < 0)
            {
                moveDir = 7;
            }
            if (moveDir >= 8)
            {
                moveDir = 0;
            }

            facingDir = (FacingDirection) moveDir;

            // Mirrored octants share a trigger; checkFlip supplies the horizontal flip.
            if (facingDir == FacingDirection.T)
            {
                trig = "Top" + (isShootingAnim ? "Attack" : "Idle");
            }
            else if (facingDir == FacingDirection.TL || facingDir == FacingDirection.TR)
            {
                trig = "TopLeft" + (isShootingAnim ? "Attack" : "Idle");
            }
            else if (facingDir == FacingDirection.L || facingDir == FacingDirection.R)
            {
                trig = "Left" + (isShootingAnim ? "Attack" : "Idle");
            }
            else if (facingDir == FacingDirection.BL || facingDir == FacingDirection.BR)
            {
                trig = "BottomLeft" + (isShootingAnim ? "Attack" : "Idle");
            }
            else if (facingDir == FacingDirection.B)
            {
                trig = "Bottom" + (isShootingAnim ? "Attack" : "Idle");
            }
            log += Time.time + ": Set Side: " + facingDir.ToString() + ", trigger type: " + trig + "\n";
        }
        else
        {
            // Without rotation the facing jumps straight to fd and only the Bottom animations are
            // used.
            facingDir = fd;
            trig = "Bottom" + (isShootingAnim ? "Attack" : "Idle");
        }

        animator.SetTrigger(trig);
    }

    private void onGotoIdle()
    {
        log += Time.time + ": Going to idle\n";
        // Cleared before setSide so the idle animation is not blocked.
        _isShooting = false;
        setSide(facingDir);
        checkEnemies();
    }

    private void onShotFired()
    {
        // A null spawn for the current facing skips the shot.
        GameObject shellSpawn = _shellSpawns[facingDir];
        if (shellSpawn != null)
        {
            Vector3 center = _turretPlace.transform.position;
            Vector3 shellPos = shellSpawn.transform.position;
            shellPos.z = 0;
            Vector3 toCenter = center - shellPos;
            float a = Turret.facingAngles[facingDir];
            Vector3 targetPos = Vector3.zero;
            // The aim point keeps the spawn's x and sets y to center.y minus toCenter.x times
            // tan(angle); for example, 45° with toCenter.x = 2 gives center.y - 2. At ±90° the
            // tangent is unusable, so the vertical offset of the L spawn is used instead.
            if (a == 90 || a == -90) 
            {
                targetPos = new Vector2(shellPos.x, center.y - (_shellSpawns[FacingDirection.L].transform.position - shellPos).y);
            }
            else 
            {
                targetPos = new Vector2(shellPos.x, center.y - toCenter.x * Mathf.Tan(a * Mathf.Deg2Rad));
            }
               
            // Every shell shares the aim point and target; only the dispersion offset differs,
            // drawn from a disc of radius dispersion and squashed vertically by half.
            for (int i = 0; i < bulletsCount; ++i)
            {
                var dspr = Random.insideUnitCircle * dispersion;
                dspr.y /= 2;

                createShot(targetPos, shellPos, shellSpawn.transform.eulerAngles, chars.shellSpeed, chars.stats.splashRadius, currentTarget, _lastTargetPos, dspr);
            }
        }
    }
}
