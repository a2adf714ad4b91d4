// Stand-in for Unity's colliders and 2D physics queries: OverlapPoint, OverlapPointAll and Raycast answer
// from the colliders' shapes. There is no simulation: trigger callbacks are called by whoever needs them.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component { public bool enabled = true; }
	public class BoxCollider : Collider { }
	public class SphereCollider : Collider { public float radius = 0.5f; }

	public class Collider2D : Behaviour
	{
		public Vector2 offset;
		protected Vector2 local(Vector2 world)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * ((Vector3)world - transform.position);
			return new Vector2(l.x, l.y) - offset;
		}
		protected float scale { get { Vector3 s = transform.lossy(); return Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y)); } }
		public virtual bool OverlapPoint(Vector2 point) { return false; }
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		public override bool OverlapPoint(Vector2 point) { return local(point).magnitude <= radius * scale; }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		public override bool OverlapPoint(Vector2 point)
		{
			Vector2 l = local(point);
			Vector3 s = transform.lossy();
			return Mathf.Abs(l.x) <= size.x * Mathf.Abs(s.x) / 2 && Mathf.Abs(l.y) <= size.y * Mathf.Abs(s.y) / 2;
		}
	}

	public class PolygonCollider2D : Collider2D
	{
		public Vector2[] points = new Vector2[0];
		public override bool OverlapPoint(Vector2 point)
		{
			Vector2 p = local(point);
			Vector3 s = transform.lossy();
			bool inside = false;
			for (int i = 0, j = points.Length - 1; i < points.Length; j = i++)
			{
				Vector2 a = new Vector2(points[i].x * s.x, points[i].y * s.y), b = new Vector2(points[j].x * s.x, points[j].y * s.y);
				if ((a.y > p.y) != (b.y > p.y) && p.x < (b.x - a.x) * (p.y - a.y) / (b.y - a.y) + a.x) inside = !inside;
			}
			return inside;
		}
	}

	// A line: it has no area, so no point overlaps it.
	public class EdgeCollider2D : Collider2D
	{
		public Vector2[] points = { new Vector2(-0.5f, 0), new Vector2(0.5f, 0) };
		public int pointCount { get { return points.Length; } }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 point;
	}

	public static class Physics2D
	{
		static IEnumerable<Collider2D> all()
		{
			return Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled);
		}
		public static Collider2D[] OverlapPointAll(Vector2 point) { return all().Where(c => c.OverlapPoint(point)).ToArray(); }
		// Casts along the direction in steps and returns the first collider of the layers in the mask that it meets.
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			Collider2D[] candidates = all().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0).ToArray();
			Vector2 dir = direction.normalized;
			float max = float.IsInfinity(distance) ? 100f : distance;
			for (float d = 0; d <= max; d += 0.05f)
			{
				Vector2 p = origin + dir * d;
				foreach (Collider2D c in candidates) if (c.OverlapPoint(p)) return new RaycastHit2D { collider = c, point = p };
				if (dir == Vector2.zero) break;
			}
			return new RaycastHit2D();
		}
	}
}
