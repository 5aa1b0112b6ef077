using UnityEngine;

namespace RALSALIO
{
	/// <summary>
	/// Counts the experience points of one game and adds them to the saved total when it ends.
	/// </summary>
	public class ExperiencePointsController : MonoBehaviour
	{
		private const int POINTS_PER_HIT = 10;

		public int currentPoints { get; private set; }

		void OnEnable()
		{
			TerrainItem.OnTerrainItemHit += HandleOnTerrainItemHit;
			GameController.OnGameEnd += HandleOnGameEnd;
		}

		void OnDisable()
		{
			TerrainItem.OnTerrainItemHit -= HandleOnTerrainItemHit;
			GameController.OnGameEnd -= HandleOnGameEnd;
		}

		void HandleOnTerrainItemHit(TerrainItem item)
		{
			currentPoints += (int)(POINTS_PER_HIT * MyPrefs.GetSelectedPointsMultiplyer());
		}

		void HandleOnGameEnd(GameController controller)
		{
			MyPrefs.SetTotalXpPoints(MyPrefs.GetTotalXpPoints() + currentPoints);
		}
	}
}
