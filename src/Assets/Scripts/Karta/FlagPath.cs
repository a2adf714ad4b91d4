/*
 * Draws a dotted route along the points of this object's EdgeCollider2D, one dot prefab per point,
 * each rotated along the route. Awake caches the collider and runs updateStartPosition, which
 * decides which end counts as the start, and getPoint counts indices from that end. Dots are
 * placed either all at once or one per drawTimeStep by a coroutine that runs a callback when done.
 */
using UnityEngine;
using System;
using System.Collections;

public class FlagPath : MonoBehaviour
{
	private EdgeCollider2D _collider;

	public GameObject dotPrefab;

	public Track.Position startPosition = Track.Position.Right;

	private bool startFromBack;

	private float drawTimeStep = 0.1f;

	private Action afterDrawing;

	private void Awake ()
	{
		_collider = GetComponent<EdgeCollider2D> ();
		updateStartPosition ();
	}

	public void updateStartPosition ()
	{
		if (startPosition == Track.Position.Right || startPosition == Track.Position.Left)
		{
			// Example: if the points run from x=0 to x=5, Left leaves startFromBack false and
			// drawing starts at index 0, while Right starts from the last point. Either way
			// drawing begins at the named end.
			bool drawFromBack = _collider.points [0].x > _collider.points [_collider.points.Length - 1].x;
			if (startPosition == Track.Position.Left)
			{
				startFromBack = drawFromBack;
			}
			else
			{
				startFromBack = !drawFromBack;
			}
		}
		else
		{
			// Any position other than Left or Right is handled vertically. Top starts at the
			// higher end, and any other value starts at the lower end.
			bool drawFromBack = _collider.points [0].y < _collider.points [_collider.points.Length - 1].y;
			if (startPosition == Track.Position.Top)
			{
				startFromBack = drawFromBack;
			}
			else
			{
				startFromBack = !drawFromBack;
			}
		}
	}

	public Vector2 getPoint (int index)
	{
		if (startFromBack)
		{
			// The index is counted from the chosen start end, and the transform's world x,y is
			// added to the collider's local point.
			return _collider.points [_collider.points.Length - 1 - index] + new Vector2 (transform.position.x, transform.position.y);
		}
		return _collider.points [index] + new Vector2 (transform.position.x, transform.position.y);
	}

	public int getLength ()
	{
		return _collider.pointCount;
	}

	public void drawImmidiately ()
	{
		int count = getLength ();
		Vector2 prevPos = Vector2.zero;
		for (int i = 0; i < count; i++)
		{
			prevPos = drawDot (i, prevPos);
		}
	}

	public void draw (Action callback)
	{
		afterDrawing = callback;
		StartCoroutine (drawDots ());
	}

	private IEnumerator drawDots ()
	{
		int count = getLength ();
		Vector2 prevPos = Vector2.zero;
		for (int i = 0; i < count; i++)
		{
			prevPos = drawDot (i, prevPos);
			yield return new WaitForSeconds (drawTimeStep);
		}
		if (afterDrawing != null)
		{
			afterDrawing.Invoke ();
		}
	}

	private Vector2 drawDot (int index, Vector2 prevPos)
	{
		GameObject go = Instantiate (dotPrefab) as GameObject;
		go.transform.parent = transform;
		go.transform.localScale = Vector3.one;
		
		Vector2 dot = getPoint (index);
		go.transform.localPosition = dot;
		float angle;
		// The first dot has no previous point, so its heading is taken from the segment to the
		// next point.
		if (prevPos == Vector2.zero)
		{
			//takes the next point in advance
			Vector2 nextPos = getPoint (index + 1);
			angle = getAngle (dot, nextPos);
		}
		else
		{
			angle = getAngle (prevPos, dot);
		}
		// Example: a segment pointing straight up gives 270 about Vector3.back, which is a 90°
		// counter-clockwise turn, so a right-facing dot ends up facing up.
		go.transform.Rotate (Vector3.back, angle);
		go.GetComponent<UIWidget> ().depth = 1;
		
		return dot;
	}
	
	private float getAngle (Vector2 v1, Vector2 v2)
	{
		return Utils.angleCounterClockwiseDeg (v2 - v1, Vector3.right);
	}
}
