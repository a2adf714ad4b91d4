/*
 * An aura turret that fires nothing and instead slows enemies while they are inside its sight
 * trigger. All shamans covering the same enemy share one SlowEffect. The first one adds the
 * component with its modifier and icon, later ones only raise effectSources, and leaving the zone
 * lowers it. Flying enemies are skipped on both entry and exit unless affectFlying is set, which
 * keeps the counts balanced.
 */
using UnityEngine;

public class TurretShaman : Turret
{
    private const float TURNING_TIME = 0.1f;

    public int duration = 2;
    public UnitStats modifier;
    public GameObject iconPrefab;

    public bool affectFlying = false;

    [HideInInspector]
    public CustomAnimator animator;


    private bool _isShooting;
    private bool _canShoot;
    private float timer;

    protected override void init()
    {
        animator = new CustomAnimator(GetComponentInChildren<Animator>());
        if (_sightTrigger != null)
        {
            _sightTrigger.faction = faction;
            _sightTrigger.onEnemyInZone += enemyInSight;
            _sightTrigger.onEnemyOutZone += enemyOutSight;
            // A negative minRadius means there is no inner radius, so only the outer one is set.
            if (chars.stats.minRadius >= 0)
            {
                _sightTrigger.setRadiusInPixels(chars.stats.maxRadius, chars.stats.minRadius);
            }
            else
            {
                _sightTrigger.setRadiusInPixels(chars.stats.maxRadius);
            }
        }
    }

    public override void destroy()
    {
        if (_sightTrigger != null)
        {
            // Releases every enemy still in the zone before unsubscribing, so this shaman's share
            // of each SlowEffect is given back.
            foreach (GameObject enemy in _sightTrigger.enemiesInZone)
            {
                enemyOutSight(enemy);
            }
            _sightTrigger.onEnemyInZone -= enemyInSight;
            _sightTrigger.onEnemyOutZone -= enemyOutSight;
        }
        base.destroy();
    }

	protected override void update()
	{
		timer += Time.deltaTime;
		animator.update();
	}

    private void enemyInSight(GameObject enemy)
    {
        var unit = enemy.GetComponent<Unit>();
        if (!affectFlying && unit.charasteristics.isFlying)
        {
            return;
        }

        SlowEffect slowEffect = enemy.GetComponent<SlowEffect>();

		if (slowEffect == null)
        {
            slowEffect = enemy.AddComponent<SlowEffect>();
            slowEffect.init(iconPrefab);
            slowEffect.modificator = modifier;
        }
        else
        {
            ++slowEffect.effectSources;
        }
	}
	
	private void enemyOutSight(GameObject enemy)
	{
        if (!affectFlying && enemy.GetComponent<Unit>().charasteristics.isFlying)
        {
            return;
        }

		SlowEffect slowEffect = enemy.GetComponent<SlowEffect>();
		
		if (slowEffect != null)
		{
            --slowEffect.effectSources;
        }
	}

	/// <summary>
	/// Targeting is driven by the trigger events, so there is nothing to check here.
	/// </summary>
	protected override void checkEnemies()
	{
	}
}
