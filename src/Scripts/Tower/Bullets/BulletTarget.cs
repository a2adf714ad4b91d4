/*
 * Flies a shell to a predicted target point along a lobbed path, then hits the tracked unit, its
 * splash zone or both, and may bounce. init predicts where the unit will be, sets a ground-plane
 * speed and a vertical view speed, and FixedUpdate moves the object on the ground while the child
 * view rises and falls under the constant pull mass. When the flight time runs out, explode
 * applies effects through applyAtUnit and fires onExploded, then destroys the object or starts a
 * shorter bounce. The target's onKilled subscription made in init is released through
 * freeTargetUnit.
 */
using UnityEngine;
using System.Collections.Generic;

public class BulletTarget : Bullet
{
    public bool rotateTowardTarget = false;
    /// <summary>
    /// Constant downward acceleration of the view; it doubles on every bounce.
    /// </summary>
    public float mass = 1.5f;
    public ParticleEmitter trailFX;
    /// <summary>
    /// Extra flights after the first impact; explode counts it down and destroys the shell only at
    /// zero.
    /// </summary>
    public int bounceCount = 0;

    private Unit _targetUnit;
    /// <summary>
    /// Local height of the target's aim point (or view), used so the arc ends at that height.
    /// </summary>
    private float _unitAimY = 0f;
    private Vector3 _lastTargetPos;
    public int aoeRadius;

    public GameObject trailPrefab;

    private GameObject trailGO;
    private bool trailIsActive;

    float pathPart;
    float totalTime;
    float currentTime;

    ShellView _view;
    ColliderTrigger _colliderTrigger;

    /// <summary>
    /// x is the ground speed in units per second, y the current vertical speed of the view.
    /// </summary>
    Vector2 v;
    /// <summary>
    /// Ground-plane heading from start to target in radians, computed with the y gap doubled.
    /// </summary>
    private float realAngle;

    protected override void Awake()
    {
        base.Awake();

        spritesPath = "turret_" + turretType + "/";
        bundleType = AssetBundleType.turrets;
     
    }

    public override void init( Turret owner_, GameObject target_, Vector3 lastTargetPos_, Vector3 viewPosition, Vector3 viewRotation, int shellSpeed, int splashRadius, Vector2 dispersion )
    {
		base.init( owner_, target_, lastTargetPos_, viewPosition, viewRotation, shellSpeed, splashRadius, dispersion );
		
        aoeRadius = splashRadius;

        _lastTargetPos = lastTargetPos_;
		_unitAimY = 0f;

        // Must be set before prognoseUnitMove, which divides by v.x to get a flight time.
        v = new Vector2(BaseGameSettings.pixelsToUnits(shellSpeed), 0);

        if(target_ != null)
        {
            _targetUnit = target_.GetComponent<Unit>();

            // A unit already dead at launch is dropped, so the shell flies to lastTargetPos_ and
            // makes no direct hit.
            if(!_targetUnit.isDead())
            {
                // position of "view" game object

                GameObject tmp = target_.transform.FindChild( "view" ).gameObject;
                
                Transform tr2 = tmp.transform.FindChild("aim");
                if (tr2 != null)
                {
                    tmp = tr2.gameObject;
                }

                // Lets the shell stop tracking the unit if it dies mid-flight.
                _targetUnit.onKilled += onTargetDestroyed;
                
                _unitAimY = tmp.transform.localPosition.y;
                float dt = prognoseUnitMove(_targetUnit, target_.transform.position, 5);
                // The impact point is the unit's predicted position after the refined flight time,
                // shifted by the dispersion offset.
                _lastTargetPos = _targetUnit.prognosePosition( dt ) + new Vector3( dispersion.x, dispersion.y, 0 );
            }
            else
            {        
                _targetUnit = null;
            }
        }
        else
		{        
            _targetUnit = null;
		}		

        _view = transform.FindChild("view").GetComponent<ShellView>();
        _view.transform.position = new Vector3(viewPosition.x, viewPosition.y, BaseGameSettings.gamePositionInFront( owner_.getTurretPlace().transform.position ).z); // hack
        _view.transform.rotation = Quaternion.Euler(viewRotation);

        // HACK
        float dy = _view.transform.localPosition.y - _unitAimY;
        
        // dy is how far the view starts above the aim height, so the solved arc lowers the view by
        // exactly that much over the flight.
        recalculateMovingSpeed(dy, transform.position, _lastTargetPos);

        if(aoeRadius > 0)
        {
            Transform tmpTr = transform.FindChild("collider");
            if(tmpTr != null)
            {
                _colliderTrigger = tmpTr.GetComponent<ColliderTrigger>();
                _colliderTrigger.faction = _faction;
                _colliderTrigger.radX = BaseGameSettings.pixelsToUnits(aoeRadius);
                // Half of radX, matching the halved vertical scale of ground movement.
                _colliderTrigger.radY = _colliderTrigger.radX / 2;
            }
        }

        spawTrailFX();

        // The sprite is hidden until FixedUpdate has set its first rotation.
        if (rotateTowardTarget)
        {
            SpriteRenderer sr = _view.GetComponent<SpriteRenderer>();
            sr.enabled = false;
        }
    }

