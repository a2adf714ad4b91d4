/*
 * Holds a unit's combat stats and keeps hit points within range. Awake randomises speed, fills hit
 * points and saves the result as base stats, which other code uses to restore speed after
 * temporary changes. changeHitPoints applies damage or healing with clamping and notifies a
 * listener, and the read-only properties clamp values on the way out. UnitStats is the plain stat
 * record, with operators that combine two records field by field.
 */
using UnityEngine;



[System.Serializable]
public class UnitCharacteristics : MonoBehaviour
{
    public delegate void onChangeHitPointsDelegate( GameObject owner, int newValue );

    [HideInInspector]
    public UnitStats                   baseStats;
    public bool                        isFlying = false;
    public bool                        canBlockFlying = false;
    public UnitStats                   stats = null;
    public Unit.Group                  group;
    public onChangeHitPointsDelegate   onChangeHitPoints;

    public float power = 1.0f;
    public int attack = 1;
    public int loot = 10;

	private void Awake()
	{
		// Speed is scaled by a random factor within ± unitsSpeedRandom and truncated to an
		// integer: speed 40 with a draw of 0.05 becomes 42.
		stats.speed = (int)(stats.speed*( 1.0f + Random.Range(-Global.instance.unitsSpeedRandom,Global.instance.unitsSpeedRandom) ) );
	    stats.__movingSpeed = (int)stats.speed;
        stats.hitPoints     = stats.maxHitPoints;
        // The snapshot is taken after randomising, so the base speed is the unit's own randomised
        // speed.
        baseStats           = stats.clone();
	}

    /// <summary>
    /// Applies a delta, clamps hit points to 0..max and returns the change actually applied. At 90
    /// of 100, +20 leaves 100 and returns 10; at 5, -8 leaves 0 and returns -5.
    /// </summary>
    public int changeHitPoints( int value )
    {
        int result = stats.hitPoints;

        stats.hitPoints += value;
        if( stats.hitPoints > stats.maxHitPoints)
        {
            stats.hitPoints = stats.maxHitPoints;
        }
        if( stats.hitPoints < 0 )
        {
            stats.hitPoints = 0;
        }
        if( onChangeHitPoints != null )
        {
            onChangeHitPoints( gameObject, stats.hitPoints );
        }
        return stats.hitPoints - result;
    }

    public int maxHitPoints
    {
        get { return checkIntAboveZero( stats.maxHitPoints ); }
        // Setting the maximum also refills current hit points to it, clamped at zero.
        set { stats.maxHitPoints = value; stats.hitPoints = maxHitPoints; }
    }
    public int hitPoints
    {
        get
        {
            int max = maxHitPoints;
            if( stats.hitPoints > max )
            {
                return max;
            }
            return checkIntAboveZero(stats.hitPoints);
        }
        
    }

    public int speed
    {
        // Truncated to an integer and never below 5.
        get { return checkIntAbove((int)stats.speed,5); }
    }

    int checkIntAbove( int value, int min )
    {
        if ( value > min)
        {
            return value;
        }
        return min;
    }
    int checkIntAboveZero( int value )
    {
        if ( value > 0)
        {
            return value;
        }
        return 0;
    }
    float checkFloatAboveZero( float value )
    {
        if ( value > 0.0f)
        {
            return value;
        }
        return 0.0f;
    }


    public float getDefence( Unit.DamageType type )
    {
        switch( type )
        {
            case Unit.DamageType.Type1:
                return stats.singleDefence1;
            case Unit.DamageType.Type2:
                return stats.singleDefence2;
            case Unit.DamageType.Type3:
                return stats.singleDefence3;
        }
        // Damage types not listed fall back to the first defence value.
        return stats.singleDefence1;

    }


}

[System.Serializable]
public class UnitStats
{
    public int   maxHitPoints;
    public int   hitPoints;
    public float speed = 1f;

    public float __movingSpeed = 1f;

    public float singleDefence1 = 1f;
    public float singleDefence2 = 1f;
    public float singleDefence3 = 1f;

    public UnitStats ()
    {
    }


    public UnitStats clone()
    {
        return new UnitStats
        {
            maxHitPoints    =   maxHitPoints,
            hitPoints       =   hitPoints,
            speed           =   speed,
            singleDefence1  =   singleDefence1,
            singleDefence2  =   singleDefence2,
            singleDefence3  =   singleDefence3
        };
    }

    public override string ToString ()
    {
        return string.Format ("[UnitStats: maxHitPoints={0}]", maxHitPoints);
    }

    /// <summary>
    /// Hit points add while speed and defences multiply, so the right operand scales the left:
    /// speed 2 plus speed 1.5 gives 3. Moving speed is scaled by the right operand's speed.
    /// </summary>
    public static UnitStats operator+(UnitStats c1, UnitStats c2)
    {
        return new UnitStats
        {
            maxHitPoints    =   c1.maxHitPoints + c2.maxHitPoints,
            hitPoints       =   c1.hitPoints + c2.hitPoints,
            speed           =   c1.speed * c2.speed,
            __movingSpeed   =   c1.__movingSpeed * c2.speed,
            singleDefence1  =   c1.singleDefence1 * c2.singleDefence1,
            singleDefence2  =   c1.singleDefence2 * c2.singleDefence2,
            singleDefence3  =   c1.singleDefence3 * c2.singleDefence3
        };
    }

    /// <summary>
    /// The inverse of +: hit points subtract and the multiplied fields divide. A zero divisor
    /// follows float rules and gives infinity or NaN.
    /// </summary>
    public static UnitStats operator-(UnitStats c1, UnitStats c2)
    {
        return new UnitStats
        {
            maxHitPoints    =   c1.maxHitPoints - c2.maxHitPoints,
            hitPoints       =   c1.hitPoints - c2.hitPoints,
            speed           =   c1.speed / c2.speed,
            __movingSpeed   =   c1.__movingSpeed / c2.speed,
            singleDefence1  =   c1.singleDefence1 / c2.singleDefence1,
            singleDefence2  =   c1.singleDefence2 / c2.singleDefence2,
            singleDefence3  =   c1.singleDefence3 / c2.singleDefence3
        };
    }
}
