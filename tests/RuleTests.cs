/*
 * Checks one rule of the game at a time. Most tests build a Session, move it into a level where
 * needed, and then call the game's classes directly: Level, MyPrefs, SettingsDialogue,
 * PlayerHealth, InventoryController and the scene's controllers. Two tests add counters to the
 * static events OnTimerOver and OnTargetsCompleted, and each removes its counter in a finally
 * block, so a failed assert leaves no handler on the static event.
 */
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using RALSALIO;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The rules the player's actions rest on, related cases grouped in one test each.
	/// </summary>
	public class RuleTests
	{
		static T Find<T>() where T : UnityEngine.Object
		{
			return UnityEngine.Object.FindObjectOfType<T>();
		}

		[Fact]
		public void LevelZeroIsAlwaysOpenAndStarsAreKeptPerLevel()
		{
			new Session();
			// Level 0 is open with nothing saved. Stars default to 0 and are kept per level:
			// saving 2 for level 3 leaves level 4 at 0.
			Assert.True(Level.isLevelCleared(0));
			Assert.False(Level.isLevelCleared(1));
			Level.setLevelCleared(1);
			Assert.True(Level.isLevelCleared(1));
			Assert.Equal(0, Level.getStarsAchieved(3));
			Level.setStarsAchieved(3, 2);
			Assert.Equal(2, Level.getStarsAchieved(3));
			Assert.Equal(0, Level.getStarsAchieved(4));
		}

		[Fact]
		public void MyPrefsGetBoolGivesTheDefaultOnlyWhenNothingIsSaved()
		{
			new Session();
			// Only a stored 1 reads as true. A stored 2 reads false even with a true default, so
			// the default applies only when the key is absent.
			Assert.True(MyPrefs.GetBool("flag", true));
			Assert.False(MyPrefs.GetBool("flag", false));
			MyPrefs.SetBool("flag", false);
			Assert.False(MyPrefs.GetBool("flag", true));
			PlayerPrefs.SetInt("flag", 2);
			Assert.False(MyPrefs.GetBool("flag", true));
			MyPrefs.SetBool("flag", true);
			Assert.True(MyPrefs.GetBool("flag", false));
		}

		[Fact]
		public void SavedVisualQualityScalesTheNativeResolution()
		{
			new Session();
			// With nothing saved, High is the default. Low scales 1920x1080 by 0.45 to 864x486,
			// Medium scales it by 0.8 to 1536x864, and High keeps it. A stored value of 7, which
			// is no quality, reads back as High.
			Assert.Equal(Visual_Quality.High, SettingsDialogue.getSavedVisualQuality());
			SettingsDialogue.SetVisualQuality(Visual_Quality.Low);
			Assert.Equal(Visual_Quality.Low, SettingsDialogue.getSavedVisualQuality());
			Assert.Equal(new[] { 864, 486 }, new[] { Screen.width, Screen.height });
			SettingsDialogue.SetVisualQuality(Visual_Quality.Medium);
			Assert.Equal(Visual_Quality.Medium, SettingsDialogue.getSavedVisualQuality());
			Assert.Equal(new[] { 1536, 864 }, new[] { Screen.width, Screen.height });
			SettingsDialogue.SetVisualQuality(Visual_Quality.High);
			Assert.Equal(new[] { 1920, 1080 }, new[] { Screen.width, Screen.height });
			PlayerPrefs.SetInt("PREFS_Visual_Quality", 7);
			Assert.Equal(Visual_Quality.High, SettingsDialogue.getSavedVisualQuality());
		}

		/// <summary>
		/// The game controller is switched off so that the game does not end: only the clock runs.
		/// </summary>
		[Fact]
		public void TimerOverFiresOnceAndExtraTimeRearmsIt()
		{
			Session s = new Session();
			// The video is switched off so that no extra-time offer comes between the run-outs.
			AdController.rewardedVideoAvailable = false;
			s.Run(Session.IntoLevel + "\ntap Okay");
			Find<GameController>().enabled = false;
			TimeController clock = Find<TimeController>();
			int fired = 0;
			System.Action<TimeController> count = timer => fired++;
			TimeController.OnTimerOver += count;
			try
			{
				// After 85 seconds, well past the 60, the event has fired once. AddExtraTime sets
				// the clock to 19 to 20 seconds. The rearmed timer has not fired after 20 more
				// seconds but has after 30.
				s.Run("wait 85");
				Assert.Equal(1, fired);
				clock.AddExtraTime();
				Assert.InRange(clock.currentTime, 19f, 20f);
				s.Run("wait 20");
				Assert.Equal(1, fired);
				s.Run("wait 10");
				Assert.Equal(2, fired);
			}
			finally
			{
				TimeController.OnTimerOver -= count;
			}
		}

		[Fact]
		public void TargetsCountOnlyTheLevelsItemTypeAndCompleteOnce()
		{
			Session s = new Session();
			s.Run(Session.IntoLevel + "\ntap Okay");
			TargetsController targets = Find<TargetsController>();
			int completed = 0;
			System.Action<TargetsController> count = t => completed++;
			TargetsController.OnTargetsCompleted += count;
			try
			{
				// Trees, a trash can and a gas can are not level 0's boxes, so the count stays 0.
				// Five boxes complete the targets once, and further hits of other items do not
				// complete them again.
				s.Run("hit Tree1\nhit TrashCan1\nhit GasCan1");
				Assert.Equal(0, targets.currentTargets);
				s.Run(Session.Hits("Box", 5));
				Assert.Equal(5, targets.currentTargets);
				Assert.Equal(1, completed);
				s.Run("hit Tree2\nhit MailBox1");
				Assert.Equal(1, completed);
			}
			finally
			{
				TargetsController.OnTargetsCompleted -= count;
			}
		}

		/// <summary>
		/// Five hits of other items give the XP star; the dinosaur then dies with time left, so
		/// story shows time and XP stars, targets missed: failed, and so logged.
		/// Free mode gives the third star for time and XP and clears, saving no level's stars.
		/// </summary>
		[Fact]
		public void GameOverStarsAndClearingInStoryAndFreeModeAndTheLevelEndedStatus()
		{
			Session s = new Session();
			s.Run(Session.IntoLevel + "\ntap Okay\n" + Session.Hits("Tree", 5));
			// Die is called directly while the 5 boxes are still missed. Level 0 keeps the 2 stars
			// although the level failed, and level 1 stays closed.
			Find<GameController>().Die();
			string seen = s.Run("wait 6\nlook");
			Assert.Contains("Title \"Level Failed! Try Later!\"", seen);
			Assert.Contains("Stars\n    Star0\n    Star1\n  Home", seen);
			Assert.Contains("analytics: level_ended number=0, value=failed, time_remaining_percentage=", seen);
			// The level_ended line is cut out with a regex so that only its end, the stars field,
			// is checked.
			Assert.EndsWith(", stars=2", Regex.Match(seen, "level_ended.*").Value);
			Assert.Equal(2, Level.getStarsAchieved(0));
			Assert.False(Level.isLevelCleared(1));

			s = new Session();
			// The game is marked rated beforehand, so Free leads straight to Play without the
			// rating step.
			MyPrefs.SetIsMyGameAlreadyRated(true);
			s.Run("tap Free\ntap Play\nwait 1\ntap Okay\n" + Session.Hits("Tree", 5));
			Find<GameController>().Die();
			seen = s.Run("wait 8\nlook");
			Assert.Contains("Title \"Congratulations! Level Cleared!\"", seen);
			Assert.Contains("Stars\n    Star0\n    Star1\n    Star2\n  Home [tap]\n  Restart [tap]\n  Leaderboard [tap]", seen);
			Assert.DoesNotContain("TargetsRow", seen);
			Assert.DoesNotContain("level_ended", seen);
			Assert.Equal(0, Level.getStarsAchieved(0));
			Assert.False(Level.isLevelCleared(1));
		}

		[Fact]
		public void LevelPickerNumbersPagesOfTwelveAndEndsAfterTheLastPage()
		{
			Session s = new Session();
			// Page two's entry i is level 12 + i, so entry 2 is level 14, shown as number 15. Only
			// entries 0 to 2 are listed there, and Next past it shows the coming-soon text.
			Level.setLevelCleared(14);
			string seen = s.Run("tap Story\ntap Next\nlook");
			Assert.Equal(new[] { "0", "1", "2" }, Regex.Matches(seen, @"^    (\d+) \[tap\]", RegexOptions.Multiline).Select(m => m.Groups[1].Value));
			Assert.Contains("2 [tap]\n      Holder LevelOpen\n        Number \"15\"", seen);
			Assert.Contains("More Levels are COMING SOON ....", s.Run("tap Next\nlook"));
			// Tapping entry 2 opens the upgrade dialog with level 14 as the current level.
			Assert.Contains("[UpgradeDialog(Clone)]", s.Run("tap 2\nlook"));
			Assert.Equal(14, LevelController.Instance.CurrentLevel.levelNo);
		}

		[Fact]
		public void PlayerHealthDiesOnce()
		{
			Session s = new Session();
			s.Run(Session.IntoLevel + "\ntap Okay");
			PlayerHealth health = Find<PlayerHealth>();
			// Three hits of 60 take the starting 100 to -80, since health is not clamped at 0, yet
			// the death animation plays only once.
			health.TakeDamage(60);
			health.TakeDamage(60);
			health.TakeDamage(60);
			string seen = s.Run("wait 1");
			Assert.Equal(-80f, health.currentHealth);
			Assert.Single(Regex.Matches(seen, "anim: Dinosaur Die"));
		}

		[Fact]
		public void TerrainItemSoundByTypeAndWreckageRemovalByQuality()
		{
			Session s = new Session();
			s.Run(Session.IntoLevel + "\ntap Okay");
			// Each terrain item plays its own hit clip: the trash can, the sign board and Tree5
			// each log a different one.
			Assert.Contains("play once ContainerHitClip", s.Run("hit TrashCan1"));
			Assert.Contains("play once MetalHitClip2", s.Run("hit SignBoard1"));
			Assert.Contains("play once BrickWallHitClip", s.Run("hit Tree5"));
			int tree = 1;
			foreach (var removal in new[] { (Visual_Quality.Low, 2f), (Visual_Quality.Medium, 5f), (Visual_Quality.High, 10f) })
			{
				SettingsDialogue.SetVisualQuality(removal.Item1);
				// Each quality has its own wreckage removal time. The hit tree must still exist
				// after a wait 1.5 seconds short of that time and be gone after 1 more second. For
				// Low, the waits are 0.5 and then 1. The invariant culture writes the wait with a
				// decimal point.
				s.Run("hit Tree" + tree + "\nwait " + (removal.Item2 - 1.5f).ToString(CultureInfo.InvariantCulture));
				Assert.NotNull(Session.Find("Tree" + tree));
				s.Run("wait 1");
				Assert.Null(Session.Find("Tree" + tree++));
			}
		}

		[Fact]
		public void EnemyRangeShrinksWithTheRangeUpgrade()
		{
			foreach (int upgrade in new[] { 0, 2 })
			{
				Session s = new Session();
				MyPrefs.SetEnemyRangeUpgrade(upgrade);
				s.Run(Session.IntoLevel);
				// The soldier's first box collider is its range: 12 wide and deep with no upgrade
				// and 3 less per level, so upgrade 2 gives 12 - 3 × 2 = 6.
				Vector3 size = Session.Find("Soldier1").GetComponents<BoxCollider>()[0].size;
				Assert.Equal(new Vector3(12 - 3 * upgrade, 1, 12 - 3 * upgrade), size);
			}
		}

		[Fact]
		public void UpgradeCosts1000XpALevelUpToLevel3()
		{
			Session s = new Session();
			MyPrefs.SetTotalXpPoints(3500);
			// 3500 XP buys three health levels at 1000 each, leaving 500. A fourth tap reports the
			// top level, and a speed upgrade is refused because 1000 XP is needed, so speed stays
			// 0 and XP stays 500.
			string seen = s.Run("tap Story\ntap 0\ntap Health\ntap Health\ntap Health\nlook");
			Assert.Contains("XpPoints \"500\"\n  HealthLevel \"3/3\"", seen);
			Assert.Contains("Description \"Health is already at the <color=#00A2EDFF>TOP LEVEL</color>.\"", s.Run("tap Health\nlook"));
			Assert.Equal(3, MyPrefs.GetHealthUpgrade());
			Assert.Contains("Description \"You need <color=#00A2EDFF>1000 XP</color> for this upgrade. Play more to earn points.\"", s.Run("tap Okay\ntap Speed\nlook"));
			Assert.Equal(0, MyPrefs.GetSpeedUpgrade());
			Assert.Equal(500, MyPrefs.GetTotalXpPoints());
		}

		[Fact]
		public void NoAdsAndRestoreLogTheirOwnButtons()
		{
			Session s = new Session();
			// Each store button logs only its own analytics event.
			string seen = s.Run("tap NoAds");
			Assert.Contains("analytics: button_no_ads value=yes", seen);
			Assert.DoesNotContain("button_restore", seen);
			seen = s.Run("tap Close\ntap Restore");
			Assert.Contains("analytics: button_restore value=yes", seen);
			Assert.DoesNotContain("button_no_ads", seen);
		}

		[Fact]
		public void PurchaseCompletedByTheTestRemovesAdsAndAddsXp()
		{
			Session s = new Session();
			// Completing the purchase directly gives the success dialog and hides the banner. The
			// NoAds button is relabelled MoreApps, and MoreGames and Restore are gone. Total XP
			// becomes 20000, and the relabelled button then shows more apps.
			InventoryController.CompletePurchase(InventoryController.RemoveAdsProductId);
			string seen = s.Run("look");
			Assert.Contains("Description \"Ads removed succuessfuly\"", seen);
			Assert.Contains("ad: banner hidden", seen);
			Assert.Contains("NoAds [tap] MoreApps", seen);
			Assert.DoesNotContain("MoreGames [tap]", seen);
			Assert.DoesNotContain("Restore [tap]", seen);
			Assert.Equal(20000, MyPrefs.GetTotalXpPoints());
			Assert.Contains("ad: more apps shown", s.Run("tap NoAds"));
		}
	}
}
