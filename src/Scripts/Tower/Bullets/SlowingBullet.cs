/*
 * A lobbed shell that slows each unit it hits. Awake scales slow duration and slow speed by turret
 * upgrades, and applyAtUnit adds or resets a SlowEffect on the unit.
 */
using UnityEngine;

public class SlowingBullet : BulletTarget
{
    public GameObject iconPrefab;
    
    public UnitStats modifier;
    public float duration = 1;

    protected override void Awake()
    {
        base.Awake();

        var ups = Global.instance.playerManager.findTurretUpgrades(turretType);
        float dmod = 1;

        float v = 1;

        foreach (var up in ups)
		{
            dmod += up.bugSlowdownDurationMod;
            v += up.bugSpeedMod;
		}

        duration *= dmod;

        modifier.speed *= v;
    }
    
    protected override void applyAtUnit( Unit unit, bool isSplash )
	{
		base.applyAtUnit( unit, isSplash );

        SlowEffect slow = unit.GetComponent<SlowEffect>();

        if (slow == null)
        {
			slow = unit.gameObject.AddComponent<SlowEffect>();
            slow.init(iconPrefab);
            slow.modificator = modifier;
        }
        else
        {
            slow.reset();
        }

        // Set in both branches, so a re-hit also refreshes the duration.
        slow.duration = duration;
    }

}
