using UnityEngine;

namespace RALSALIO
{
	/// <summary>
	/// One story level: destroy targetCount items of itemType within time seconds. targetName
	/// names the model under Resources "Models/" and the objective text.
	/// </summary>
	[System.Serializable]
	public class Level
	{
		private const string PREFS_LEVEL_CLEARED = "PREFS_LEVEL_CLEARED_";
		private const string PREFS_LEVEL_STARS = "PREFS_LEVEL_STARS_";

		public int levelNo;
		public string targetName;
		public int targetCount;
		public TerrainItemType itemType;
		public float time;

		public Level(int levelNo, string targetName, int targetCount, TerrainItemType itemType, float time)
		{
			this.levelNo = levelNo;
			this.targetName = targetName;
			this.targetCount = targetCount;
			this.itemType = itemType;
			this.time = time;
		}

		/// <summary>
		/// "Cleared" means open to play; the first level is always open.
		/// </summary>
		public static bool isLevelCleared(int levelNo)
		{
			if (levelNo == 0)
			{
				return true;
			}
			return MyPrefs.GetBool(PREFS_LEVEL_CLEARED + levelNo, false);
		}

		public static void setLevelCleared(int levelNo)
		{
			MyPrefs.SetBool(PREFS_LEVEL_CLEARED + levelNo, true);
		}

		public static int getStarsAchieved(int levelNo)
		{
			return PlayerPrefs.GetInt(PREFS_LEVEL_STARS + levelNo, 0);
		}

		public static void setStarsAchieved(int levelNo, int stars)
		{
			PlayerPrefs.SetInt(PREFS_LEVEL_STARS + levelNo, stars);
		}
	}
}
