/*
 * A sprite-backed ellipse with horizontal and vertical radii and optional inner donut radii, whose
 * position is cached each Update for cheap overlap tests. intersectedWith approximates overlap by
 * comparing the squared distance between centres with the squared sum of radii along the direction
 * between them. findIntersections diffs the current overlaps against a persistent instance-ID map
 * to report which ellipses just entered and which just left.
 */
using UnityEngine;
using System.Collections.Generic;

public class Ellipse : SpriteResizable
{
    public float radX;
    public float radY;

    public float donutRadX;
    public float donutRadY;

	[HideInInspector] public Transform cachedTransform;
	[HideInInspector] public Vector3 cachedPosition;

    protected override void Awake()
    {
        callTime = ResolutionHelper.CallTime.Awake;

        // Radii come from the scale: x halved and y quartered, giving a 2:1 ellipse for a square
        // scale.
        radX = transform.localScale.x / 2;
        radY = transform.localScale.y / 4;

        spritesPath = string.Empty;
        bundleType = AssetBundleType.battle_sprites;
        ResolutionHelper.updateSpriteAtlas(this);

		cachedTransform = transform;
		cachedPosition = cachedTransform.position;
    }

    protected virtual void Update()
    {

		cachedPosition = cachedTransform.position;
    }

    public bool intersectedWith(Ellipse o)
    {
		// Disabled ellipses never count as overlapping.
		if(!o.enabled) { return false; }
		
		// Distance between origins
        float dx = o.cachedPosition.x - cachedPosition.x;
        float dy = o.cachedPosition.y - cachedPosition.y;

        // Bounding-box reject: if either axis gap exceeds the summed radii on that axis, no finer
        // test is needed.
        if (badHeuristic(dx, dy, o, this))
        {
            return false;
        }

        Vector2 dist = new Vector2(dx, dy);
        // dy is doubled only to pick the direction angle; the compared distance itself stays
        // unscaled.
        Vector2 distFixY = new Vector2(dx, dy * 2);

        float distance = dist.sqrMagnitude;

        bool crossed = false;
        // Example: both ellipses radX 1, radY 0.5, dx 0, dy 0.8; the angle is 90°, the threshold
        // (0.5+0.5)² is 1, and 0.64 ≤ 1 counts as crossed.
        if (distance <= crossingSqrDistBetween(o, this, distFixY))
        {
            crossed = true;
        }

        if (crossed && donutRadX > 0 && donutRadY > 0)
        {
            // With a donut, the other ellipse must also reach past the hole: donutRadX 1, other
            // radX 0.3, horizontal gives (1−0.3)² = 0.49, so the squared distance must exceed
            // 0.49.
            crossed = dist.sqrMagnitude > donutCrossingSqrDistBetween(o, this, distFixY);
        }
        
        return crossed;
    }

    
    public static float crossingDistBetween(Ellipse e1, Ellipse e2, Vector2 dir)
    {
        return Mathf.Sqrt(crossingSqrDistBetween(e1, e2, dir));
    }

    public static float crossingSqrDistBetween(Ellipse e1, Ellipse e2, Vector2 realDist)
    {
        // Vector2.Angle is unsigned (0 to 180°), which is enough here because cos and sin are
        // squared.
        float angle = Vector2.Angle(Vector2.right, realDist) * Mathf.Deg2Rad;
        double cos = Mathf.Cos(angle);
        double sin = Mathf.Sin(angle);

        double a = (e1.radX + e2.radX) * cos;
        double b = (e1.radY + e2.radY) * sin;
        double r = ((a*a) + (b*b));
        return (float)r;
    }

    private bool badHeuristic(float dx, float dy, Ellipse e1, Ellipse e2)
    {
        return Mathf.Abs(dx) > e1.radX + e2.radX ||
                        Mathf.Abs(dy) > e1.radY + e2.radY;
    }

    private bool badDonutHeuristic(Vector2 dist, Ellipse e1, Ellipse e2)
    {
        return dist.x < e1.radX + e2.donutRadX &&
                         dist.y < e1.radY + e2.donutRadY;
    }

    public static float donutCrossingSqrDistBetween(Ellipse e1, Ellipse e2, Vector2 realDist)
    {
        float angle = Vector2.Angle(Vector2.right, realDist) * Mathf.Deg2Rad;
        double cos = Mathf.Cos(angle);
        double sin = Mathf.Sin(angle);

        double a = (e2.donutRadX - e1.radX) * cos;
        double b = (e2.donutRadY - e1.radY) * sin;
        double r = ((a * a) + (b * b));
        return (float)r;
    }

    public static void findIntersections(Ellipse source, Dictionary<int, Ellipse> oldIntersections, List<Ellipse> allColliders, 
		ref List<Ellipse> outOld, ref List<Ellipse> outNew)
    {
		for (int i = 0, cnt = allColliders.Count; i < cnt; i++)
        {
            Ellipse e = allColliders[i];

			if(e == null) {
				Debug.LogError("Collider number : " + i + " is null!");
				continue;
			}
			
            if (source.intersectedWith(e))
            {
                // Only ellipses missing from the map count as new; ones already present stay
                // silent.
                if (!oldIntersections.ContainsKey(e.GetInstanceID()))
                {
                    outNew.Add(e);
                }
            }
            else
            {
                if (oldIntersections.ContainsKey(e.GetInstanceID()))
                {
                    outOld.Add(e);
                    oldIntersections.Remove(e.GetInstanceID());
                }
            }
        }

        // New entries go into the map after the scan, so the next call treats them as old.
        for (int i = 0, cnt = outNew.Count; i < cnt; i++)
        {
            Ellipse e = outNew[i];
            oldIntersections.Add(e.GetInstanceID(), e);
        }
    }
}
