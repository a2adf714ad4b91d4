/*
 * Base view whose trigger, animation-clearing and speed methods throw NotImplementedException
 * unless a subclass overrides them.
 */
using UnityEngine;

public class BaseUnitView : SpriteResizable
{
	public virtual void setTrigger(string trigger)
	{
		throw new System.NotImplementedException();
	}
	public virtual void clearAnimationTrigger()
	{
		throw new System.NotImplementedException();
	}
	public virtual void setSpeed(float f)
	{
		throw new System.NotImplementedException();
	}
	
}
