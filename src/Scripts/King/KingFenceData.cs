/*
 * Asset for one king fence: per-level data and gold prices.
 */
using System.Collections.Generic;
using UnityEngine;

public class KingFenceData : ScriptableObject
{
	public string type;
	public List<KingFenceLevelData> levels;

    public int buyGoldCost = 5;
    public int level2GoldCost = 10;
    public int level3GoldCost = 15;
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
    /// Checks "_A" before "_B", so a name with both is tier 1; names with neither are tier 3.
    /// </summary>
    public static int getTier(string type)
    {
        if (type.IndexOf("_A") != -1)
        {
            return 1;
        }
        else if (type.IndexOf("_B") != -1)
        {
            return 2;
        }
        else
        {
            return 3;
        }
    }
}
