using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace RALSALIO
{
	/// <summary>
	/// Signs the player in to the leaderboard service and keeps the player's score on the XP
	/// leaderboard.
	/// </summary>
	public class LeaderBoardController : Singleton<LeaderBoardController>
	{
		private const string LEADERBOARD_XP_POINTS = "leaderboard_xp_points";

		public IScore currentUserScore { get; private set; }

		void Start()
		{
			Social.localUser.Authenticate(success =>
			{
				Debug.Log("Leaderboard sign in " + (success ? "succeeded" : "failed"));
			});
		}

		public static bool IsUserAuthenticated()
		{
			return Instance != null && Social.localUser.authenticated;
		}

		public static void ShowLeaderboardUI()
		{
			Social.ShowLeaderboardUI();
		}

		/// <summary>
		/// callback may be null; currentUserScore is updated either way.
		/// </summary>
		public void LoadCurrentUserScore(System.Action<IScore> callback)
		{
			ILeaderboard board = Social.CreateLeaderboard();
			board.id = LEADERBOARD_XP_POINTS;
			board.LoadScores(success =>
			{
				currentUserScore = board.localUserScore;
				if (callback != null)
				{
					callback(currentUserScore);
				}
			});
		}

		public void ReportXpPointsScore(int points)
		{
			Social.ReportScore(points, LEADERBOARD_XP_POINTS, success =>
			{
				Debug.Log("Report XP points " + points + (success ? " succeeded" : " failed"));
			});
		}
	}
}
