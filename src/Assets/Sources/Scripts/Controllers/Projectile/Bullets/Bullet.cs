/*
 * Base class for turret projectiles. init stores the firing turret and its faction, then spawns
 * the optional shot effect at the given view pose. onExploded spawns the optional explosion
 * effect, and applyAtUnit hands damage to a unit on the owner's behalf.
 */
using UnityEngine;

public abstract class Bullet: SpriteResizable
{	
	[Tooltip("Need to determinate atlas to load texture")]
	public Turret.Type turretType;

	public GameObject shotPrefab;

	public GameObject explosionPrefab;
	public bool randomExplosionRotation;

	protected Turret _owner;
	
	protected string _faction;

	public virtual void init(Turret owner_, GameObject target_, Vector3 lastTargetPos_, Vector3 viewPosition, Vector3 viewRotation,
	                         int shellSpeed, int splashRadius, Vector2 dispersion)
	{
		this._owner = owner_;
		// The faction is copied from the owner at launch.
		this._faction = owner_.faction;
		
		this.spawnShotFX(viewPosition, Quaternion.Euler(viewRotation));
	}
	
	private void spawnShotFX(Vector3 pos, Quaternion rot)
	{
		if (this.shotPrefab != null)
		{
			Instantiate(this.shotPrefab, pos, rot);
		}
	}

	protected virtual void onExploded(Vector3 pos)
	{
		if (this.explosionPrefab != null)
		{
			Quaternion rotate = Quaternion.identity;
			if (this.randomExplosionRotation)
			{
				// The integer overload of Random.Range excludes its maximum, so the z angle is a
				// whole number from 0 to 359.
				rotate = Quaternion.Euler(0, 0,  Random.Range(0, 360));
			}

			GameObject effect = Instantiate(this.explosionPrefab, pos, rotate) as GameObject;

			effect.transform.position = pos;
		}
	}

	protected virtual void applyAtUnit(Unit unit, bool isSplash)
	{
		// Damage is passed as the owning turret rather than a number; isSplash marks area hits.
		unit.makeDamage(this._owner, isSplash);
	}
}
