// Stand-in for Unity's Social API and GameCenter (a sign-in service): the local user never signs in,
// so every call answers "not signed in" and nothing leaves the machine.
using System;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	class LocalUser : ILocalUser
	{
		public bool authenticated { get { return false; } }
		public void Authenticate(Action<bool> callback) { Debug.Log("Social: sign-in refused"); callback(false); }
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	public static class GameCenterPlatform
	{
		public static void ShowDefaultAchievementCompletionBanner(bool value) { }
	}
}

namespace UnityEngine
{
	public static class Social
	{
		static readonly SocialPlatforms.ILocalUser user = new SocialPlatforms.LocalUser();
		public static SocialPlatforms.ILocalUser localUser { get { return user; } }
		public static int achievementsUIRequests;
		public static void ShowAchievementsUI() { achievementsUIRequests++; Debug.Log("Social: achievements UI needs a signed-in user"); }
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Debug.Log("Social: progress " + achievementID + " " + progress + " not reported (not signed in)");
			if (callback != null) callback(false);
		}
	}
}
