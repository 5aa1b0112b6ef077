/*
 * Wraps Unity PlayerPrefs in typed get/set pairs, one pair per fixed key. Each getter supplies its
 * own default when a key is missing: 0 for the integers and extra time, 1 for the points
 * multiplier. Bool values are stored as integers through SetBool and GetBool.
 */
using UnityEngine;

namespace RALSALIO
{
	public static class MyPrefs 
	{
		/// <summary>
		/// These strings are the persisted identifiers. Renaming one leaves earlier saved values
		/// under the old key, where they are no longer read.
		/// </summary>
		private const string PREFS_HEALTH_UPGRADE = "PREFS_HEALTH_UPGRADE2"; 
		private const string PREFS_SPEED_UPGRADE = "PREFS_SPEED_UPGRADE2"; 
		private const string PREFS_ENEMY_RANGE = "PREFS_ENEMY_RANGE2";
		private const string PREFS_XP_POINTS = "XP_Points_PREFS"; 
		private const string IsMyGameAlreadyRatedPREFS = "IsMyGameAlreadyRatedPREFS";

		private const string SelectedCharacterPREFS ="SelectedCharacterPREFS";
		private const string SelectedPointsMultiplyerPREFS ="SelectedPointsMultiplyerPREFS";
		private const string ExtraTimePREFS = "ExtraTimePREFS";

		public static void SetSelectedCharacter(int characterNumber)
		{
			PlayerPrefs.SetInt(SelectedCharacterPREFS, characterNumber);
		}
		public static int GetSelectedCharacter()
		{
			return PlayerPrefs.GetInt(SelectedCharacterPREFS, 0);
		}
		public static void SetEnemyRangeUpgrade(int value)
		{
			PlayerPrefs.SetInt(PREFS_ENEMY_RANGE, value);
		}
		public static int GetEnemyRangeUpgrade()
		{
			return PlayerPrefs.GetInt(PREFS_ENEMY_RANGE, 0);
		}
		public static void SetHealthUpgrade(int value)
		{
			PlayerPrefs.SetInt (PREFS_HEALTH_UPGRADE, value);
		}
		public static int GetHealthUpgrade()
		{
			return PlayerPrefs.GetInt (PREFS_HEALTH_UPGRADE, 0);
		}
		public static void SetSpeedUpgrade(int value)
		{
			PlayerPrefs.SetInt (PREFS_SPEED_UPGRADE, value);
		}
		public static int GetSpeedUpgrade()
		{
			return PlayerPrefs.GetInt (PREFS_SPEED_UPGRADE, 0);
		}
		public static void SetSelectedPointsMultiplyer(float val)
		{
			PlayerPrefs.SetFloat (SelectedPointsMultiplyerPREFS, val);
		}
		public static float GetSelectedPointsMultiplyer()
		{
			// Defaults to 1 so an unset multiplier leaves points unchanged.
			return PlayerPrefs.GetFloat (SelectedPointsMultiplyerPREFS, 1);
		}
		public static void SetExtraTime(float val)
		{
			PlayerPrefs.SetFloat (ExtraTimePREFS, val);
		}
		public static float GetExtraTime()
		{
			return PlayerPrefs.GetFloat (ExtraTimePREFS, 0);
		}
		public static void SetTotalXpPoints(int points)
		{
			PlayerPrefs.SetInt (PREFS_XP_POINTS, points);
		}
		public static int GetTotalXpPoints()
		{
			return PlayerPrefs.GetInt (PREFS_XP_POINTS, 0);
		}

		public static void SetIsMyGameAlreadyRated(bool rated)
		{
			SetBool (IsMyGameAlreadyRatedPREFS, rated);
		}
		public static bool IsMyGameAlreadyRated()
		{
			return GetBool (IsMyGameAlreadyRatedPREFS, false);
		}

		public static void SetBool(string key, bool val)
		{
			PlayerPrefs.SetInt (key, val ? 1 : 0);
		}
		/// <summary>
		/// A stored value of -1 counts as missing, so the caller's default is returned for -1 or an
		/// absent key. Any other stored integer except 1 reads as false, for example 2 gives false.
		/// </summary>
		public static bool GetBool(string key, bool defaultVal)
		{
			int val = PlayerPrefs.GetInt (key, -1);

			if (val == -1)
				return defaultVal;

			return val == 1;
		}



	}
}
