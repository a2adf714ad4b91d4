/*
 * A turret splash animation that loads its sprites from the turret's asset folder and removes
 * itself once the animation reports completion.
 */
using UnityEngine;

public class ShellSplashEffect : SpriteResizable
{
	[Tooltip("Need to determinate atlas to load texture")]
	public Turret.Type turretType;
	
	protected override void Awake()
	{
		spritesPath = "turret_" + turretType + "/";
		bundleType = AssetBundleType.turrets;
		
		base.Awake();
	}

    public void onAnimationCompleted()
    {
        Destroy(gameObject);
    }
}
