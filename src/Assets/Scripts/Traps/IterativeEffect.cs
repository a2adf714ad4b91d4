/*
 * Adds a one-second tick to ContinuousEffect. Update runs the base lifetime check, then calls use
 * once localTimer reaches 1 and resets the timer to 0. Any time past the second is dropped, so
 * ticks come slightly more than a second apart.
 */
using UnityEngine;

public abstract class IterativeEffect : ContinuousEffect 
{	
	float localTimer = 0;

	protected abstract void use();
	
	protected virtual void Awake()
	{
		
	}
	
	protected override void Start()
	{
		
	}
	
	protected override void Update () 
	{
		base.Update();
		if(this.localTimer >= 1f)
		{
			this.use();
			this.localTimer = 0;
		}
		else
			this.localTimer += Time.deltaTime;
	}
}
