/*
 * Pause panel that slides in from a given side and shows a fullscreen ad. Resume, objectives and
 * settings all end in CloseSelf, which runs the resume callback and slides back toward the side it
 * came from. Restart and main menu show a loading message and load a scene asynchronously 0.5 s
 * later.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace RALSALIO {
	public class PauseDialogue : MonoBehaviour {
		public delegate void TapResumeAction();
		public event TapResumeAction OnTapResume;

		private PositionType cameFrom;

		public void Show(TapResumeAction callback, PositionType from) {
			// cameFrom is kept so CloseSelf exits toward the side it entered from.
			OnTapResume = callback;
			cameFrom = from;

			gameObject.SetActive(true);
			transform.position = SceneController.GetPosition(from);
			transform.DOMove(Vector3.zero, 0.5f).SetEase(Ease.Linear);

			AdController.Instance.ShowBestFullscreenAd();
		}

		public void OnClickResume(RectTransform rt) {
			SoundController.PlayButtonSound();
			rt.DOShakeScale(0.5f, 0.1f, 10, 90f).OnComplete(() => {
			
				CloseSelf();
			});
		}

		void CloseSelf() {
			// notify owner and close self
			if (OnTapResume != null) {
				OnTapResume();
			}
			transform.DOMove(SceneController.GetPosition(cameFrom), 0.5f).SetEase(Ease.Linear)
				.OnComplete(() => {
					
					Destroy(gameObject, 1f);
				});
		}

		public void OnClickObjectives(RectTransform rt) {
			SoundController.PlayButtonSound();
			rt.DOShakeScale(0.5f, 0.1f, 10, 90f).OnComplete(() => {
					// In story mode this panel hides itself and passes CloseSelf to the objective
					// screen, so tapping OK there resumes the game. In other modes an info
					// dialogue calls CloseSelf on OK.
					if (LevelController.Instance.CurrentMode == ModeType.StoryMode) {
					gameObject.SetActive(false);
					SceneController.InstantiateObjectiveScreen().ShowObjectiveScreen(CloseSelf);
				} else {
					Dialogue.InstantiateInfoDialogue().SetDescription("Destroy anything you want, Gain Maximum Experience Points and raise your level.\nExplore all the city.").SetOkayButtonActive(true)
						.SetOnClickOkay(CloseSelf);
				}
			});
		}

		public void OnClickRestart(RectTransform rt) {
			SoundController.PlayButtonSound();
			// Removing the Button blocks repeated taps from scheduling a second scene load. The ad
			// is shown at once, without waiting for the shake.
			Destroy(rt.GetComponent<Button>());
			rt.DOShakeScale(0.5f, 0.1f, 10, 90f).OnComplete(() => {
				Dialogue.ShowInfoDialogue("Loading ......");
				// Called by name through Invoke, so the method names must match these strings.
				Invoke("LoadGameScene", 0.5f);
			});

			AdController.Instance.ShowBestFullscreenAd();
		}

		public void OnClickSettings(RectTransform rt) {
			SoundController.PlayButtonSound();
			rt.DOShakeScale(0.5f, 0.1f, 10, 90f).OnComplete(() => {
				gameObject.SetActive(false);
				SettingsDialogue settings = SceneController.InstantiateSettingsDialogue();
				// Closing settings runs CloseSelf, so it also resumes the game.
				settings.Show(CloseSelf, PositionType.Up);
			});
		}

		public void OnClickMainMenu(RectTransform rt) {
			SoundController.PlayButtonSound();
			Destroy(rt.GetComponent<Button>());
			rt.DOShakeScale(0.5f, 0.1f, 10, 90f).OnComplete(() => {
				Dialogue.ShowInfoDialogue("Loading ......");
				Invoke("LoadMainMenuScene", 0.5f);
			});

			AdController.Instance.ShowBestFullscreenAd();
		}

		void LoadGameScene() {
			// The enum value is cast to an int build index.
			SceneManager.LoadSceneAsync((int)(SceneController.SceneIndex.GameScene));
		}

		void LoadMainMenuScene() {
			SceneManager.LoadSceneAsync((int)(SceneController.SceneIndex.MainMenuScene));
		}
	}
}
