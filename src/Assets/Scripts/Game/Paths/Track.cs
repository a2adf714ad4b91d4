using UnityEngine;

// One way of a WavePath: the points of its EdgeCollider2D, walked from the end that startPosition names.
// Bugs walk it checkpoint by checkpoint and slow down around its corners.
public class Track : MonoBehaviour
{
	public enum Position
	{
		Left,
		Right,
		Top
	}

	public Position startPosition = Position.Right;
	// Distance from the path's base track.
	public float pathDist;

	private EdgeCollider2D _collider;
	private bool startFromBack;

	private EdgeCollider2D edge
	{
		get
		{
			if (_collider == null)
			{
				_collider = GetComponent<EdgeCollider2D>();
			}
			return _collider;
		}
	}

	void Awake()
	{
		updateStartPosition();
	}

	public void updateStartPosition()
	{
		Vector2[] points = edge.points;
		if (startPosition == Position.Right || startPosition == Position.Left)
		{
			bool drawFromBack = points[0].x > points[points.Length - 1].x;
			startFromBack = startPosition == Position.Left ? drawFromBack : !drawFromBack;
		}
		else
		{
			bool drawFromBack = points[0].y < points[points.Length - 1].y;
			startFromBack = startPosition == Position.Top ? drawFromBack : !drawFromBack;
		}
	}

	public int getLength()
	{
		return edge.pointCount;
	}

	public Vector2 getPoint(int index)
	{
		index = Mathf.Clamp(index, 0, getLength() - 1);
		Vector2 p = startFromBack ? edge.points[edge.points.Length - 1 - index] : edge.points[index];
		return p + new Vector2(transform.position.x, transform.position.y);
	}

	public Vector2 getNearestPoint(Vector2 pos)
	{
		return projection(pos, nearestSegment(pos));
	}

	// The checkpoint to walk to from pos: the end of the nearest segment.
	public int getNearestCheckpoint(Vector2 pos)
	{
		return nearestSegment(pos) + 1;
	}

	public float getDistToCheckpoint(int id, Vector2 pos)
	{
		if (id < 0 || id >= getLength())
		{
			return float.MaxValue;
		}
		return (getPoint(id) - pos).magnitude;
	}

	public float getSpeedBeforeCorner(int id, float speed)
	{
		return speed * (1f - 0.5f * sharpness(id));
	}

	public float getAffectedDistBeforeCorner(int id, float speed)
	{
		return BaseGameSettings.pixelsToUnits((int)speed) * 0.5f * sharpness(id);
	}

	public float getAffectedDistAfterCorner(int id, float speed)
	{
		return BaseGameSettings.pixelsToUnits((int)speed) * 0.25f * sharpness(id);
	}

	public WavePath getPath()
	{
		for (Transform t = transform; t != null; t = t.parent)
		{
			WavePath path = t.GetComponent<WavePath>();
			if (path != null)
			{
				return path;
			}
		}
		return null;
	}

	// How sharp the turn at checkpoint id is: 0 straight on (or no corner), 1 straight back.
	private float sharpness(int id)
	{
		if (id <= 0 || id >= getLength() - 1)
		{
			return 0f;
		}
		Vector2 inDir = getPoint(id) - getPoint(id - 1);
		Vector2 outDir = getPoint(id + 1) - getPoint(id);
		return Vector2.Angle(inDir, outDir) / 180f;
	}

	private int nearestSegment(Vector2 pos)
	{
		int best = 0;
		float bestDist = float.MaxValue;
		for (int i = 0; i < getLength() - 1; ++i)
		{
			Vector2 p = projection(pos, i);
			float d = (p - pos).sqrMagnitude;
			if (d < bestDist)
			{
				bestDist = d;
				best = i;
			}
		}
		return best;
	}

	// The point of segment i nearest to pos.
	private Vector2 projection(Vector2 pos, int i)
	{
		Vector2 a = getPoint(i), b = getPoint(Mathf.Min(i + 1, getLength() - 1));
		Vector2 ab = b - a;
		float t = ab.sqrMagnitude > 0 ? Mathf.Clamp01(((pos.x - a.x) * ab.x + (pos.y - a.y) * ab.y) / ab.sqrMagnitude) : 0f;
		return a + ab * t;
	}
}
