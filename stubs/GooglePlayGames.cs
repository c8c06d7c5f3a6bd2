// Stand-in for the Google Play Games plug-in (a sign-in service): the local player signs in at
// Authenticate; achievement progress and scores are kept here, answered true and printed.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		static PlayGamesPlatform instance;
		bool authenticated;
		readonly Dictionary<string, double> achievements = new Dictionary<string, double>();
		readonly List<string> scores = new List<string>();

		public static PlayGamesPlatform Instance { get { return instance ?? (instance = new PlayGamesPlatform()); } }
		public static void Activate() { Debug.Log("[play games] activated"); }

		public void Authenticate(Action<bool> callback)
		{
			authenticated = true;
			Debug.Log("[play games] the local player signed in");
			// The callback runs at once with true, whereas the real plug-in calls it later and can
			// pass false when sign-in fails.
			callback(true);
		}

		public bool IsAuthenticated() { return authenticated; }

		public void ReportProgress(string achievementId, double progress, Action<bool> callback)
		{
			if (!achievements.TryGetValue(achievementId, out double old) || old != progress) Debug.Log("[play games] achievement " + achievementId + " at " + progress);
			achievements[achievementId] = progress;
			callback(true);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			scores.Add(score + " on " + board);
			Debug.Log("[play games] score " + score + " on " + board);
			callback(true);
		}

		public void ShowAchievementsUI() { Debug.Log("[play games] achievements: " + string.Join(", ", achievements.Select(a => a.Key + " " + a.Value))); }
		public void ShowLeaderboardUI() { Debug.Log("[play games] leaderboard: " + string.Join(", ", scores)); }
	}
}
