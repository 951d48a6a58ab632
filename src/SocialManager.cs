using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

/// <summary>
/// Sign-in, achievements and the distance leaderboard through the platform's Social API.
/// Incremental achievements keep their step count in PlayerPrefs and report it as a percentage of
/// the steps they need, so steps taken while signed out count at the next report.
/// </summary>
public static class SocialManager
{
	public enum EventType
	{
		CoinsCollected
	}

	public const string achievement_unlock_2_characters = "achievement_unlock_2_characters";
	public const string achievement_pop_10_balloons = "achievement_pop_10_balloons";
	public const string achievement_collect_1000_candy = "achievement_collect_1000_candy";
	public const string achievement_collect_10000_candy = "achievement_collect_10000_candy";
	public const string achievement_bounce_100_kids = "achievement_bounce_100_kids";
	public const string achievement_bounce_1000_kids = "achievement_bounce_1000_kids";

	const string leaderboard_best_distance = "leaderboard_best_distance";

	// Steps each incremental achievement needs.
	static readonly Dictionary<string, int> achievementSteps = new Dictionary<string, int>
	{
		{achievement_unlock_2_characters, 2},
		{achievement_pop_10_balloons, 10},
		{achievement_collect_1000_candy, 1000},
		{achievement_collect_10000_candy, 10000},
		{achievement_bounce_100_kids, 100},
		{achievement_bounce_1000_kids, 1000}
	};

	static bool initialized;

	/// <summary>
	/// Signs in once at launch.
	/// </summary>
	public static void InitSocial()
	{
		if (!initialized)
		{
			initialized = true;
			Login();
		}
	}

	public static void Login()
	{
		if (!Social.localUser.authenticated)
		{
			Social.localUser.Authenticate((bool success) =>
			{
				Logger.Log("Social sign-in " + (success ? "succeeded: " + Social.localUser.userName : "failed"));
			});
		}
	}

	public static void ShowLeaderboard()
	{
		if (Social.localUser.authenticated)
		{
			Social.ShowLeaderboardUI();
		}
		else
		{
			Social.localUser.Authenticate((bool success) =>
			{
				if (success)
				{
					Social.ShowLeaderboardUI();
				}
			});
		}
	}

	public static void ShowAchievements()
	{
		if (Social.localUser.authenticated)
		{
			Social.ShowAchievementsUI();
		}
		else
		{
			Social.localUser.Authenticate((bool success) =>
			{
				if (success)
				{
					Social.ShowAchievementsUI();
				}
			});
		}
	}

	public static void SaveHighScore(int score)
	{
		if (Social.localUser.authenticated)
		{
			Social.ReportScore(score, leaderboard_best_distance, (bool success) =>
			{
				Logger.Log("Reported score " + score + (success ? "" : " failed"));
			});
		}
	}

	/// <summary>
	/// Adds steps to an incremental achievement; at its step total it is complete (100%).
	/// </summary>
	public static void IncrementAchievement(string id, int steps)
	{
		if (steps <= 0)
		{
			return;
		}

		int total = PlayerPrefs.GetInt("achievementSteps_" + id, 0) + steps;
		PlayerPrefs.SetInt("achievementSteps_" + id, total);

		if (Social.localUser.authenticated)
		{
			// For example 250 of 1000 steps reports 25%.
			double percent = Mathf.Min(100f, 100f * total / achievementSteps[id]);
			Social.ReportProgress(id, percent, (bool success) =>
			{
				if (!success)
				{
					Logger.Log("Failed to report achievement " + id);
				}
			});
		}
	}

	/// <summary>
	/// Makes a hidden achievement visible; 0% progress reveals it without adding any.
	/// </summary>
	public static void RevealAchievement(string id)
	{
		if (Social.localUser.authenticated)
		{
			Social.ReportProgress(id, 0.0, (bool success) =>
			{
				if (!success)
				{
					Logger.Log("Failed to reveal achievement " + id);
				}
			});
		}
	}

	/// <summary>
	/// The Social API has no events, so the event goes to analytics with its amount.
	/// </summary>
	public static void RecordEvent(EventType type, uint amount)
	{
		Analytics.CustomEvent(type.ToString(), new Dictionary<string, object>
		{
			{"amount", amount}
		});
	}
}
