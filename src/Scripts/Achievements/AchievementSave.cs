/*
 * Serializable record holding an achievement's type string, progress count and state.
 */
using System;

[Serializable]
public class AchievementSave
{
    public string type;
    public int progress;
    /// <summary>
    /// New records start Revealed, not Hidden.
    /// </summary>
    public AchievementState state = AchievementState.Revealed;

    [System.Serializable]
    public enum AchievementState
    {
        Hidden,
        Revealed,
        Unlocked,
        Collected
    }
}
