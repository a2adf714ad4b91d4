/*
 * Both entry points look the data up by type; an unknown type only logs a warning. Both then go
 * through setProgress, which reads or creates the save in Global's player manager. Once a save is
 * Unlocked or Collected, its progress is frozen and nothing more is reported.
 */
using UnityEngine;
using System.Collections.Generic;

// Keeps each achievement's progress in the player's profile against its maxProgress, unlocks it once, and
// reports the progress to the platform's achievements (Social).
public class AchievementsHelper
{
	private List<AchievementData> _achievements;

	public AchievementsHelper(List<AchievementData> achievements)
	{
		_achievements = achievements ?? new List<AchievementData>();
	}

	public void unlockAch(string type)
	{
		AchievementData data = find(type);
		if (data != null)
		{
			setProgress(data, data.maxProgress);
		}
	}

	public void incrementAch(string type, int steps)
	{
		AchievementData data = find(type);
		// Zero or negative steps are ignored.
		if (data != null && steps > 0)
		{
			AchievementSave save = Global.instance.playerManager.findOrCreateAchievementSave(type, data.isHidden);
			setProgress(data, save.progress + steps);
		}
	}

	private void setProgress(AchievementData data, int progress)
	{
		AchievementSave save = Global.instance.playerManager.findOrCreateAchievementSave(data.type, data.isHidden);
		if (save.state == AchievementSave.AchievementState.Unlocked || save.state == AchievementSave.AchievementState.Collected)
		{
			return;
		}
		// Progress is capped: with maxProgress 10, saved 8 and 5 steps, it becomes 10 and unlocks.
		save.progress = Mathf.Min(progress, data.maxProgress);
		if (save.progress >= data.maxProgress)
		{
			save.state = AchievementSave.AchievementState.Unlocked;
			Debug.Log("Achievement unlocked : " + data.type);
		}
		string id = string.IsNullOrEmpty(data.GooglePlayID) ? data.type : data.GooglePlayID;
		// Progress is sent as a percentage under the Google Play ID if set, else the type; the
		// callback ignores the outcome.
		Social.ReportProgress(id, 100.0 * save.progress / data.maxProgress, delegate(bool success) { });
	}

	private AchievementData find(string type)
	{
		AchievementData data = _achievements.Find(a => a.type == type);
		if (data == null)
		{
			Debug.LogWarning("Unknown achievement : " + type);
		}
		return data;
	}
}
