/*
 * Base for effects that live on a unit and remove themselves. With a nonzero duration, Update adds
 * frame time until the counter reaches duration and then destroys the component. With duration 0,
 * the component stays until effectSources drops to 0 or below. Setting effectSources also restarts
 * the timer, so refreshing the source count extends a timed effect.
 */
using UnityEngine;

public abstract class ContinuousEffect : MonoBehaviour 
{
	public float duration = 0f;
	private float timeCounter = 0f;
	private int _effectSources = 1;

	protected virtual void Start()
	{
		
	}
	
	protected virtual void OnDestroy()
	{		
		
	}

	protected virtual void Update () 
	{
		if(this.duration == 0f)
		{
			if(this._effectSources <= 0)
				UnityEngine.Object.Destroy(this);
			return;
		}
		 
		// The component is destroyed on the first frame after the counter reaches duration, so the
		// effect lasts at least duration seconds.
		if(this.timeCounter < duration)
			this.timeCounter += Time.deltaTime;
		else
			UnityEngine.Object.Destroy(this);
	}

	/// <summary>
	/// collect count of effect sources
	/// </summary>
	public int effectSources
	{
		get 
		{
			return this._effectSources;
		}
		set 
		{
			_effectSources = value;
			this.reset();
		}
	}

	/// <summary>
	/// reset timer
	/// </summary>
	public void reset()
	{
		this.timeCounter = 0.0f;
	}
}
