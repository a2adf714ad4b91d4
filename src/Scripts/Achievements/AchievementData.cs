/*
 * Asset describing one achievement: store IDs, visibility, sort order and progress target.
 */
using UnityEngine;

public class AchievementData : ScriptableObject
{
    public string type;
    public string GooglePlayID;
    public string GameCenterID;
    public bool isHidden;
    public int order;
    public int maxProgress = 1;     
}
