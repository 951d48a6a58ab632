// Stand-in for the Unity engine's Social API (UnityEngine.Social and UnityEngine.SocialPlatforms):
// a local user that signs in when asked; reported achievement progress and scores are kept (in
// LocalSocialPlatform, for tests to read) and printed; the platform's screens are only printed.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface IUserProfile
	{
		string userName { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		bool authenticated { get; }

		void Authenticate(Action<bool> callback);
	}

	/// <summary>
	/// What the local platform keeps: achievement progress (percent) by id and every score
	/// reported, with its leaderboard.
	/// </summary>
	public static class LocalSocialPlatform
	{
		public static readonly Dictionary<string, double> AchievementProgress = new Dictionary<string, double>();

		public static readonly List<KeyValuePair<string, long>> Scores = new List<KeyValuePair<string, long>>();

		internal static readonly LocalUser User = new LocalUser();
	}

	class LocalUser : ILocalUser
	{
		public string userName
		{
			get { return "Local User"; }
		}

		public bool authenticated { get; private set; }

		public void Authenticate(Action<bool> callback)
		{
			if (!authenticated)
			{
				authenticated = true;
				Debug.Log("Social: signed in as " + userName);
			}
			if (callback != null)
			{
				callback(true);
			}
		}
	}
}

namespace UnityEngine
{
	public static class Social
	{
		public static ILocalUser localUser
		{
			get { return LocalSocialPlatform.User; }
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (!Verify(callback))
			{
				return;
			}
			double previous;
			if (LocalSocialPlatform.AchievementProgress.TryGetValue(achievementID, out previous))
			{
				progress = Math.Max(previous, progress);
			}
			LocalSocialPlatform.AchievementProgress[achievementID] = progress;
			Debug.Log("Social: achievement " + achievementID + " at " + progress + "%");
			if (callback != null)
			{
				callback(true);
			}
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			if (!Verify(callback))
			{
				return;
			}
			LocalSocialPlatform.Scores.Add(new KeyValuePair<string, long>(board, score));
			Debug.Log("Social: score " + score + " on " + board);
			if (callback != null)
			{
				callback(true);
			}
		}

		public static void ShowLeaderboardUI()
		{
			if (Verify(null))
			{
				Debug.Log("Social: leaderboard screen shown");
			}
		}

		public static void ShowAchievementsUI()
		{
			if (Verify(null))
			{
				Debug.Log("Social: achievements screen shown");
			}
		}

		static bool Verify(Action<bool> callback)
		{
			if (localUser.authenticated)
			{
				return true;
			}
			Debug.Log("Social: must authenticate first");
			if (callback != null)
			{
				callback(false);
			}
			return false;
		}
	}
}
