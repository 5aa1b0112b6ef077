// What the game's prefabs hold, built as the editor would save them: each screen and dialog with
// the children, fields and button calls its script reads. Art is blank.
using RALSALIO;
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
	static class Prefabs
	{
		public static void Register()
		{
			Engine.Build(() =>
			{
				Engine.RegisterAsset("Prefabs/MainMenuScreen", MainMenu());
				Engine.RegisterAsset("Prefabs/SettingsDialogue", Settings());
				Engine.RegisterAsset("Prefabs/LevelSelectionDialogue", LevelSelection());
				Engine.RegisterAsset("Prefabs/UpgradeDialog", Upgrade());
				Engine.RegisterAsset("Prefabs/ObjectiveScreen", Objective());
				Engine.RegisterAsset("Prefabs/PauseDialogue", Pause());
				Engine.RegisterAsset("Prefabs/InfoDialogue", Info());
			});
		}

		static T Screen<T>(string name) where T : MonoBehaviour
		{
			return UI(name, null).AddComponent<T>();
		}

		static GameObject MainMenu()
		{
			MainMenuScreen menu = Screen<MainMenuScreen>("MainMenuScreen");
			Transform t = menu.transform;
			Text rank = Text("WorldRank", t, "World Rank: --");
			Wire(rank.gameObject, menu, "OnClickWorldRank");
			Text xp = Text("XpPoints", t, "0");
			Wire(xp.gameObject, menu, "OnClickXpPoints");
			Button("Story", t, menu, "OnClickStoryButton");
			Button("Free", t, menu, "OnClickFreeButton");
			Button("Settings", t, menu, "OnClickSettingsButton");
			Button("Leaderboard", t, menu, "OnClickShowLeaderBoard");
			Button("Feedback", t, menu, "OnClickFeedbackButton");
			Image noAds = Button("NoAds", t, menu, "OnClickNoAds").gameObject.AddComponent<Image>();
			noAds.sprite = Asset<Sprite>("RemoveAds");
			Set(menu, "worldRankText", rank);
			Set(menu, "xpPointsText", xp);
			Set(menu, "removeAdsImage", noAds);
			Set(menu, "moreAppsSprite", Asset<Sprite>("MoreApps"));
			Set(menu, "moreGamesButton", Button("MoreGames", t, menu, "OnClickMoreGamesButton").gameObject);
			Set(menu, "restoreButton", Button("Restore", t, menu, "OnClickRestore").gameObject);
			return menu.gameObject;
		}

		static GameObject Settings()
		{
			SettingsDialogue settings = Screen<SettingsDialogue>("SettingsDialogue");
			Transform t = settings.transform;
			ToggleGroup quality = UI("Quality", t, typeof(ToggleGroup)).GetComponent<ToggleGroup>();
			settings.highToggle = Toggle("High", quality.transform, settings, "OnClickValueChangeQuality", quality);
			settings.mediumToggle = Toggle("Medium", quality.transform, settings, "OnClickValueChangeQuality", quality);
			settings.lowToggle = Toggle("Low", quality.transform, settings, "OnClickValueChangeQuality", quality);
			settings.soundToggle = Toggle("Sound", t, settings, "OnSoundValueChange");
			settings.musicToggle = Toggle("Music", t, settings, "OnMusicValueChange");
			settings.volumeSlider = UI("Volume", t, typeof(Slider)).GetComponent<Slider>();
			foreach (Toggle on in new[] { settings.highToggle, settings.soundToggle, settings.musicToggle })
			{
				Set(on, "m_IsOn", true);
			}
			Set(settings.volumeSlider, "m_Value", 1f);
			settings.volumeSlider.onValueChanged.AddPersistentCall(settings, "OnVolumeValueChange");
			Button("Close", t, settings, "OnClickCloseButton");
			return settings.gameObject;
		}

		/// <summary>
		/// Twelve slots named "0" to "11", each a level holder (image, number) and three stars.
		/// </summary>
		static GameObject LevelSelection()
		{
			LevelSelectionDialogue picker = Screen<LevelSelectionDialogue>("LevelSelectionDialogue");
			Transform t = picker.transform;
			picker.levelTransforms = UI("Levels", t).transform;
			for (int i = 0; i < 12; i++)
			{
				Transform slot = Button(i.ToString(), picker.levelTransforms, picker, "OnClickLevel").transform;
				Text("Number", Image("Holder", slot).transform);
				Transform stars = UI("Stars", slot).transform;
				for (int star = 0; star < 3; star++)
				{
					Image("Star" + star, stars);
				}
			}
			Set(picker, "openLevelSprite", Asset<Sprite>("LevelOpen"));
			Set(picker, "closeLevelSprite", Asset<Sprite>("LevelLocked"));
			Set(picker, "prevButton", Button("Prev", t, picker, "OnClickPrevButton").transform);
			Button("Next", t, picker, "OnClickNextButton");
			Button("Close", t, picker, "OnClickCloseButton");
			return picker.gameObject;
		}

		static GameObject Upgrade()
		{
			UpgradeDialog upgrade = Screen<UpgradeDialog>("UpgradeDialog");
			Transform t = upgrade.transform;
			Set(upgrade, "xpPointsText", Text("XpPoints", t));
			foreach (string name in new[] { "Health", "Speed", "Range" })
			{
				Set(upgrade, name.ToLower() + "Text", Text(name + "Level", t));
				Button(name, t, upgrade, "OnClickUpgrade");
			}
			Button("Play", t, upgrade, "OnClickPlay");
			Button("Close", t, upgrade, "OnClickClose");
			return upgrade.gameObject;
		}

		static GameObject Objective()
		{
			ObjectiveScreen objective = Screen<ObjectiveScreen>("ObjectiveScreen");
			Transform t = objective.transform;
			objective.sunrays = (RectTransform)Image("Sunrays", t).transform;
			objective.targetText = Text("Objective", t);
			objective.targetPosition = (RectTransform)UI("TargetPosition", t).transform;
			Button("Okay", t, objective, "OnClickOkay");
			return objective.gameObject;
		}

		static GameObject Pause()
		{
			PauseDialogue pause = Screen<PauseDialogue>("PauseDialogue");
			foreach (string name in new[] { "Resume", "Objectives", "Restart", "Settings", "MainMenu" })
			{
				Button(name, pause.transform, pause, "OnClick" + name);
			}
			return pause.gameObject;
		}

		static GameObject Info()
		{
			Dialogue info = Screen<Dialogue>("InfoDialogue");
			Transform t = info.transform;
			Set(info, "descriptionText", Text("Description", t));
			Set(info, "okayButton", Button("Okay", t, info, "OnClickOkay").gameObject);
			Set(info, "closeButton", Button("Close", t, info, "OnClickClose").gameObject);
			return info.gameObject;
		}
	}
}
