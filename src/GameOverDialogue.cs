/*
 * Runs the end-of-level results screen. ShowGameOverDialogue is the entry point and takes the
 * GameController that carries the time, points and targets components. It scores the run, chains
 * staggered DOTween animations on one growing delay, saves progress and schedules follow-up steps
 * with string-named Invoke calls. A star count and a separate satisfied count are built side by
 * side, and two satisfied conditions mean the level is cleared. While enabled, the component
 * listens to AdController events and sometimes offers ad removal after an interstitial; the button
 * handlers shake, then load a scene through Invoke.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Store;
using UnityEngine.SceneManagement;

namespace RALSALIO
{

    public class GameOverDialogue : MonoBehaviour
    {

        private const string LEVEL_CLEARED_TEXT = "Congratulations! Level Cleared!";
        private const string LEVEL_FAILED_TEXT = "Level Failed! Try Later!";

        public Text titleText;
        public Image timeSavedBar;
        public Text xpPointsText;
        public Image targetBar;
        public Transform starsParent;
        public Transform homeButton;
        public Transform restartButton;
        public Transform nextButton;
        public Transform leaderboardButton;

        [SerializeField]
        private GameObject ConfettiParticleSystemPrefab;

        void Start()
        {
            // Endless runs have no target goal, so the whole target row is removed;
            // ShowGameOverDialogue never touches targetBar in that mode.
            if (Singleton<LevelController>.Instance.CurrentMode == ModeType.EndlessMode)
            {
                Destroy(targetBar.transform.parent.gameObject);
            }
        }

        void OnEnable()
        {
            // Paired with the removal in OnDisable, so a disabled or destroyed dialogue stops
            // receiving ad events.
            AdController.OnAdAction += AdController_OnAdAction;
        }

        void OnDisable()
        {
            AdController.OnAdAction -= AdController_OnAdAction;
        }

        void AdController_OnAdAction(AdType type, AdStatus status, System.Collections.Generic.Dictionary<AdExtraKey, object> extras)
        {
            if (status == AdStatus.COMPLETED && type == AdType.INTERSTITIAL)
            {
				// The int overload of Range excludes the upper bound, so rand is 0..4 and the
				// offer appears on about one in five completed interstitials, and only while ads
				// have not been removed.
				int rand= UnityEngine.Random.Range(0, 5);
				if (!InventoryController.isRemoveAdsUnLocked() && rand==3)
                {
                    Dialogue.InstantiateInfoDialogue().SetDescription("Enjoy Ad FREE Game for $1.99 ?").SetCloseButtonActive(true).SetOnClickOkay(()=>
                        {
							InventoryController.PurchaseRemoveAds();
                        });
                }
            }
        }



        public void ShowGameOverDialogue(GameController controller)
        {
            // The label shows a fixed 2-second goal, the same value used as the fill divisor and
            // the star threshold below.
            timeSavedBar.transform.parent.gameObject.GetComponent<Text>().text = "Time Saved (" + 2f + "sec): ";
            TimeController timeController = controller.GetComponent<TimeController>();
            ExperiencePointsController pointsController = controller.GetComponent<ExperiencePointsController>();

            // delay only grows, so each tween and Invoke starts after the one before it. Example:
            // the dialogue scales in at 0.25s, the time bar fills at 0.75s and a time star pops at
            // 1.25s. The points text then starts at 2.25s, or at 1.75s when there is no time star.
            float delay = 0.25f;
            int noOfStars = 0;
            int satisfiedCount = 0;
            gameObject.SetActive(true);
            transform.DOScale(1f, .5f).SetDelay(delay).SetEase(Ease.OutBack);
            delay += .5f;

            // Fill is currentTime / 2, and Image fill is kept in 0..1, so any time of 2 or more
            // shows a full bar.
            timeSavedBar.transform.GetChild(0).GetComponent<Image>().DOFillAmount((timeController.currentTime / 2f), .5f).SetDelay(delay);
            delay += .5f;
            if (timeController.currentTime >= 2f)
            {
                // The time star counts toward noOfStars but not toward satisfiedCount, so time
                // alone never clears a level.
                noOfStars++;
                timeSavedBar.transform.GetChild(1).DOScale(1, .5f).SetEase(Ease.OutBack).SetDelay(delay);
                delay += .5f;
            }
            delay += .5f;

            // Reaching 50 points gives both a star and a satisfied condition; the points text
            // animates only in that case.
            if (pointsController.currentPoints >= 50)
            {
                satisfiedCount++;
                noOfStars++;
                xpPointsText.DOText(pointsController.currentPoints + string.Empty, .5f).SetDelay(delay);
            }

            if (Singleton<LevelController>.Instance.CurrentMode == ModeType.EndlessMode)
            {
                // Endless mode has no targets, so its third condition is earning the other two
                // stars. Time and points together give 3 stars and 2 satisfied, which clears;
                // points alone give 1 star and 1 satisfied, which fails.
                if (noOfStars >= 2)
                {
                    noOfStars++;
                    satisfiedCount++;
                }
            }
            else
            {
                TargetsController targetsController = controller.GetComponent<TargetsController>();
                // The cast avoids integer division; e.g. 3 of 4 targets gives 0.75, so there is no
                // target star.
                float fillPercentage = (float)targetsController.currentTargets / targetsController.targetsToAchieve;
                targetBar.transform.GetChild(0).GetComponent<Image>().DOFillAmount(fillPercentage, 0.5f).SetDelay(delay);
                delay += .5f;
                if (fillPercentage >= 1)
                {
                    satisfiedCount++;
                    noOfStars++;
                    targetBar.transform.GetChild(1).DOScale(1, .5f).SetEase(Ease.OutBack).SetDelay(delay);
                    delay += .5f;
                }
                // Stars are saved only in this non-endless branch, so endless results are never
                // written through Level.
                Level.setStarsAchieved(Singleton<LevelController>.Instance.CurrentLevel.levelNo, noOfStars);
            }

            // The methods are called by name, so each index i must have a matching ShowStar
            // method; childCount also caps the loop at the number of star objects.
            for (int i = 0; i < noOfStars && i < starsParent.childCount; i++)
            {
                Invoke("ShowStar" + i, delay);
                delay += .5f;
            }

            // In story mode this requires both the points condition and the targets condition.
            bool isLevelCleared = satisfiedCount >= 2;
            if (isLevelCleared)
            {
                Singleton<SoundController>.Instance.PlayFX(Singleton<SoundController>.Instance.clips.GameSuccessClip);
                titleText.DOText(LEVEL_CLEARED_TEXT, .5f).SetDelay(delay);
                delay += .5f;
                if (Singleton<LevelController>.Instance.CurrentMode == ModeType.StoryMode)
                {
                    // Next appears one second after the title text starts, at the same moment as
                    // the restart button.
                    nextButton.DOScale(1, .5f).SetDelay(delay + 1).SetEase(Ease.OutBack);
                    // LevelSelectionDialogue treats isLevelCleared(n) as level n being open, so
                    // marking levelNo + 1 unlocks the following level.
                    Level.setLevelCleared(Singleton<LevelController>.Instance.CurrentLevel.levelNo + 1);
                }
                Invoke("ShowFireworks", delay);
            }
            else
            {
                Singleton<SoundController>.Instance.PlayFX(Singleton<SoundController>.Instance.clips.GameFailedClip);
                titleText.DOText(LEVEL_FAILED_TEXT, .5f).SetDelay(delay);
                delay += .5f;
            }

            leaderboardButton.DOScale(1, .5f).SetDelay(delay).SetEase(Ease.OutBack);
            delay += .5f;
            homeButton.DOScale(1, .5f).SetDelay(delay).SetEase(Ease.OutBack);
            delay += .5f;
            restartButton.DOScale(1, .5f).SetDelay(delay).SetEase(Ease.OutBack);
            delay += .5f;

            if (Singleton<LevelController>.Instance.CurrentMode == ModeType.StoryMode)
            {
                int randomRateAppDialogueDisplayChance = UnityEngine.Random.Range(0, 3);
                // The key defaults to 1, so the first story-mode result always offers the rating
                // prompt. Once it is set to 0, Range(0, 3) == 0 gives about a one-in-three chance
                // each time, whether the level was cleared or failed.
                int isFirstLaunchDone = PlayerPrefs.GetInt("FIRST_LAUNCH_APP_RATER", 1);
                if (isFirstLaunchDone == 1 || randomRateAppDialogueDisplayChance == 0)
                {
                    PlayerPrefs.SetInt("FIRST_LAUNCH_APP_RATER", 0);
                    SceneController.ShowAppRater(false);
                }
            }

            // The fullscreen ad is scheduled for the moment after the last button tween starts.
            Invoke("ShowAd", delay);

            if (Singleton<LevelController>.Instance.CurrentMode == ModeType.StoryMode)
            {
                // The analytics status follows whether the level was cleared. Example: 30s left of
                // a 60s level logs a percentage of 50.
                string status = isLevelCleared ? CustomEventsController.COMPLETED : CustomEventsController.FAILED;
                int percentage = Mathf.CeilToInt(timeController.currentTime / Singleton<LevelController>.Instance.CurrentLevel.time * 100f);
                CustomEventsController.LogLevelEndedEvent(Singleton<LevelController>.Instance.CurrentLevel.levelNo, noOfStars, percentage, status);
            }
            // Reported in every mode and for every outcome.
            Singleton<LeaderBoardController>.Instance.ReportXpPointsScore(pointsController.currentPoints);
        }

        private void ShowAd()
        {
            AdController.SharedInstance().ShowBestFullscreenAd();
        }

        private void ShowFireworks()
        {
            // Treats the first child of the main camera's transform as the fireworks object and
            // only activates it.
            Transform fireworks = Camera.main.transform.GetChild(0);
            if (fireworks)
            {
                fireworks.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Each ShowStar method starts its star enlarged to 1.5 and eases it down to normal size;
        /// they are reached only through Invoke("ShowStar" + i).
        /// </summary>
        void ShowStar0()
        {
            Transform star = starsParent.GetChild(0);
            star.localScale = Vector3.one * 1.5f;
            star.DOScale(1, .5f).SetEase(Ease.InExpo);
        }

        void ShowStar1()
        {
            Transform star = starsParent.GetChild(1);
            star.localScale = Vector3.one * 1.5f;
            star.DOScale(1, .5f).SetEase(Ease.InExpo);
        }

        void ShowStar2()
        {
            Transform star = starsParent.GetChild(2);
            star.localScale = Vector3.one * 1.5f;
            star.DOScale(1, .5f).SetEase(Ease.InExpo);
        }

        public void OnClickNext(RectTransform rt)
        {
            SoundController.PlayButtonSound();
            // Removing the Button stops repeated taps while the shake plays; the ad below is
            // requested at once, not after the shake.
            Destroy(rt.GetComponent<Button>());
            rt.DOShakeScale(0.5f, 0.1f, 10, 90).OnComplete(delegate ()
            {
                int nextLevel = Singleton<LevelController>.Instance.CurrentLevel.levelNo + 1;
                // levelNo is a zero-based index into LevelList, so past the final level nextLevel
                // equals Count and the end message shows instead of loading.
                if (nextLevel < Singleton<LevelController>.Instance.LevelList.Count)
                {

                    Singleton<LevelController>.Instance.CurrentLevel = Singleton<LevelController>.Instance.LevelList[nextLevel];
                    Dialogue.ShowInfoDialogue("Loading ......");
                    Invoke("LoadGameScene", .5f);
                }
                else
                {
                    Dialogue.InstantiateInfoDialogue().SetDescription("Thanks for playing Dinosaur Simulator\nMore Levels are COMING SOON ....");
                }
            });
            AdController.SharedInstance().ShowBestFullscreenAd();
        }

        public void OnClickRestart(RectTransform rt)
        {
            SoundController.PlayButtonSound();
            // Same pattern as OnClickNext: disable further taps, then load after the shake, with a
            // shorter 0.2s wait.
            Destroy(rt.GetComponent<Button>());
            rt.DOShakeScale(0.5f, 0.1f, 10, 90).OnComplete(delegate ()
            {
                Dialogue.ShowInfoDialogue("Loading ......");
                Invoke("LoadGameScene", .2f);
            });
            AdController.SharedInstance().ShowBestFullscreenAd();
            CustomEventsController.LogButtonClickedEvent(CustomEventsController.EVENT_BUTTON_RESTART_LEVEL_CLICKED);
        }

        public void OnClickLeaderBoard(RectTransform rt)
        {
            SoundController.PlayButtonSound();
            // The leaderboard button keeps its Button component, so it can be tapped again.
            rt.DOShakeScale(0.5f, 0.1f, 10, 90).OnComplete(delegate ()
            {
                LeaderBoardController.ShowLeaderboardUI();
            });
        }

        public void OnClickHome(RectTransform rt)
        {
            SoundController.PlayButtonSound();
            Destroy(rt.GetComponent<Button>());
            rt.DOShakeScale(0.5f, 0.1f, 10, 90).OnComplete(delegate ()
            {
                Dialogue.ShowInfoDialogue("Loading ......");
                Invoke("LoadMainMenuScene", .2f);
            });
            AdController.SharedInstance().ShowBestFullscreenAd();
        }

        void LoadGameScene()
        {
            // Called through Invoke after the loading info dialogue has been shown.
            SceneManager.LoadSceneAsync((int)SceneController.SceneIndex.GameScene);
        }

        void LoadMainMenuScene()
        {
            SceneManager.LoadSceneAsync((int)SceneController.SceneIndex.MainMenuScene);
        }
    }
}
