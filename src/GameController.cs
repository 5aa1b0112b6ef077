using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Store;

namespace RALSALIO
{
	/// <summary>
	/// Runs one game: shows the objective, starts, pauses, resumes and ends it once, and tells
	/// everyone through the static events.
	/// </summary>
	[RequireComponent(typeof(TimeController))]
	[RequireComponent(typeof(TargetsController))]
	[RequireComponent(typeof(ExperiencePointsController))]
	public class GameController : MonoBehaviour
	{
		const string EXTRA_TIME_CALLBACK = "EXTRA_TIME_CALLBACK";

		const string FREE_MODE_TEXT = "Destroy anything you want, Gain Maximum Experience Points and raise your level.\nExplore all the city.";

		public static event System.Action<GameController> OnGameStart;
		public static event System.Action<GameController> OnGameResume;
		public static event System.Action<GameController> OnGamePause;
		public static event System.Action<GameController> OnGameEnd;

		[SerializeField]
		private GameOverDialogue gameOverDialogue;

		private bool isGamePlaying;
		private bool isGameEnded;
		private bool isWaitingForExtraTime;

		void OnEnable()
		{
			TimeController.OnTimerOver += TimeController_OnTimerOver;
			TargetsController.OnTargetsCompleted += TargetsController_OnTargetsCompleted;
			AdController.OnAdAction += AdController_OnAdAction;
		}

		void OnDisable()
		{
			TimeController.OnTimerOver -= TimeController_OnTimerOver;
			TargetsController.OnTargetsCompleted -= TargetsController_OnTargetsCompleted;
			AdController.OnAdAction -= AdController_OnAdAction;
		}

		/// <summary>
		/// The game starts when the player taps okay on the objective screen (story) or on the
		/// free-mode info dialog.
		/// </summary>
		void Start()
		{
			SoundController soundController = Singleton<SoundController>.Instance;
			soundController.PlayBackgroundMusic(soundController.clips.GameSceneEnterClip);

			if (Singleton<LevelController>.Instance.CurrentMode == ModeType.StoryMode)
			{
				CustomEventsController.LogModePlayedEvent(CustomEventsController.STORY);
				SceneController.InstantiateObjectiveScreen().ShowObjectiveScreen(StartGame);
			}
			else
			{
				CustomEventsController.LogModePlayedEvent(CustomEventsController.FREE);
				Dialogue.InstantiateInfoDialogue().SetDescription(FREE_MODE_TEXT).SetOnClickOkay(StartGame);
			}
		}

		void StartGame()
		{
			isGamePlaying = true;
			if (OnGameStart != null)
			{
				OnGameStart(this);
			}
		}

		void PauseGame()
		{
			isGamePlaying = false;
			if (OnGamePause != null)
			{
				OnGamePause(this);
			}
		}

		void ResumeGame()
		{
			if (isGameEnded)
			{
				return;
			}
			isGamePlaying = true;
			if (OnGameResume != null)
			{
				OnGameResume(this);
			}
		}

		/// <summary>
		/// Time over, all targets or the player's death: whichever comes first ends the game.
		/// </summary>
		void EndGame()
		{
			if (isGameEnded)
			{
				return;
			}
			isGameEnded = true;
			isGamePlaying = false;
			if (OnGameEnd != null)
			{
				OnGameEnd(this);
			}
			gameOverDialogue.ShowGameOverDialogue(this);
		}

		public void Die()
		{
			EndGame();
		}

		void TimeController_OnTimerOver(TimeController timeController)
		{
			EndGame();
		}

		void TargetsController_OnTargetsCompleted(TargetsController targetsController)
		{
			EndGame();
		}

		public void OnClickPause(RectTransform rt)
		{
			// Only a running game can be paused, and only once until it resumes.
			if (!isGamePlaying)
			{
				return;
			}
			SoundController.PlayButtonSound();
			rt.DOShakeScale(0.5f, 0.1f, 10, 90f);

			PauseGame();
			SceneController.InstantiatePauseDialogue().Show(ResumeGame, PositionType.Up);
		}

		/// <summary>
		/// Called by TimeController when little time is left: the game waits while the player
		/// chooses, and a fully watched video adds 20 seconds.
		/// </summary>
		public void ShowTimeRewardedVideoAd()
		{
			if (!isGamePlaying)
			{
				return;
			}
			PauseGame();

			Dialogue.InstantiateInfoDialogue()
				.SetDescription("Time is running out! Watch a short video clip and get " + SceneController.getColoredString("20 MORE SECONDS") + "?")
				.SetCloseButtonActive(true)
				.SetOnClickOkay(() =>
				{
					isWaitingForExtraTime = true;
					if (!AdController.SharedInstance().ShowBestRewardedVideo(EXTRA_TIME_CALLBACK))
					{
						isWaitingForExtraTime = false;
						Dialogue.ShowInfoDialogue("Video clip is not available right now. Please make sure you're connected to internet.")
							.SetOnClickOkay(ResumeGame);
					}
				})
				.SetOnClickClose(() =>
				{
					CustomEventsController.LogRewardVideoForExtraTimeEvent(CustomEventsController.NO);
					ResumeGame();
				});
		}

		void AdController_OnAdAction(AdType type, AdStatus status, Dictionary<AdExtraKey, object> extras)
		{
			// Only the video this controller asked for, watched to the end, gives the time.
			if (isWaitingForExtraTime && type == AdType.REWARDED_VIDEO && status == AdStatus.COMPLETED && extras.ContainsKey(AdExtraKey.EXTRA_REWARDED_CUSTOM_DATA) && extras[AdExtraKey.EXTRA_REWARDED_CUSTOM_DATA] as string == EXTRA_TIME_CALLBACK)
			{
				isWaitingForExtraTime = false;
				GetComponent<TimeController>().AddExtraTime();
				CustomEventsController.LogRewardVideoForExtraTimeEvent(CustomEventsController.YES);
				ResumeGame();
			}
		}
	}
}
