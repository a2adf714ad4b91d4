/*
 * Per-level asset listing the allowed ants and the gold rewards.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelRewardsData : ScriptableObject
{
    public int levelId;
    public int allowedAnts;
    public List<int> goldRewards = new List<int>();    
}
