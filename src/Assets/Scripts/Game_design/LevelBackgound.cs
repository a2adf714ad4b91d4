/*
 * A sprite background that sets its call time to Awake and updates its atlas then, without calling
 * the base Awake.
 */
using UnityEngine;

public class LevelBackgound: SpriteResizable
{
	public LevelBackgound()	{	}
	
	protected override void Awake()
	{
		this.callTime = ResolutionHelper.CallTime.Awake;
		ResolutionHelper.updateSpriteAtlas(this);
	}
}