    /// <summary>
    /// Restarts the flight clock and solves v.y from s = v·t + a·t²/2 with a = -mass, so the view
    /// moves by -dy in totalTime. Example: dy 1, mass 1.5, totalTime 2 gives v.y = (-1 + 3) / 2 =
    /// 1, and the view moves 1·2 - 1.5·4/2 = -1. lastPos keeps the segment's start for rotateToward
    /// and the bounce distance.
    /// </summary>
    private void recalculateMovingSpeed(float dy, Vector3 from, Vector3 to)
    {
        lastPos = from;
        currentTime = 0;
        totalTime = calculateMoveTime(from, to);

        float a = -mass;
        float s = dy;
        v.y = (-s - a * totalTime * totalTime / 2) / totalTime;
    }

    /// <summary>
    /// Returns the ground flight time and sets realAngle as a side effect. The y gap is doubled
    /// because FixedUpdate moves y at half speed. Example: from (0,0) to (3,2) gives delta (-3,-4),
    /// cosine 0.6 and, with v.x 5, a time of 3 / 3 = 1; FixedUpdate then covers 3 in x and 2.5·0.8
    /// = 2 in y.
    /// </summary>
    private float calculateMoveTime(Vector3 from, Vector3 to)
    {
        Vector3 delta = from - to;
        delta.y *= 2; // hack

        realAngle = Mathf.Atan2(-delta.y, -delta.x );

        float t = Mathf.Abs(delta.x / (v.x * Mathf.Cos(realAngle)));

        return t;
    }

    /// <summary>
    /// Refines the lead: each pass takes the flight time to the current guess, asks the unit where
    /// it will be after that time and aims there. With 5 iterations the time is computed six times.
    /// </summary>
    private float prognoseUnitMove(Unit unit, Vector3 targetPos, int iterations)
    {
        float dt = calculateMoveTime(transform.position, targetPos);

        if(iterations == 0)
        {
            return dt;
        }
        else
        {
            return prognoseUnitMove(unit, unit.prognosePosition(dt), --iterations);
        }
    }

    private Vector3 lastPos;
    bool _secondFrame;

    /// <summary>
    /// The ground position and the view height advance separately; the view's height integrates v.y
    /// under gravity, giving the lob.
    /// </summary>
    void FixedUpdate()
    {
        Vector3 pos = transform.position;

        pos.x += v.x * Time.fixedDeltaTime * Mathf.Cos(realAngle);
        pos.y += (v.x / 2) * Time.fixedDeltaTime * Mathf.Sin(realAngle);

        transform.position = BaseGameSettings.gamePosition( pos );

        Vector3 viewPos = _view.transform.position;

        viewPos.y += v.y * Time.fixedDeltaTime;
        v.y += -mass * Time.fixedDeltaTime;

        _view.transform.position = viewPos;

        if (rotateTowardTarget)
        {
            if (!_secondFrame)
            {
                _secondFrame = true;

                SpriteRenderer sr = _view.GetComponent<SpriteRenderer>();
                sr.enabled = true;
            }

            rotateToward(lastPos, (Vector2)viewPos);
        }

        currentTime += Time.fixedDeltaTime;
        // _isExploded stays false during bounces, so each bounce segment explodes again when its
        // own time runs out.
        if (totalTime <= currentTime && !_isExploded)
        {
            explode();
        }
        if (trailIsActive)
        {
            trailGO.transform.position = _view.transform.position;
        }
    }

