/*
 * Asset for one trap type: per-level data, gold prices and the first level it can be used from.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrapData : ScriptableObject
{
    public string type;
    public List<TrapLevelData> traps;
    public int usableFromLevel = 1;
    public int buyGoldCost = 500;
    public int level2GoldCost = 1000;
    public int level3GoldCost = 3000;
    /// <summary>
    /// 0 gives the buy price, 1 the second-level price, and any other value the third.
    /// </summary>
    public int getLevelCost(int lvl)
    {
        if (lvl == 0)
        {
            return buyGoldCost;
        }
        else if (lvl == 1)
        {
            return level2GoldCost;
        }
        else
        {
            return level3GoldCost;
        }
    }

    /// <summary>
    /// The level shown drops by 2 from 10 and by 4 from 20. For example, 12 shows as 10, and 25
    /// shows as 21.
    /// </summary>
    public string getUnavaiableString()
    {
        int level = this.usableFromLevel;
        if (usableFromLevel >= 10)
        {
            level -= 2;
        }
        if (usableFromLevel >= 20)
        {
            level -= 2;
        }
        return LocDB.Get("#unavailable_trap1") + " " + level + " " + LocDB.Get("#unavailable_trap2");
    }
	
}
