// Stand-in for the Google Play Games plug-in: a local player signs in and out; achievements and scores are kept in memory and logged.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		static PlayGamesPlatform instance;

		readonly PlayGamesLocalUser user;
		readonly Dictionary<string, double> progress = new Dictionary<string, double>();
		readonly Dictionary<string, int> steps = new Dictionary<string, int>();
		readonly Dictionary<string, long> scores = new Dictionary<string, long>();
		/// <summary>Set by SignOut: a silent sign-in does not bring the player back until a sign-in by hand.</summary>
		bool signedOut;

		PlayGamesPlatform()
		{
			user = new PlayGamesLocalUser(this);
		}

		public static PlayGamesPlatform Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new PlayGamesPlatform();
				}
				return instance;
			}
		}

		/// <summary>Makes this platform the one Social talks to.</summary>
		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		public ILocalUser localUser { get { return user; } }

		internal bool SignedIn { get; private set; }

		/// <summary>
		/// The user argument is ignored, and no server is contacted, so the callback runs at once;
		/// the real plugin signs in through Google Play Games services and answers later.
		/// </summary>
		public void Authenticate(ILocalUser unused, Action<bool> callback)
		{
			Authenticate(callback, false);
		}

		public void Authenticate(Action<bool> callback)
		{
			Authenticate(callback, false);
		}

		/// <summary>The local player signs in; a silent sign-in only succeeds for a player who never signed out.</summary>
		public void Authenticate(Action<bool> callback, bool silent)
		{
			if (!SignedIn && !(silent && signedOut))
			{
				SignedIn = true;
				signedOut = false;
				Debug.Log("[PlayGames] signed in as " + user.userName);
			}
			if (callback != null)
			{
				callback(SignedIn);
			}
		}

		public void SignOut()
		{
			if (SignedIn)
			{
				Debug.Log("[PlayGames] signed out");
			}
			SignedIn = false;
			signedOut = true;
		}

		public bool IsAuthenticated()
		{
			return SignedIn;
		}

		/// <summary>
		/// Progress is kept only in memory, and the callback is answered at once; the real plugin
		/// sends it to Google Play Games services.
		/// </summary>
		public void ReportProgress(string achievementID, double progressValue, Action<bool> callback)
		{
			if (Check("ReportProgress " + achievementID, callback))
			{
				double old;
				progress.TryGetValue(achievementID, out old);
				progress[achievementID] = Math.Max(old, progressValue);
				Debug.Log("[PlayGames] achievement " + achievementID + " progress " + progress[achievementID]);
				Answer(callback, true);
			}
		}

		public void IncrementAchievement(string achievementID, int stepsToIncrement, Action<bool> callback)
		{
			if (Check("IncrementAchievement " + achievementID, callback))
			{
				int old;
				steps.TryGetValue(achievementID, out old);
				steps[achievementID] = old + stepsToIncrement;
				Debug.Log("[PlayGames] achievement " + achievementID + " steps " + steps[achievementID]);
				Answer(callback, true);
			}
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (Check("ReportScore " + board, callback))
			{
				long old;
				if (!scores.TryGetValue(board, out old) || score > old)
				{
					scores[board] = score;
				}
				Debug.Log("[PlayGames] leaderboard " + board + " score " + score + " (best " + scores[board] + ")");
				Answer(callback, true);
			}
		}

		/// <summary>
		/// This stub only logs what it holds; the real plugin opens the Play Games achievements
		/// screen.
		/// </summary>
		public void ShowAchievementsUI()
		{
			if (Check("ShowAchievementsUI", null))
			{
				Debug.Log("[PlayGames] achievements: " + progress.Count + " reported, " + steps.Count + " incremented");
				foreach (KeyValuePair<string, double> p in progress)
				{
					Debug.Log("[PlayGames]   " + p.Key + " progress " + p.Value);
				}
				foreach (KeyValuePair<string, int> s in steps)
				{
					Debug.Log("[PlayGames]   " + s.Key + " steps " + s.Value);
				}
			}
		}

		/// <summary>
		/// This stub only logs the best scores it holds; the real plugin opens the Play Games
		/// leaderboard screen.
		/// </summary>
		public void ShowLeaderboardUI()
		{
			if (Check("ShowLeaderboardUI", null))
			{
				Debug.Log("[PlayGames] leaderboards: " + scores.Count);
				foreach (KeyValuePair<string, long> s in scores)
				{
					Debug.Log("[PlayGames]   " + s.Key + " best " + s.Value);
				}
			}
		}

		/// <summary>Progress held for an achievement (0 if none); increments are read with GetSteps.</summary>
		public double GetProgress(string achievementID)
		{
			double value;
			progress.TryGetValue(achievementID, out value);
			return value;
		}

		public int GetSteps(string achievementID)
		{
			int value;
			steps.TryGetValue(achievementID, out value);
			return value;
		}

		bool Check(string what, Action<bool> callback)
		{
			if (SignedIn)
			{
				return true;
			}
			Debug.LogError("[PlayGames] " + what + " failed: not signed in");
			Answer(callback, false);
			return false;
		}

		static void Answer(Action<bool> callback, bool success)
		{
			if (callback != null)
			{
				callback(success);
			}
		}
	}

	/// <summary>The one local player of this device.</summary>
	public class PlayGamesLocalUser : ILocalUser
	{
		readonly PlayGamesPlatform platform;

		internal PlayGamesLocalUser(PlayGamesPlatform platform)
		{
			this.platform = platform;
		}

		public void Authenticate(Action<bool> callback)
		{
			platform.Authenticate(callback, false);
		}

		public bool authenticated { get { return platform.IsAuthenticated(); } }

		public string userName { get { return authenticated ? "Player" : string.Empty; } }

		public string id { get { return authenticated ? "player_0" : "0"; } }
	}
}