    void rotateToward(Vector2 from, Vector2 to)
    {
        Vector2 delta = to - from;
        float angle = Utils.angleClockwiseDeg(Vector2.right, delta);

        if (_view != null)
        {
            // Turns the clockwise angle into an Euler z rotation offset by 90 degrees.
            _view.transform.rotation = Quaternion.Euler(0, 0, -angle - 90);
        }
        else
        {
            Debug.LogError("Invalid bullet view : " + name);
        }
    }

    void OnDestroy()
    {
        freeTargetUnit();
    }

    /// <summary>
    /// A second call does nothing, since the reference is already null.
    /// </summary>
    void freeTargetUnit()
    {
        if (_targetUnit != null)
        {
            _targetUnit.onKilled -= onTargetDestroyed;
            _targetUnit = null;
        }
    }

    bool _isExploded = false;
    protected virtual void explode()
    {
        Vector3 pos = transform.position;

        if(aoeRadius > 0)
        {
            if(_colliderTrigger != null)
            {
                List<GameObject> gos = _colliderTrigger.enemiesInZone;

                // With radius 1 only the first enemy in the zone is hit.
                if(gos.Count > 0 && aoeRadius == 1) // single
                {
                    Unit unit = gos[0].GetComponent<Unit>();
                 
                    applyAtUnit(unit, true);
                }
                else
                {
                    for(int i = gos.Count - 1; i >= 0; i -= 1)
                    {
                        GameObject go = gos[i];

                        Unit unit = go.GetComponent<Unit>();
                        applyAtUnit(unit, true);
                    }
                }
            }
            else
            {
                Debug.LogWarning("aoe != 0 but _colliderTrigger is null -> " + (transform).name);
            }
        }

        // The direct target takes a non-splash hit and the effect moves to its position, slightly
        // in front in z; releasing it means later bounces apply splash only.
        if (_targetUnit != null)
        {
            pos = _targetUnit.transform.position + new Vector3(0, 0, -0.01f);
            applyAtUnit(_targetUnit, false);
            freeTargetUnit();
        }

        onExploded(pos);

        if (bounceCount == 0)
        {
            if (_colliderTrigger != null)
            {
                _colliderTrigger.deinit();
            }
            trailIsActive = false;
            removeTrailFX();
            Destroy(gameObject);
            _isExploded = true;
        }
        else
        {
            // A bounce doubles gravity, cuts ground speed by a third and aims a third of the last
            // segment's ground distance further on, with dy 0. Example: a segment from x 0 to x 6
            // bounces to x 8.
            mass *= 2;
            v.x = v.x / 1.5f;
            bounceCount--;

            recalculateMovingSpeed(0, transform.position, (transform.position + (transform.position - lastPos) / 3));
        }        
    }

    /// <summary>
    /// The shell keeps flying to its stored point but makes no direct hit.
    /// </summary>
    void onTargetDestroyed(GameObject e)
    {
        freeTargetUnit();
    }

    private void spawTrailFX()
    {
        if( trailPrefab != null )
        {
            trailGO = (GameObject)Instantiate(trailPrefab, _view.transform.position, _view.transform.rotation);
            trailIsActive = true;
        }
    }

    private void removeTrailFX()
    {
        // Only stops emission; the trail object itself stays.
        if(trailGO != null && trailGO.GetComponent<ParticleEmitter>())
        {
            trailGO.particleEmitter.emit = false;
        }
    }
}
