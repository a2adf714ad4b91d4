/*
 * Slides the unit toward direction by at most speed each frame. Duration is distance / (60 ×
 * speed), which with the defaults is 30 / 1.8 ≈ 16.7.
 */
using UnityEngine;

public class PushEffect : ContinuousEffect
{
	public Vector3 direction;
	public float distance = 30;

	private float speed = 0.03f;

	public void notNecessaryInit()
	{
		this.duration = this.distance / (60 * this.speed);
	}

	protected override void Start()
	{
		base.Start();

		this.duration = this.distance / (60 * this.speed);
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	protected override void Update()
	{
		base.Update();

		Vector3 time = Vector2.MoveTowards(transform.position, transform.position + this.direction, speed);
		// The z coordinate follows y after each step.
		time.z = time.y;

		transform.position = time;
	}
}
