/*
 * Static helpers for battle coordinates: they snap x and y to a 1/384 grid, either onto grid lines
 * or onto cell midpoints, and derive z from y for depth. They also convert between pixel and unit
 * distances and predict where a unit moving at a given speed ends up. The movement predictors
 * scale speed by sqrt(cos² + 0.25·sin²) of the heading, so a unit covers full distance
 * horizontally and half vertically, matching the 2:1 ellipses that ColliderTrigger builds from
 * pixelsToUnits.
 */
using UnityEngine;

public static class BaseGameSettings
{
    public static Vector3 roundPosition050(Vector3 position)
    {
        // Floor plus half puts x at a cell midpoint: x=0.01 gives 3.84, floor 3, so x becomes
        // 3.5/384, while y is rounded onto the nearest grid line.
        position.x = ((Mathf.FloorToInt(position.x * 384.0f)) + 0.5f) / 384.0f;
        position.y =  Mathf.RoundToInt(position.y * 384.0f) / 384.0f;
        return position;
    }

    public static Vector3 roundPosition00(Vector3 position)
    {
        position.x = Mathf.RoundToInt(position.x * 384.0f) / 384.0f;
        position.y =  Mathf.RoundToInt(position.y * 384.0f) / 384.0f;
        return position;
    }

    public static Vector3 roundPosition005(this Vector3 position)
    {
        position.x = Mathf.RoundToInt(position.x * 384.0f) / 384.0f;
        position.y =  ((Mathf.FloorToInt(position.y * 384.0f)) + 0.5f) / 384.0f;
        return position;
    }

    public static Vector3 roundPosition0505(Vector3 position)
    {
        position.x = (Mathf.FloorToInt(position.x * 384.0f) + 0.5f) / 384.0f;
        position.y = (Mathf.FloorToInt(position.y * 384.0f) + 0.5f) / 384.0f;
        return position;
    }

    public static Vector3 gamePosition(this Vector3 position)
    {
		// z is y minus 1, so depth follows the y coordinate; the InFront variants subtract a
		// further 0.001 so they get a slightly smaller z at the same y.
		return new Vector3(position.x, position.y, position.y - 1f);
    }
	
	public static float gamePositionZ(Vector3 position)
	{
		return position.y - 1f;
	}
	
	public static float gamePositionZInFront(Vector3 position)
	{
		return position.y - 1.001f;
	}

    public static Vector3 gamePositionInFront(Vector3 position)
    {
        return new Vector3(position.x, position.y, position.y - 1.001f);
    }

    public static float pixelsToUnits(int aoeRadius)
    {
        // Example: 384 pixels gives 0.78 units; unitsToPixels multiplies back and truncates toward
        // zero, so a round trip can drop a fraction.
        return ((float)aoeRadius) / 384 * 0.78f;
    }

    public static int unitsToPixels(float units)
    {
        return (int)(units * 384 / 0.78f);
    }

    public static Vector2 prognoseUnitMove(Vector2 from, Vector2 to, float time, float speed)
    {
        Vector3 fromTo = (Vector3)(from - to);
        float angle = Mathf.Atan2(-fromTo.y, -fromTo.x);
        float sin = Mathf.Sin(angle);
        float cos = Mathf.Cos(angle);
        // The heading factor is 1 at 0° and 0.5 at 90°, so the distance covered along y is half
        // that along x in the same time.
        float multi = Mathf.Sqrt(cos * cos + 0.25f * sin * sin);
        // speed is cast to int before conversion, so any fractional part of the speed is dropped.
        float maxDistance = pixelsToUnits((int)speed);

        

        // MoveTowards stops at to, so leftover time is not spent past the target.
        return Vector2.MoveTowards(from, to, maxDistance * multi * time);
    }

    public static float prognoseUnitMoveTime(Vector2 from, Vector2 to, float speed)
    {
        Vector3 fromTo = from - to;
        float angle = Mathf.Atan2(-fromTo.y, -fromTo.x);
        float sin = Mathf.Sin(angle);
        float cos = Mathf.Cos(angle);
        float multi = Mathf.Sqrt(cos * cos + 0.25f * sin * sin);
        float distance = pixelsToUnits((int)speed);

        // This is the inverse of prognoseUnitMove: the segment length divided by the per-second
        // step length, using the same heading factor.
        return fromTo.magnitude / (multi * distance);
    }

    public static Vector2 prognoseUnitMoveAlongPath(Vector2 from, Track track, int checkpoint, float time, float speed)
    {
        float t = time;
        Vector2 point;
        Vector2 result = from;
        // Each pass moves toward the next checkpoint with the remaining time and then subtracts
        // the time that segment actually took. With t=1 and a segment needing 0.4, t becomes 0.6
        // and the next checkpoint is tried. The loop ends below 0.01 remaining, at the end of the
        // track, or when a step took no time.
        while (t > 0.01 && checkpoint < track.getLength())
        {
            point = track.getPoint(checkpoint);
            from = result;
            result = prognoseUnitMove(result, point, t, speed);
            float moveTime = prognoseUnitMoveTime(from, result, speed);
            t -= moveTime;

            checkpoint++;
            if (moveTime <= 0)
            {
                break;
            }
        }


        return result;
    }
}
