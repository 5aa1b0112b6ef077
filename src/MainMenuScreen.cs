/*
 * Runs the main menu panel. On start it applies the saved visual quality, plays the menu music and
 * shows the banner ad. It also swaps the ad-related buttons if remove-ads is owned, animates the
 * XP total and starts polling for the player's world rank. Button handlers play the click sound
 * and shake the tapped button. Navigation handlers slide this panel off, where it is destroyed,
 * and open another dialogue whose close callback builds a new main menu. Purchase results arrive
 * through the inventory event, which is subscribed only while the component is enabled.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

namespace RALSALIO {
	public class MainMenuScreen : MonoBehaviour {

		[SerializeField] Text worldRankText;
		[SerializeField] Text xpPointsText;
		[SerializeField] Image removeAdsImage;
		[SerializeField] Sprite moreAppsSprite;
		[SerializeField] GameObject moreGamesButton;
		[SerializeField] GameObject restoreButton;

		// Use this for initialization
		void Start () {
			// Reapplies the stored quality at each menu start, so the resolution matches what the
			// player last chose in settings.
			SettingsDialogue.SetVisualQuality(SettingsDialogue.getSavedVisualQuality());
			SoundController.Instance.PlayBackgroundMusic(SoundController.Instance.clips.MenuBackhroundClip);
			AdController.SharedInstance().ShowAdmobBanner();

			// If remove-ads is already owned, the remove-ads image shows the more-apps sprite and
			// the more-games and restore buttons are hidden.
			CheckIfAdsAreRemoved();

			UpdateXpText();
			CheckRank();
		}

		/// <summary>
		/// Re-schedules itself every 3 seconds through Invoke until the user is authenticated and
		/// has a positive rank. While the score is missing or its rank is zero or less, it also
		/// asks the leaderboard controller to reload the score with no callback, so a later poll
		/// can read the refreshed value.
		/// </summary>
		void CheckRank () {
			if (LeaderBoardController.IsUserAuthenticated()) {
				IScore score = LeaderBoardController.Instance.currentUserScore;
				if (score == null || score.rank<=0) {
					LeaderBoardController.Instance.LoadCurrentUserScore(null);
					Invoke("CheckRank", 3f);
				} else {
					updateRank(score.rank);
				}

			} else {
				Invoke("CheckRank", 3f);
			}
		}

		void UpdateXpText() {
			// At zero XP the label keeps its scene text; otherwise the number is typed out over
			// 0.5 s with scrambled digits.
			if (MyPrefs.GetTotalXpPoints() > 0) {
				xpPointsText.DOText(""+MyPrefs.GetTotalXpPoints(), 0.5f, false, ScrambleMode.Numerals);
			}
		}

		public void OnClickWorldRank(RectTransform rt) {
			SoundController.PlayButtonSound();
			rt.DOShakeScale(0.5f, 0.1f, 10, 90f);

			// Repeats the label's current text, e.g. "World Rank: 42" once updateRank has run, and
			// opens the platform leaderboard on OK.
			Dialogue.InstantiateInfoDialogue().SetDescription(""+rt.GetComponent<Text>().text+". Play more to improve your world rank.")
				.SetOnClickOkay(() => {
					LeaderBoardController.ShowLeaderboardUI();
				});
		}

		public void OnClickXpPoints(RectTransform rt) {
			SoundController.PlayButtonSound();
			rt.DOShakeScale(0.5f, 0.1f, 10, 90f);

			Dialogue.InstantiateInfoDialogue().SetDescription("Use these points to upgrade your character.").SetOkayButtonActive(true);
		}

		void updateRank(int rank) {
			if (rank <= 0)
				return;
			// The label is cleared so DOText types from empty. Rich text is enabled so the color
			// tags are not typed out as characters, and typing starts after a 0.5 s delay.
			worldRankText.text = string.Empty;
			string text = "World Rank: <color=#00A2EDFF>"+rank+"</color>";
			worldRankText.DOText(text, 0.25f, true, ScrambleMode.Numerals).SetDelay(0.5f);
		}

		void OnEnable() {
			// OnDisable removes this handler, so a hidden or destroyed menu stops receiving
			// purchase results from the static event.
			InventoryController.OnPurchase += InventoryController_OnPurchase;
		}

		void OnDisable() {
			InventoryController.OnPurchase -= InventoryController_OnPurchase;
		}

		void CheckIfAdsAreRemoved() {
			if (InventoryController.isRemoveAdsUnLocked()) {
				removeAdsImage.sprite = moreAppsSprite;
				moreGamesButton.SetActive(false);
				restoreButton.SetActive(false);
			}
		}

		/// <summary>
		/// On failure, shows the error string from the extras. On success, a restore only reports
		/// and returns. For any other purchase, only the remove-ads product id hides the banner,
		/// refreshes the buttons and adds 20000 XP, e.g. 1500 becomes 21500.
		/// </summary>
		void InventoryController_OnPurchase (PurchaseStatus status, Dictionary<InventoryExtraKey, object> extras)
		{
			if (status == PurchaseStatus.FAILED) {
				Dialogue.InstantiateInfoDialogue().SetDescription(extras[InventoryExtraKey.EXTRA_ERROR_STRING] as string);
				
			} else {
				// The purchase type arrives as a boxed int and is cast to the enum.
				PurchaseType purchaseType = (PurchaseType)((int)extras[InventoryExtraKey.EXTRA_PURCHASE_TYPE]);
				if (purchaseType == PurchaseType.RESTORE) {
					Dialogue.InstantiateInfoDialogue().SetDescription("Restore purchases successful");
					return;
				}
				string productId = extras[InventoryExtraKey.EXTRA_PURCHASE_ID] as string;

				if (productId == "com.calderel.dinosimulator.removeads") {
					Dialogue.InstantiateInfoDialogue().SetDescription("Ads removed succuessfuly");
					AdController.SharedInstance().HideAdmobBanner();
					CheckIfAdsAreRemoved ();
					MyPrefs.SetTotalXpPoints(MyPrefs.GetTotalXpPoints()+20000);
				}
			}
		}

		public void OnClickSettingsButton(RectTransform rt) {
			SoundController.PlayButtonSound();
			// Removing the Button stops a second tap from opening another dialogue while this
			// panel slides away.
			Destroy(rt.GetComponent<Button>());
			rt.DOShakeScale(0.5f, 0.1f, 10, 90f);
			CloseSelf(PositionType.Down);

			SettingsDialogue settings = SceneController.InstantiateSettingsDialogue();
			settings.Show(() => {
				
				SceneController.InstantiateMainMenuScreen().Show(PositionType.Down);
			}, PositionType.Up);
		}

		public void OnClickFreeButton (RectTransform rt) {
			SoundController.PlayButtonSound();
			// Unrated players are offered free mode for a rating; OK opens the rate page and
			// unlocks free mode 5 seconds later. Rated players go straight to the upgrade screen
			// in free mode.
			if (! MyPrefs.IsMyGameAlreadyRated()) {
				string text = "Rate us <color=#00A2EDFF>5 STARS</color> and unlock free mode for <color=#00A2EDFF>FREE</color>";
				Dialogue.InstantiateInfoDialogue()
					.SetDescription(text).SetCloseButtonActive(true).SetOkayButtonActive(true).SetOnClickOkay(() => {
						UniRate.Instance.OpenRatePage();
						Invoke("unlockFreeLevel", 5);
					});

			} else {
				Destroy(rt.GetComponent<Button>());
				rt.DOShakeScale(0.5f, 0.1f, 10, 90f);

				CloseSelf(PositionType.Down);
				LevelController.Instance.CurrentMode = ModeType.FreeMode;

				UpgradeDialog upgradeDialog = SceneController.InstantiateUpgradeScreen();
				upgradeDialog.Show(() => {
					
					SceneController.InstantiateMainMenuScreen().Show(PositionType.Left);
				}, PositionType.Right);
			}
		}

		/// <summary>
		/// Called only by name through Invoke, so renaming it must also change the string.
		/// </summary>
		void unlockFreeLevel() {
			MyPrefs.SetIsMyGameAlreadyRated(true);
			Dialogue.InstantiateInfoDialogue().SetDescription("Congratulations! Free mode unlocked. Now you can play free mode.") .SetOkayButtonActive(true);
		}

		public void OnClickStoryButton(RectTransform rt) {
			SoundController.PlayButtonSound();
			Destroy(rt.GetComponent<Button>());
			rt.DOShakeScale(0.5f, 0.1f, 10, 90f);

			CloseSelf(PositionType.Left);

			LevelSelectionDialogue story = SceneController.InstantiateLevelSelectionDialogue();
			story.Show(() => {
				
				SceneController.InstantiateMainMenuScreen().Show(PositionType.Left);
			}, PositionType.Right);
		}

		public void OnClickFeedbackButton(RectTransform rt) {
			SoundController.PlayButtonSound();
			rt.DOShakeScale(0.5f, 0.1f, 10, 90f);

			UniRate.Instance.PromptIfNetworkAvailable();

			CustomEventsController.LogButtonClickedEvent(CustomEventsController.EVENT_BUTTON_FEED_BACK_CLICKED);
		}

		public void OnClickMoreGamesButton (RectTransform rt) {
			SoundController.PlayButtonSound();
			rt.DOShakeScale(0.5f, 0.1f, 10, 90f);

				// If the more-apps call returns false, a fullscreen ad is shown instead.
				if (! AdController.SharedInstance().ShowChartboostMoreApps()) {
					// Showing chartboost more apps failed
					AdController.SharedInstance().ShowBestFullscreenAd();
				}

			CustomEventsController.LogButtonClickedEvent(CustomEventsController.EVENT_BUTTON_MORE_APPS_CLICKED);
		}

		public void OnClickShowLeaderBoard(RectTransform rt) {
			SoundController.PlayButtonSound();
			rt.DOShakeScale(0.5f, 0.1f, 10, 90f);

			if (LeaderBoardController.IsUserAuthenticated()) {
				LeaderBoardController.ShowLeaderboardUI();
			}
		}


		public void OnClickNoAds(RectTransform rt) {
			// Once remove-ads is owned, this button shows the more-apps sprite and acts as the
			// more-games button; the early return skips the purchase dialogue.
			if (InventoryController.isRemoveAdsUnLocked()) {
				OnClickMoreGamesButton(rt);
				return;
			}
			SoundController.PlayButtonSound();
			rt.DOShakeScale(0.5f, 0.1f, 10, 90f);

			Dialogue.InstantiateInfoDialogue().SetDescription("Enjoy Ad FREE Game for $1.99 ?").SetCloseButtonActive(true)
				.SetOnClickOkay(() => {
					InventoryController.PurchaseRemoveAds();
				});

			CustomEventsController.LogButtonClickedEvent(CustomEventsController.EVENT_BUTTON_NO_ADS_CLICKED);
		}

		public void OnClickRestore(RectTransform rt) {
			SoundController.PlayButtonSound();
			rt.DOShakeScale(0.5f, 0.1f, 10, 90f);

			Dialogue.InstantiateInfoDialogue().SetDescription("Would you like to restore purchases?").SetCloseButtonActive(true)
				.SetOnClickOkay(() => {
					InventoryController.Instance.RestorePurchases();
				});

			CustomEventsController.LogButtonClickedEvent(CustomEventsController.EVENT_BUTTON_RESTORE);
		}

		/// <summary>
		/// Slides the panel for 0.5 s to the off-screen point for the given side, then destroys it
		/// 1 s later.
		/// </summary>
		void CloseSelf(PositionType to) {
			transform.DOMove(SceneController.GetPosition(to), 0.5f).SetEase(Ease.Linear)
				.OnComplete(() => {
					
					Destroy(gameObject, 1f);
				});
		}

		public void Show(PositionType from) {
			// The object is activated and placed at the off-screen point before sliding to the
			// origin.
			gameObject.SetActive(true);
			transform.position = SceneController.GetPosition(from);
			transform.DOMove(Vector3.zero, 0.5f).SetEase(Ease.Linear);
		}
	}
}
