// Stand-in for Unity's Social API (sign-in and leaderboards) and Unity Analytics. Plain local
// stand-ins: the local player signs in at once, scores are kept in memory, events are written to
// standard output. Written from the game's calls.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface IScore
	{
		long value { get; }
		int rank { get; }
	}

	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface ILeaderboard
	{
		string id { get; set; }
		IScore localUserScore { get; }
		void LoadScores(Action<bool> callback);
	}
}

namespace UnityEngine
{
	public static class Social
	{
		class LocalUser : ILocalUser
		{
			public bool authenticated { get; set; }

			public void Authenticate(Action<bool> callback)
			{
				authenticated = true;
				Debug.Log("social: signed in");
				callback(true);
			}
		}

		class Score : IScore
		{
			public long value { get; set; }
			public int rank { get; set; }
		}

		/// <summary>
		/// The local player's score and rank on the board; rank 0 while the player has no score.
		/// </summary>
		class Leaderboard : ILeaderboard
		{
			public string id { get; set; }
			public IScore localUserScore { get; private set; }

			public void LoadScores(Action<bool> callback)
			{
				long best;
				bool has = bests.TryGetValue(id, out best);
				localUserScore = new Score { value = best, rank = has ? 1 : 0 };
				callback(true);
			}
		}

		static readonly Dictionary<string, long> bests = new Dictionary<string, long>();
		static LocalUser user = new LocalUser();

		public static ILocalUser localUser { get { return user; } }

		internal static void Reset()
		{
			bests.Clear();
			user = new LocalUser();
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			long best;
			if (!user.authenticated)
			{
				callback(false);
				return;
			}
			if (!bests.TryGetValue(board, out best) || score > best)
			{
				bests[board] = score;
			}
			Debug.Log("social: reported " + score + " to " + board);
			callback(true);
		}

		public static ILeaderboard CreateLeaderboard()
		{
			return new Leaderboard();
		}

		public static void ShowLeaderboardUI()
		{
			Debug.Log("social: leaderboard" + (bests.Count == 0 ? " is empty" : string.Concat(bests.Select(b => "\n  " + b.Key + ": " + b.Value + " (rank 1)"))));
		}
	}
}

namespace UnityEngine.Analytics
{
	public static class Analytics
	{
		public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			Debug.Log("analytics: " + customEventName + " " + string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value)));
		}
	}
}
