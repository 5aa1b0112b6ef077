using UnityEngine;

namespace RALSALIO
{
	/// <summary>
	/// Scene indexes, the prefab copies of screens and dialogs, and the off-screen points they
	/// slide from and to.
	/// </summary>
	public static class SceneController
	{
		public enum SceneIndex
		{
			MainMenuScene = 0,
			GameScene = 1
		}

		private const string MAIN_MENU_SCREEN_PATH = "Prefabs/MainMenuScreen";
		private const string SETTINGS_DIALOGUE_PATH = "Prefabs/SettingsDialogue";
		private const string LEVEL_SELECTION_DIALOGUE_PATH = "Prefabs/LevelSelectionDialogue";
		private const string UPGRADE_DIALOG_PATH = "Prefabs/UpgradeDialog";
		private const string OBJECTIVE_SCREEN_PATH = "Prefabs/ObjectiveScreen";
		private const string PAUSE_DIALOGUE_PATH = "Prefabs/PauseDialogue";

		/// <summary>
		/// Screens rest at the origin; each side's point lies one screen away from it.
		/// </summary>
		public static Vector3 GetPosition(PositionType type)
		{
			switch (type)
			{
			case PositionType.Up:
				return new Vector3(0, Screen.height, 0);
			case PositionType.Down:
				return new Vector3(0, -Screen.height, 0);
			case PositionType.Left:
				return new Vector3(-Screen.width, 0, 0);
			default:
				return new Vector3(Screen.width, 0, 0);
			}
		}

		public static string getColoredString(string text)
		{
			return "<color=#00A2EDFF>" + text + "</color>";
		}

		public static MainMenuScreen InstantiateMainMenuScreen()
		{
			return InstantiatePrefab<MainMenuScreen>(MAIN_MENU_SCREEN_PATH);
		}

		public static SettingsDialogue InstantiateSettingsDialogue()
		{
			return InstantiatePrefab<SettingsDialogue>(SETTINGS_DIALOGUE_PATH);
		}

		public static LevelSelectionDialogue InstantiateLevelSelectionDialogue()
		{
			return InstantiatePrefab<LevelSelectionDialogue>(LEVEL_SELECTION_DIALOGUE_PATH);
		}

		public static UpgradeDialog InstantiateUpgradeScreen()
		{
			return InstantiatePrefab<UpgradeDialog>(UPGRADE_DIALOG_PATH);
		}

		public static ObjectiveScreen InstantiateObjectiveScreen()
		{
			return InstantiatePrefab<ObjectiveScreen>(OBJECTIVE_SCREEN_PATH);
		}

		public static PauseDialogue InstantiatePauseDialogue()
		{
			return InstantiatePrefab<PauseDialogue>(PAUSE_DIALOGUE_PATH);
		}

		private static T InstantiatePrefab<T>(string path) where T : Component
		{
			T prefab = Resources.Load<T>(path);
			return Object.Instantiate(prefab);
		}

		/// <summary>
		/// Asks for a 5 star rating unless the game is already rated (or forceShow is set).
		/// Returns whether the prompt was shown.
		/// </summary>
		public static bool ShowAppRater(bool forceShow)
		{
			if (MyPrefs.IsMyGameAlreadyRated() && !forceShow)
			{
				return false;
			}

			CustomEventsController.LogRateAppShownEvent();
			string text = "Enjoying the game? Rate us " + getColoredString("5 STARS") + " and help us make it better!";
			Dialogue.InstantiateInfoDialogue().SetDescription(text).SetCloseButtonActive(true)
				.SetOnClickOkay(() =>
				{
					UniRate.Instance.OpenRatePage();
					MyPrefs.SetIsMyGameAlreadyRated(true);
					CustomEventsController.LogRateAppResultEvent(CustomEventsController.YES);
				})
				.SetOnClickClose(() =>
				{
					CustomEventsController.LogRateAppResultEvent(CustomEventsController.NO);
				});
			return true;
		}
	}
}
