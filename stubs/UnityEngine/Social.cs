// Stand-in for UnityEngine.Social and the UnityEngine.SocialPlatforms interfaces (the Unity engine cannot be had
// here): the sign-in service of the platform, which never signs in: Authenticate answers false, and the
// achievement view shows nothing.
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

		public static void ShowAchievementsUI()
		{
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface IUserProfile
	{
	}

	public interface ILocalUser : IUserProfile
	{
		void Authenticate(Action<bool> callback);
	}

	/// <summary>The local user of a service that never signs in.</summary>
	internal class LocalUserStandIn : ILocalUser
	{
		/// <summary>Answers false: signing in fails.</summary>
		public void Authenticate(Action<bool> callback)
		{
			if(callback != null) {
				callback(false);
			}
		}
	}
}
