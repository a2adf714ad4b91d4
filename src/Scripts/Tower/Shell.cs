/*
 * A self-guided shell that homes on one unit, gathers enemies it touches and damages them when it
 * explodes. init stores owner, faction and target and subscribes to the target's death; trigger
 * callbacks fill inFocus by attack type; Update steers along a straight line or a quadratic curve
 * toward the target, or its last known position once it dies, and calls explode on arrival or
 * timeout.
 */
using UnityEngine;
using System.Collections.Generic;

public class Shell : MonoBehaviour {
    public enum TrajectoryType
    {
        Linear = 0,
        Curve
    };

    public TrajectoryType trajectory;
    public BuildingData.AttackType attackType;
    private int damageCount = 0;
    public bool needRotate = false;
    public GameObject explosionEffect;

    float pathPart = 0f;
    float totalTime = 0f;

    private BuildingData.DamageType damageType;
    private GameObject target;
    protected string _faction;
    protected Unit _owner;
    bool isUsed = false;
    /// <summary>
    /// Enemies to damage on explosion; entries are added only after the faction check.
    /// </summary>
    protected List<GameObject> inFocus;
    bool isTargetAlive = true;
    Vector2 lastTargetPos;

    Vector2 start;
    Vector2 control;
    Vector2 end;

    /// <summary>
    /// Flight time in seconds for the curved path; the curve ends exactly at the target at this
    /// time.
    /// </summary>
    private float lifeTime = 2.0f;
    private float dControl = 0.1f;
    public float speed = 0.01f;

    private float linearAcceleration = 1.0f;

    private int _damage;

    public void init(Unit owner_, GameObject target_, int damage_)
    {
        _owner = owner_;
        _faction = _owner.faction;
        target = target_;
        target.GetComponent<Unit>().onKilled += onTargetDestroed;

        inFocus = new List<GameObject>();
        start = new Vector2(transform.position.x, transform.position.y);
        end = target.transform.position;
        // This control point is replaced every frame by findPointByBezier, which uses dControl
        // instead of 0.2.
        control = Vector2.Lerp(start, end, 0.5f) + new Vector2(0f, 0.2f);
        GetComponent<CircleCollider2D>().enabled = true;

        _damage = damage_;
    }

    void OnDestroy()
    {
        if (target != null)
            target.GetComponent<Unit>().onKilled -= onTargetDestroed;
    }

    void OnTriggerEnter2D(Collider2D c)
    {
        if (!Factions.instance.isEnemy(_faction, c.tag)) return;

        switch (attackType)
        {
            case BuildingData.AttackType.Single:
                // Single attack keeps only the target itself, once; other enemies are ignored.
                if (inFocus.Count == 0)
                {
                    if (c.transform.parent.gameObject == target.gameObject)
                    {
                        inFocus.Add(c.transform.parent.gameObject);
                    }
                }
                break;
            case BuildingData.AttackType.Area:
                // Area attack keeps each entering enemy once, by its parent object.
                if (inFocus.IndexOf(c.transform.parent.gameObject) == -1)
                {
                    inFocus.Add(c.transform.parent.gameObject);
                }
                break;
            default:
                break;
        }
    }
    void OnTriggerExit2D(Collider2D c)
    {
        if (!Factions.instance.isEnemy(_faction, c.tag)) return;

        switch (attackType)
        {
            // A single target stays in focus even after leaving the collider.
            case BuildingData.AttackType.Single:
                break;
            case BuildingData.AttackType.Area:
                inFocus.Remove(c.transform.parent.gameObject);
                break;
            default:
                break;
        }
    }

    void Update()
    {
        Vector3 curPos = transform.position;
        if (!isUsed)
        {
            Vector3 endPos;

            // Follows the live target, and after its death flies to the last recorded position.
            if (target != null && isTargetAlive)
            {
                endPos = target.transform.position;
                lastTargetPos = (Vector2)endPos;
            }
            else
            {
                endPos = (Vector3)lastTargetPos;
            }
            totalTime += Time.deltaTime;

            switch (trajectory)
            {
                case TrajectoryType.Linear:
                    // Arrival means both x and y are within 0.05 of the end point.
                    if (isNearbyTarget((Vector2)endPos, (Vector2)transform.position))
                    {
                        explode();
                        return;
                    }
                    transform.position = findPointByLinear((Vector2)endPos);
                    break;

                case TrajectoryType.Curve:
                    // The curve shell explodes after lifeTime whether or not it reached the
                    // target.
                    if (totalTime >= lifeTime)
                    {
                        explode();
                        return;
                    }
                    transform.position = findPointByBezier(totalTime, (Vector2)endPos);
                    break;

                default:
                    break;
            }

            if (needRotate)
            {
                Vector3 difference = transform.position - curPos;
                float rotationZ = Mathf.Atan2(difference.y, difference.x);
                // Converts radians to degrees so the shell faces its last step of movement.
                rotationZ *= 57.29578f;
                transform.eulerAngles = new Vector3(0f, 0f, rotationZ);
            }
        }
        else
        {
            explode();
        }
    }

    /// <summary>
    /// Quadratic Bézier at t = elapsed / lifeTime. Example: after 1 of 2 seconds t is 0.5, giving
    /// 0.25·start + 0.5·control + 0.25·end; the control point tracks the moving end point.
    /// </summary>
    Vector3 findPointByBezier(float deltaTime, Vector2 endPos)
    {   
        control = Vector2.Lerp(start, endPos, 0.5f) + new Vector2(0f, dControl);
        pathPart = deltaTime / lifeTime;
        Vector2 nextPos = 
        (1.0f - pathPart) * (1.0f - pathPart) * start + 
        2.0f * pathPart * (1.0f - pathPart) * control + 
        pathPart * pathPart * endPos;
        return new Vector3(nextPos.x, nextPos.y, 1f);
    }

    Vector3 findPointByLinear(Vector2 endPos)
    {
        // Speed is multiplied each frame; with linearAcceleration 1 it stays constant.
        speed = speed * linearAcceleration;
        // Step length is speed · deltaTime / 10: speed 5 at 0.02 s moves 0.01 units.
        Vector3 result = Vector3.MoveTowards(transform.position, endPos, speed * Time.deltaTime / 10f);
        // z follows y, giving depth order by height on screen.
        result.z = result.y;
        return result;
    }

    bool isNearbyTarget(Vector2 v1, Vector2 v2)
    {
        return Mathf.Abs(v1.x - v2.x) < 0.05f && Mathf.Abs(v1.y - v2.y) < 0.05f;
    }            

    protected virtual void explode()
    {
        foreach (var go in inFocus)
        {
            if (go != null)
            {
                Unit tmpUnit = go.GetComponent<Unit>();
                if (tmpUnit != null)
                {
                    // Damage type Type1 with the last argument true, unlike FireArrowShell.
                    tmpUnit.makeDamage(_damage, Unit.DamageType.Type1, true);
                }
            }
        }

        if (gameObject != null)
        {
            Instantiate(explosionEffect, transform.position, transform.rotation);
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Freezes the end point at the last recorded target position.
    /// </summary>
    void onTargetDestroed(GameObject e)
    {
        isTargetAlive = false;
    }
}
