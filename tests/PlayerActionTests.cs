/*
 * Each test drives the game through a Session by feeding it newline-separated commands such as
 * tap, toggle, slide, move, hit, enter, shoot and wait. It then checks the text that Run returns:
 * the look listing of the screen tree and the sound, ad, analytics, social, anim and scene lines
 * logged along the way. Some tests also read state directly through MyPrefs, Level, AudioListener,
 * the scene's TimeController or object transforms. Every test builds its Session first and only
 * then sets prefs or levels.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using RALSALIO;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// One test for each thing a player does, driven by typed commands as a player would.
	/// </summary>
	public class PlayerActionTests
	{
		/// <summary>
		/// Seconds left on the level clock, read from the scene's TimeController. It is called only
		/// after Session.IntoLevel has loaded a level.
		/// </summary>
		static float Clock()
		{
			return UnityEngine.Object.FindObjectOfType<TimeController>().currentTime;
		}

		[Fact]
		public void MainMenuPlaysMusicShowsBannerXpAndWorldRank()
		{
			// The first Session is built on the temp file before the XP is set and saved. The
			// checks then run in a second Session on the same file, so the menu is seen at a start
			// where saved XP is already present.
			string file = Path.GetTempFileName();
			new Session(file);
			MyPrefs.SetTotalXpPoints(1500);
			PlayerPrefs.Save();
			Session s = new Session(file);
			File.Delete(file);
			string seen = s.Run("look");
			Assert.Contains("sound: play looped MenuBackhroundClip", seen);
			Assert.Contains("ad: banner shown", seen);
			Assert.Contains("XpPoints [tap] \"1500\"", seen);
			Assert.Contains("WorldRank [tap] \"World Rank: --\"", seen);
			// The rank shows "--" until a score is reported. After the report, the test waits 7
			// seconds before looking again and expects rank 1, because the Social stub's
			// leaderboard gives rank 1 to any board that holds a score.
			LeaderBoardController.Instance.ReportXpPointsScore(1500);
			Assert.Contains("WorldRank [tap] \"World Rank: <color=#00A2EDFF>1</color>\"", s.Run("wait 7\nlook"));
		}

		[Fact]
		public void SettingsSaveAndApplyQualitySoundMusicAndVolume()
		{
			Session s = new Session();
			// Low quality gives 864x486, the Low row of the resolution check in RuleTests. Music
			// off stops the looped menu clip. The volume is checked on AudioListener itself rather
			// than in the listing.
			string seen = s.Run("tap Settings\ntoggle Low on\ntoggle Music off\nslide Volume 0.5\ntoggle Sound off\ntap Close\nlook");
			Assert.Contains("sound: stop MenuBackhroundClip", seen);
			Assert.Contains("screen: 864x486", seen);
			Assert.Contains("[MainMenuScreen(Clone)]", seen);
			Assert.Equal(0.5f, AudioListener.volume);
			// Reopening Settings shows that the dialog reads the saved choices back. Because Sound
			// is now off, the tap that reopens it must log no ButtonClip.
			seen = s.Run("tap Settings\nlook");
			Assert.Contains("High off", seen);
			Assert.Contains("Low on", seen);
			Assert.Contains("Sound off", seen);
			Assert.Contains("Music off", seen);
			Assert.Contains("Volume 0.50", seen);
			Assert.DoesNotContain("ButtonClip", seen);
		}

		[Fact]
		public void StoryLevelPickerShowsPagesOpenLevelsStarsAndUnlocksByVideo()
		{
			Session s = new Session();
			// Two stars are saved for level 0, so entry 0 lists Star0 and Star1, and entry 1 is
			// still locked. Each entry displays its level plus one, so entry 0 shows number 1.
			Level.setStarsAchieved(0, 2);
			string seen = s.Run("tap Story\nlook");
			Assert.Contains("Number \"1\"\n      Stars\n        Star0\n        Star1\n    1 [tap]\n      Holder LevelLocked", seen);
			// Tapping the locked entry 1 and accepting plays a rewarded video. That opens the
			// level: it now shows LevelOpen with number 2, and Level reports level 1 as cleared.
			seen = s.Run("tap 1\ntap Okay\nlook");
			Assert.Contains("ad: rewarded video shown", seen);
			Assert.Contains("Holder LevelOpen\n        Number \"2\"", seen);
			Assert.True(Level.isLevelCleared(1));
			// Page two holds three entries, as the paging test in RuleTests shows. All three are
			// locked here, because only levels 0 and 1 are open.
			seen = s.Run("tap Next\nlook");
			Assert.Contains("Prev [tap]", seen);
			Assert.Equal(3, Regex.Matches(seen, @"^    \d+ \[tap\]\n      Holder LevelLocked", RegexOptions.Multiline).Count);
		}

		[Fact]
		public void UpgradeScreenBuysUpgradesWithXpAndPlayLoadsTheLevel()
		{
			Session s = new Session();
			// 3200 XP buys one level each of health, speed and range at 1000 apiece: 3200 - 3 ×
			// 1000 = 200. The listing shows 200 and each upgrade at 1/3, and the prefs agree.
			MyPrefs.SetTotalXpPoints(3200);
			string seen = s.Run("tap Story\ntap 0\ntap Health\ntap Speed\ntap Range\nlook");
			Assert.Contains("XpPoints \"200\"\n  HealthLevel \"1/3\"\n  Health [tap]\n  SpeedLevel \"1/3\"\n  Speed [tap]\n  RangeLevel \"1/3\"", seen);
			Assert.Equal(200, MyPrefs.GetTotalXpPoints());
			Assert.Equal(new[] { 1, 1, 1 }, new[] { MyPrefs.GetHealthUpgrade(), MyPrefs.GetSpeedUpgrade(), MyPrefs.GetEnemyRangeUpgrade() });
			// Play shows the loading text at once. After a second, the game scene is loaded with
			// level 0's objective of 5 boxes.
			seen = s.Run("tap Play\nlook\nwait 1\nlook");
			Assert.Contains("Description \"Loading ......\"", seen);
			Assert.Contains("scene: GameScene", seen);
			Assert.Contains("Objective \"Destroy <color=#00A2EDFF>5 Boxs</color>!\"", seen);
		}

		[Fact]
		public void FreeModeUnlocksFiveSecondsAfterRatingAndHasNoTargets()
		{
			Session s = new Session();
			// Accepting the rating opens the rate page, but free mode unlocks only 5 seconds
			// later. At 3 seconds the unlock message is absent, and after 2 more seconds it shows,
			// with the rated flag saved.
			string seen = s.Run("tap Free\ntap Okay\nwait 3\nlook");
			Assert.Contains("rate: open rate page", seen);
			Assert.DoesNotContain("Free mode unlocked", seen);
			Assert.Contains("Description \"Congratulations! Free mode unlocked. Now you can play free mode.\"", s.Run("wait 2\nlook"));
			Assert.True(MyPrefs.IsMyGameAlreadyRated());
			// In free mode, a box hit still plays its clip but counts toward no target. The
			// counter reads 0/0, no target clip plays, and the save-point effect object is absent.
			seen = s.Run("tap Okay\ntap Free\ntap Play\nwait 1\ntap Okay\nhit Box1\nlook");
			Assert.Contains("analytics: mode_played value=free", seen);
			Assert.Contains("BoxHitClip", seen);
			Assert.DoesNotContain("TargetAchievedClip", seen);
			Assert.Contains("Targets \"0/0\"", seen);
			Assert.Null(Session.Find("M_3D_Savepoint_01"));
		}

		[Fact]
		public void RemoveAdsGetsTheStoresUnpaidAnswerAndRestoreSaysSo()
		{
			Session s = new Session();
			// The store answers without payment, so the dialog reports failure and the NoAds
			// button still reads RemoveAds. Restore then reports success even though nothing was
			// bought, and ads stay on.
			string seen = s.Run("tap NoAds\ntap Okay\nlook");
			Assert.Contains("store: purchase failed", seen);
			Assert.Contains("Description \"The store could not take the payment. Please try again later.\"", seen);
			Assert.Contains("NoAds [tap] RemoveAds", seen);
			seen = s.Run("tap Okay\ntap Restore\ntap Okay\nlook");
			Assert.Contains("Description \"Restore purchases successful\"", seen);
			Assert.False(InventoryController.isRemoveAdsUnLocked());
		}

		[Fact]
		public void WorldRankXpInfoAndLeaderboard()
		{
			Session s = new Session();
			// A reported 700 makes the rank dialog ask for more play. Its Okay, like the
			// Leaderboard button later, prints the Social stub's board listing with 700.
			LeaderBoardController.Instance.ReportXpPointsScore(700);
			Assert.Contains("Play more to improve your world rank.\"", s.Run("tap WorldRank\nlook"));
			Assert.Contains("leaderboard_xp_points: 700", s.Run("tap Okay"));
			Assert.Contains("Description \"Use these points to upgrade your character.\"", s.Run("tap XpPoints\nlook"));
			Assert.Contains("leaderboard_xp_points: 700", s.Run("tap Okay\ntap Leaderboard"));
		}

		[Fact]
		public void FeedbackPromptsRatingAndMoreGamesShowsApps()
		{
			Session s = new Session();
			// Each button's own effect line is logged just before its analytics event.
			Assert.Contains("rate: prompt to rate the app\nanalytics: button_feed_back value=yes", s.Run("tap Feedback"));
			Assert.Contains("ad: more apps shown\nanalytics: button_more_apps value=yes", s.Run("tap MoreGames"));
		}

		[Fact]
		public void ObjectiveScreenComesBeforeAStoryLevelAndOkayStartsIt()
		{
			Session s = new Session();
			// While the objective screen is up, the clock stays at the full 60 seconds even after
			// 3 seconds. After Okay and 2 more seconds it reads between 57 and 59.
			string seen = s.Run(Session.IntoLevel + "\nwait 3\nlook");
			Assert.Contains("Objective \"Destroy <color=#00A2EDFF>5 Boxs</color>!\"", seen);
			Assert.Contains("Box(Clone)", seen);
			Assert.Equal(60f, Clock());
			seen = s.Run("tap Okay\nwait 2\nlook");
			Assert.DoesNotContain("[ObjectiveScreen", seen);
			Assert.InRange(Clock(), 57f, 59f);
		}

		[Fact]
		public void PlayDrivesTheDinosaurIntoItemsWithTheirEffects()
		{
			Session s = new Session();
			// Moving forward for 2 seconds and then stopping must carry the dinosaur 20 to 40
			// units along z. Each hit then logs its item's clip.
			string seen = s.Run(Session.IntoLevel + "\ntap Okay\nmove 0 1\nwait 2\nmove 0 0\nhit Box1\nhit Person1\nhit Soldier1\nhit Hydrant1\nhit Car1\nhit GasCan1\nenter Tree1\nlook");
			Assert.InRange(Session.Find("Dinosaur").transform.position.z, 20f, 40f);
			foreach (string clip in new[] { "BoxHitClip", "MetalHitClip1", "ScreamSoundClip", "WaterHitClip", "ExplosionClip" })
			{
				Assert.Contains("play once " + clip, seen);
			}
			// Person and soldier hits log that item's own animation just before the dinosaur's
			// Attack. The car is left stopped, the gas can is destroyed, and entering a tree wakes
			// its physics until the dinosaur exits.
			Assert.Contains("anim: Person1 Die\nanim: Dinosaur Attack", seen);
			Assert.Contains("anim: Soldier1 Running\nanim: Dinosaur Attack", seen);
			Assert.Contains("effect M_3D_WaterMagic_01(Clone)", seen);
			Assert.Contains("effect M_3D_FireMagic_03(Clone)", seen);
			Assert.Matches(@"Car1 at \S+ \S+ \S+, stopped", seen);
			Assert.Null(Session.Find("GasCan1"));
			Assert.Contains("Tree1 physics awake", seen);
			Assert.DoesNotContain("Tree1 physics awake", s.Run("exit Tree1\nlook"));
		}

		[Fact]
		public void TargetsCounterCountsAndAllTargetsEndTheLevel()
		{
			Session s = new Session();
			// One box of five gives the counter 1/5 and a bar fill of 1 / 5 = 0.20, and the target
			// clip plays.
			string seen = s.Run(Session.IntoLevel + "\ntap Okay\nhit Box1\nlook");
			Assert.Contains("play once TargetAchievedClip", seen);
			Assert.Contains("Targets \"1/5\"\n  TargetsBar fill 0.20", seen);
			// Four boxes and 3 seconds still show no game-over dialog. The fifth box and 3 seconds
			// bring it up, with the fill at 1.00.
			seen = s.Run("hit Box2\nhit Box3\nhit Box4\nwait 3\nlook");
			Assert.Contains("Targets \"4/5\"", seen);
			Assert.DoesNotContain("[GameOverDialogue]", seen);
			seen = s.Run("hit Box5\nwait 3\nlook");
			Assert.Contains("Targets \"5/5\"\n  TargetsBar fill 1.00", seen);
			Assert.Contains("[GameOverDialogue]", seen);
		}

		[Fact]
		public void ClockCountsDownARewardedVideoAdds20SecondsAndTimeOverEndsTheGame()
		{
			Session s = new Session();
			// Ten seconds of play leave between 51 and 53 of the 60 seconds.
			s.Run(Session.IntoLevel + "\ntap Okay\nwait 10");
			Assert.InRange(Clock(), 51f, 53f);
			// After 60 more seconds the clock stands near 10 with the extra-time offer on screen,
			// so it does not run on while the offer shows.
			string seen = s.Run("wait 60\nlook");
			Assert.Contains("Time is running out! Watch a short video clip and get <color=#00A2EDFF>20 MORE SECONDS</color>?", seen);
			Assert.InRange(Clock(), 9.5f, 10f);
			// Accepting the video adds 20 seconds, taking the clock from about 10 to between 29
			// and 30.
			Assert.Contains("ad: rewarded video shown", s.Run("tap Okay"));
			Assert.InRange(Clock(), 29f, 30f);
			// With no video available, the second run-out ends the level: after 45 seconds the
			// timer shows 0 and the failed title appears.
			AdController.rewardedVideoAvailable = false;
			seen = s.Run("wait 45\nlook");
			Assert.Contains("Title \"Level Failed! Try Later!\"", seen);
			Assert.Contains("Timer \"Time: 0\"", seen);
			Assert.Contains("scene: MainMenuScene", s.Run("tap Home\nwait 1"));
		}

		[Fact]
		public void GuardInRangeShootsAndDeathEndsTheGameWithUpgradedHealth()
		{
			Session s = new Session();
			MyPrefs.SetHealthUpgrade(1);
			// Health upgrade 1 is set. The shot fired before entering the soldier's range plays
			// nothing, so exactly one shot hits, and it leaves the health fill at 0.92.
			string seen = s.Run(Session.IntoLevel + "\ntap Okay\nshoot Soldier1\nenter Soldier1\nshoot Soldier1\nlook");
			Assert.Single(Regex.Matches(seen, "play GunShotClip on Soldier1"));
			Assert.Single(Regex.Matches(seen, "anim: Dinosaur Hurt"));
			Assert.Contains("HealthBar fill 0.92", seen);
			// The fill drops 0.08 per hit, so 12 hits leave 0.04 and the dinosaur lives. The 13th
			// hit empties the bar, plays Die and fails the level.
			seen = s.Run(string.Concat(Enumerable.Repeat("shoot Soldier1\n", 11)) + "look");
			Assert.DoesNotContain("Dinosaur Die", seen);
			seen = s.Run("shoot Soldier1\nwait 5\nlook");
			Assert.Contains("anim: Dinosaur Die", seen);
			Assert.Contains("HealthBar fill 0.00", seen);
			Assert.Contains("Title \"Level Failed! Try Later!\"", seen);
		}

		[Fact]
		public void PauseResumesShowsObjectivesSettingsRestartsAndGoesToTheMainMenu()
		{
			Session s = new Session();
			Assert.Contains("[PauseDialogue(Clone)]", s.Run(Session.IntoLevel + "\ntap Okay\ntap Pause\nlook"));
			// Pause freezes the clock for 3 seconds. Each way back (Resume, Okay from Objectives,
			// Close from Settings) must start the clock again, which shows as the clock going
			// below its paused value.
			float paused = Clock();
			s.Run("wait 3");
			Assert.Equal(paused, Clock());
			s.Run("tap Resume");
			Assert.True(Clock() < paused);
			Assert.Contains("[ObjectiveScreen(Clone)]", s.Run("tap Pause\ntap Objectives\nlook"));
			paused = Clock();
			s.Run("tap Okay");
			Assert.True(Clock() < paused);
			Assert.Contains("[SettingsDialogue(Clone)]", s.Run("tap Pause\ntap Settings\nlook"));
			paused = Clock();
			s.Run("tap Close");
			Assert.True(Clock() < paused);
			// Restart reloads the game scene with the clock back at the full 60 seconds.
			Assert.Contains("scene: GameScene", s.Run("tap Pause\ntap Restart\nwait 1"));
			Assert.Equal(60f, Clock());
			Assert.Contains("scene: MainMenuScene", s.Run("tap Okay\ntap Pause\ntap MainMenu\nwait 1"));
		}

		[Fact]
		public void GameOverShowsStarsOpensTheNextLevelSavesAndReportsXp()
		{
			Session s = new Session();
			// Hitting all 5 boxes clears level 0 with 3 stars, opens level 1, saves and reports 50
			// XP, and shows the fireworks. Next then loads level 1, whose objective is 5 trees.
			string seen = s.Run(Session.IntoLevel + "\ntap Okay\n" + Session.Hits("Box", 5) + "\nwait 8\nlook");
			Assert.Contains("Title \"Congratulations! Level Cleared!\"", seen);
			Assert.Contains("Stars\n    Star0\n    Star1\n    Star2\n  Home [tap]\n  Restart [tap]\n  Next [tap]\n  Leaderboard [tap]", seen);
			Assert.Contains("social: reported 50 to leaderboard_xp_points", seen);
			Assert.True(Session.Find("Fireworks").activeSelf);
			Assert.True(Level.isLevelCleared(1));
			Assert.Equal(3, Level.getStarsAchieved(0));
			Assert.Equal(50, MyPrefs.GetTotalXpPoints());
			Assert.Contains("leaderboard_xp_points: 50", s.Run("tap Leaderboard"));
			seen = s.Run("tap Next\nwait 1\nlook");
			Assert.Contains("scene: GameScene", seen);
			Assert.Contains("Objective \"Destroy <color=#00A2EDFF>5 Trees</color>!\"", seen);
		}

		[Fact]
		public void SoundEffectsPauseAndResumeWithTheGameMuteWithSoundOffAndVehiclesSound()
		{
			Session s = new Session();
			// Within 5 seconds the ambience loops and either a train or an airplane plays once.
			// While paused, the ambience is paused and no vehicle plays for 40 seconds. With Sound
			// off, the ambience restarts muted and a box hit is silent.
			string seen = s.Run(Session.IntoLevel + "\ntap Okay\nwait 5");
			Assert.Contains("sound: play looped CityAmbienceClip on CityAmbience", seen);
			Assert.Matches("play once (TrainClip|AirplaneClip)", seen);
			seen = s.Run("tap Pause\nwait 40");
			Assert.Contains("sound: pause CityAmbienceClip on CityAmbience", seen);
			Assert.DoesNotMatch("TrainClip|AirplaneClip", seen);
			seen = s.Run("tap Settings\ntoggle Sound off\ntap Close\nhit Box1");
			Assert.Contains("sound: play looped CityAmbienceClip (muted) on CityAmbience", seen);
			Assert.DoesNotContain("BoxHitClip", seen);
		}

		[Fact]
		public void TrafficStartsPausesResumesAndStopsWithTheGame()
		{
			Session s = new Session();
			// The car must stay put before Okay, while paused, and after all 5 boxes end the
			// level. It must move between those times.
			s.Run(Session.IntoLevel);
			Transform car = Session.Find("Car1").transform;
			Vector3 at = car.position;
			s.Run("wait 2");
			Assert.Equal(at, car.position);
			s.Run("tap Okay\nwait 1");
			Assert.NotEqual(at, car.position);
			s.Run("tap Pause");
			at = car.position;
			s.Run("wait 2");
			Assert.Equal(at, car.position);
			s.Run("tap Resume");
			Assert.NotEqual(at, car.position);
			s.Run(Session.Hits("Box", 5));
			at = car.position;
			s.Run("wait 2");
			Assert.Equal(at, car.position);
		}

		[Fact]
		public void CameraFollowsTheDinosaur()
		{
			Session s = new Session();
			// After a forward run, a turn and 3 seconds of rest, the camera must sit 10 units
			// behind the dinosaur along its facing, within 0.5 on x and z, at a height near 5.
			s.Run(Session.IntoLevel + "\ntap Okay\nmove 0 1\nwait 2\nmove 1 1\nwait 1\nmove 0 0\nwait 3");
			Transform dinosaur = Session.Find("Dinosaur").transform;
			Vector3 behind = dinosaur.position - dinosaur.forward * 10;
			Vector3 camera = Camera.main.transform.position;
			Assert.True(dinosaur.position.z > 10);
			Assert.InRange(camera.x, behind.x - 0.5f, behind.x + 0.5f);
			Assert.InRange(camera.z, behind.z - 0.5f, behind.z + 0.5f);
			Assert.InRange(camera.y, 4.9f, 5.1f);
		}

		[Fact]
		public void SkyThemeSetsSkyboxLightFogAndAmbientColour()
		{
			Session s = new Session();
			s.Run(Session.IntoLevel);
			// The skybox name ends in the theme digit, and only 2 or 3 is expected. Of the four
			// lights, only the one at that index is active. The fog and ambient colours then
			// depend on which theme was chosen.
			int theme = RenderSettings.skybox.name.Last() - '0';
			Assert.InRange(theme, 2, 3);
			for (int i = 0; i < 4; i++)
			{
				Assert.Equal(i == theme, UnityEngine.Object.FindObjectOfType<SkyboxSwitcher>().m_LightList[i].gameObject.activeSelf);
			}
			Assert.True(RenderSettings.fog);
			Assert.Equal(theme == 2 ? new Color(110f / 255f, 180f / 255f, 1f, 1) : new Color(90f / 255f, 210f / 255f, 1f, 1), RenderSettings.fogColor);
			Assert.Equal(theme == 2 ? new Color(160f / 255f, 180f / 255f, 180f / 255f, 1) : new Color(180f / 255f, 180f / 255f, 180f / 255f, 1), RenderSettings.ambientLight);
		}

		[Fact]
		public void AnalyticsLogButtonsModeLevelEndVideoAndRating()
		{
			Session s = new Session();
			// Running out of time while in story mode logs mode_played story. Closing the
			// extra-time offer logs the video as refused, then the rating prompt, then a failed
			// level_ended with 0 time left and 0 stars. Closing the prompt logs its answer.
			Assert.Contains("analytics: mode_played value=story", s.Run(Session.IntoLevel + "\ntap Okay\nwait 70"));
			string seen = s.Run("tap Close\nwait 20");
			Assert.Contains("analytics: rewarded_video_for_extra_time value=no", seen);
			Assert.Contains("analytics: rate_app_shown value=yes", seen);
			Assert.Contains("analytics: level_ended number=0, value=failed, time_remaining_percentage=0, stars=0", seen);
			Assert.Contains("analytics: rate_app_result value=no", s.Run("tap Close"));
			Assert.Contains("analytics: button_restart_level value=yes", s.Run("tap Restart"));
		}

		[Fact]
		public void SavedProgressSurvivesARestart()
		{
			string file = Path.GetTempFileName();
			Session s = new Session(file);
			MyPrefs.SetTotalXpPoints(2500);
			Level.setStarsAchieved(0, 3);
			// The starting 2500 XP pays for one health level, leaving 1500. Level 1 is opened by
			// video. Low quality and Sound off are chosen. All of this is saved to the file for
			// the next Session.
			s.Run("tap Settings\ntoggle Low on\ntoggle Sound off\ntap Close\ntap Story\ntap 1\ntap Okay\ntap 0\ntap Health");
			PlayerPrefs.Save();
			s = new Session(file);
			File.Delete(file);
			// The new Session must show 1500 XP, the saved settings, level 0's three stars, level
			// 1 open as number 2, and health at 1/3.
			string seen = s.Run("look\ntap Settings\nlook\ntap Close\ntap Story\nlook\ntap 0\nlook");
			Assert.Contains("XpPoints [tap] \"1500\"", seen);
			Assert.Contains("Low on", seen);
			Assert.Contains("Sound off", seen);
			Assert.Contains("Star2\n    1 [tap]\n      Holder LevelOpen\n        Number \"2\"", seen);
			Assert.Contains("HealthLevel \"1/3\"", seen);
		}
	}
}
