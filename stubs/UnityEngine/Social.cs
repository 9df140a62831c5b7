// Stand-in for UnityEngine.Social and the UnityEngine.SocialPlatforms interfaces (the Unity engine cannot be had
// here): the sign-in service of the platform, which never signs in: Authenticate and every report answer false,
// and the achievement and leaderboard views show nothing.
using System;

namespace UnityEngine
{
	public static class Social
	{
		private static readonly SocialPlatforms.ILocalUser user = new SocialPlatforms.LocalUserStandIn();

		public static SocialPlatforms.ILocalUser localUser
		{
			get { return user; }
		}

		/// <summary>Answers false: nothing is reported.</summary>
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if(callback != null) {
				callback(false);
			}
		}

		/// <summary>Answers false: nothing is reported.</summary>
		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			if(callback != null) {
				callback(false);
			}
		}

		public static void ShowAchievementsUI()
		{
		}

		public static void ShowLeaderboardUI()
		{
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface IUserProfile
	{
		string userName { get; }
		string id { get; }
		bool isFriend { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
		bool underage { get; }
	}

	/// <summary>The local user of a service that never signs in.</summary>
	internal class LocalUserStandIn : ILocalUser
	{
		public string userName { get { return ""; } }
		public string id { get { return "0"; } }
		public bool isFriend { get { return false; } }
		public bool authenticated { get { return false; } }
		public bool underage { get { return false; } }

		/// <summary>Answers false: signing in fails.</summary>
		public void Authenticate(Action<bool> callback)
		{
			if(callback != null) {
				callback(false);
			}
		}
	}
}
