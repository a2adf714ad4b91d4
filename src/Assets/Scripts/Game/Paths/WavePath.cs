using UnityEngine;
using System.Collections.Generic;
/*
 * Движение по пути. 
 * Path расширяется в обе стороны - на count треков в каждую сторону.
 * Чем ниже номер трека по модулю, тем он ближе к центру. Базовый трек (трэк 0) находится по-середине.
 * Отрицательные номера - левые треки, положительные - правые.
 */
public class WavePath : MonoBehaviour
{
	public Track baseTrack;
	public int count = 4;//кол-во левых и правых кривых
	public float width = 0.1f;//расстояние между каждым путём

	List<Track> rightTracks = new List<Track>();
	List<Track> leftTracks = new List<Track>();


	/// <summary>
	/// Track i+1 on each side sits width / count * (i + 1) from the base. With width 0.1 and count
	/// 4 that gives 0.025, 0.05, 0.075, 0.1, so the outermost track lies at exactly width.
	/// </summary>
	void Awake()
	{
		//создаём соответствующее кол-во треков

		baseTrack.gameObject.name = "track_0";

		for (int i = 0; i < count; i++)
		{
			float widthDistance = width / count * (i + 1);

			Track leftTrack = makeTrack(widthDistance, true);
			// The names match getTrack ids: track_-n is getTrack(-n).
			leftTrack.gameObject.name = "track_-" + (i + 1);
			leftTracks.Add(leftTrack);

			Track rightTrack = makeTrack(widthDistance, false);
			rightTrack.gameObject.name = "track_" + (i + 1);
			rightTracks.Add(rightTrack);
		}
	}

	/// <summary>
	/// Ids beyond count are clamped to the outermost track on their side. With count 4,
	/// getTrack(-7) returns track_-4.
	/// </summary>
	public Track getTrack(int trackId)
	{
		if (trackId == 0)
			return baseTrack;
		else if (trackId < 0)
		{
			int index = Mathf.Abs(trackId);
			index--;
			if (index < 0)
				return leftTracks[0];
			else if (index >= leftTracks.Count)
				return leftTracks[leftTracks.Count - 1];
			else
				return leftTracks[index];
		}
		else
		{
			int index = trackId;
			index--;
			if (index < 0)
				return rightTracks[0];
			else if (index >= rightTracks.Count)
				return rightTracks[rightTracks.Count - 1];
			else
				return rightTracks[index];
		}
	}

	public Track getRandomTrack()
	{
		// The int max of Random.Range is exclusive, so ids run from -count to count inclusive, and
		// the base track is one of 2*count+1 equally likely tracks.
		return getTrack(Random.Range(-leftTracks.Count, rightTracks.Count + 1));
	}

	/*
	 * dist - расстояние от базового track до нового трека
	 * clockwise - расширять по часовой стрелке или против. (right/left)
	 */
	Track makeTrack(float dist, bool clockwise)
	{
		EdgeCollider2D baseCollider = baseTrack.GetComponent<EdgeCollider2D>();
		GameObject go = new GameObject();
		go.transform.parent = transform;
		go.transform.localPosition = Vector3.zero;
		EdgeCollider2D collider = go.AddComponent<EdgeCollider2D>();
		// clone base track points with scale
		Vector2[] newPoints = new Vector2[baseCollider.points.Length];
		// first point
		Vector2 delta = baseCollider.points[1] - baseCollider.points[0];
		newPoints[0] = baseCollider.points[0] + countBissect(-delta, delta, dist, clockwise);

		// other points
		for (int i = 1; i < baseCollider.pointCount - 1; i++)
		{
			Vector2 v1 = baseCollider.points[i - 1] - baseCollider.points[i];
			Vector2 v2 = baseCollider.points[i + 1] - baseCollider.points[i];
			newPoints[i] = baseCollider.points[i] + countBissect(v1, v2, dist, clockwise);
		}

		// last point
		Vector2 lastDelta = baseCollider.points[baseCollider.pointCount - 2] - baseCollider.points[baseCollider.pointCount - 1];
		newPoints[baseCollider.pointCount - 1] = baseCollider.points[baseCollider.pointCount - 1] + countBissect(lastDelta, -lastDelta, dist, clockwise);


		collider.points = newPoints;

		Track newTrack = go.AddComponent<Track>();
		newTrack.pathDist = dist;
		newTrack.startPosition = baseTrack.startPosition;
		newTrack.updateStartPosition();
		return newTrack;
	}


	/*
	 * Считает bisect(серединка) между двух векторов для нахождения следующей тачки.
	 */
	Vector2 countBissect(Vector2 v1, Vector2 v2, float dist, bool clockwise)
	{
		float angle;
		if (clockwise)
			angle = Utils.angleClockwiseDeg(v1, v2);
		else
			angle = Utils.angleCounterClockwiseDeg(v1, v2);

		// Half the angle from v1 to v2, plus the angle of v1 from the x axis, gives the bisector
		// direction.
		angle /= 2;

		if (clockwise)
			angle += Utils.angleClockwiseDeg(Vector2.right, v1);
		else
			angle += Utils.angleCounterClockwiseDeg(Vector2.right, v1);


		float angleInRad = angle * Mathf.Deg2Rad;
		Vector2 newTrack = new Vector2();
		newTrack.x = Mathf.Cos(angleInRad);
		// The y sign is mirrored for clockwise so left and right tracks fall on opposite sides.
		// The y component is halved, so vertical offsets are half the horizontal ones for the same
		// dist.
		newTrack.y = (clockwise ? -Mathf.Sin(angleInRad) : Mathf.Sin(angleInRad)) / 2;

		newTrack.Set(newTrack.x * dist, newTrack.y * dist);
		return newTrack;
	}

	/// <summary>
	/// Returns the closest point over all tracks. Squared distances are enough for comparison. With
	/// strict &lt; a tie keeps the earlier track: base, then left, then right.
	/// </summary>
	public Vector2 getNearestPoint(Vector2 pos)
	{
		Vector2 pt = baseTrack.getNearestPoint(pos);
		float dist = (pt - pos).sqrMagnitude;

		foreach (Track track in leftTracks)
		{
			Vector2 newPt = track.getNearestPoint(pos);
			float newDist = (pos - newPt).sqrMagnitude;
			if (newDist < dist)
			{
				dist = newDist;
				pt = newPt;
			}
		}
		foreach (Track track in rightTracks)
		{
			Vector2 newPt = track.getNearestPoint(pos);
			float newDist = (pos - newPt).sqrMagnitude;
			if (newDist < dist)
			{
				dist = newDist;
				pt = newPt;
			}
		}
		return pt;
	}
}
