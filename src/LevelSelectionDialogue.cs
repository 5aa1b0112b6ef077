/*
 * Shows one page of up to 12 level slots that slides in from, and out to, positions given by
 * SceneController. Show sets the entry side and the close callback, and Start hides the
 * previous-page button on page 0 and fills the slots. A slot's level index is page * 12 plus its
 * slot number, and Level.isLevelCleared decides whether it appears open and playable or locked.
 * Tapping an open level makes it current and opens the upgrade screen, whose back callback builds
 * a fresh selection dialogue. Tapping a locked one can start a rewarded video, and the ad handler
 * unlocks the remembered level when that video completes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Store;
using System.Collections.Generic;

namespace RALSALIO
{
    public class LevelSelectionDialogue : MonoBehaviour
    {

        /// <summary>
        /// Passed as the rewarded video's custom data and compared in AdController_OnAdAction, so
        /// rewards from videos started elsewhere do not unlock a level.
        /// </summary>
        const string LEVEL_SELECTION_CALLBACK = "LEVEL_SELECTION_CALLBACK";

        /// <summary>
        /// Page offsets and the slot lookup after a rewarded video both step by this value.
        /// </summary>
        const int MAX_LEVELS_IN_ONE_EPISODE = 12;

        public Transform levelTransforms;

        [SerializeField]
        private Sprite openLevelSprite;

        [SerializeField]
        private Sprite closeLevelSprite;

        [SerializeField]
        private RectTransform prevButton;

        /// <summary>
        /// The side the dialogue entered from; the close button slides it back out the same way.
        /// </summary>
        private PositionType cameFrom;

        private int currentPage;

        public event System.Action OnTapClose;

        /// <summary>
        /// The level waiting on a rewarded video, or -1 when none is pending.
        /// </summary>
        private int levelNoForRewardedVideo = -1;


        // Use this for initialization
        void Start()
        {
            if (currentPage <= 0)
            {
                prevButton.gameObject.SetActive(false);
            }
            PopulateValues();
        }

        void OnEnable()
        {
            AdController.OnAdAction += AdController_OnAdAction;
        }

        void OnDisable()
        {
            AdController.OnAdAction -= AdController_OnAdAction;
        }

        public void OnClickLevel(RectTransform rt)
        {
            SoundController.PlayButtonSound();
            rt.DOShakeScale(0.5f, 0.1f, 10, 90);

            int levelNo = 0;
            // Slot buttons are named by their zero-based slot number; e.g. slot "4" on page 1 maps
            // to level index 16, displayed as level 17.
            if (int.TryParse(rt.name, out levelNo))
            {
                levelNo = currentPage * MAX_LEVELS_IN_ONE_EPISODE + levelNo;

                if (Level.isLevelCleared(levelNo))
                {
                    // The Button is removed so a second tap cannot start the level again while the
                    // dialogue slides away.
                    Destroy(rt.GetComponent<Button>());
                    Singleton<LevelController>.Instance.CurrentMode = ModeType.StoryMode;
                    Singleton<LevelController>.Instance.CurrentLevel = Singleton<LevelController>.Instance.LevelList[levelNo];
                    // This dialogue is destroyed after closing, so the upgrade screen's back
                    // callback instantiates a new one and hands it the same OnTapClose.
                    CloseSelf(PositionType.Down);

                    var upgradeDialog = SceneController.InstantiateUpgradeScreen();
                    upgradeDialog.Show(
                        () =>
                    {
                        SceneController.InstantiateLevelSelectionDialogue().Show(OnTapClose, PositionType.Down);
                    }
                        , PositionType.Up
                    );
                }
                else if (AdController.SharedInstance().isRewardedVideoAdAvailable())
                {
                    Dialogue.InstantiateInfoDialogue().SetDescription("Would you like to watch a short video clip and " + SceneController.getColoredString("UNLOCK THIS LEVEL") + "?").SetOnClickOkay(() =>
                    {
                        // Stored before the video starts because completion arrives later through
                        // AdController_OnAdAction; it goes back to -1 if the video cannot be
                        // shown.
                        levelNoForRewardedVideo = levelNo;
                        if (!AdController.SharedInstance().ShowBestRewardedVideo(LEVEL_SELECTION_CALLBACK))
                        {
                            levelNoForRewardedVideo = -1;
                            Dialogue.ShowInfoDialogue("Video clip is not available right now. Please make sure you're connected to internet.");
                        }
                    }).SetCloseButtonActive(true);
                }
                else {
                    Dialogue.InstantiateInfoDialogue().SetDescription("Video clip is not available right now. Please make sure you're connected to internet.");
                }

            }
            else {
                Debug.LogError("Invalid Level Name");
            }
        }


        void LoadGameScene()
        {
            UnityEngine.SceneManagement.SceneManager.LoadSceneAsync((int)SceneController.SceneIndex.GameScene);
        }

        public void OnClickNextButton(RectTransform rt)
        {
            SoundController.PlayButtonSound();
            rt.DOShakeScale(0.5f, 0.1f, 10, 90);
            // For example, 30 levels / 12 rounds up to 3 pages, so pages 0..2 can be reached
            // before the end message appears.
            int totalPages = Mathf.CeilToInt(Singleton<LevelController>.Instance.LevelList.Count / (float)MAX_LEVELS_IN_ONE_EPISODE);
            // currentPage is zero-based, so only pages before the last one can advance.
            if (currentPage < totalPages - 1)
            {
                currentPage++;
                prevButton.gameObject.SetActive(true);
                PopulateValues();
            }
            else
            {
                //Last Level Finished.
                Dialogue.InstantiateInfoDialogue().SetDescription("Thanks for playing Dinosaur Simulator\nMore Levels are COMING SOON ....").SetOnClickOkay(() =>
                {
                    if (!SceneController.ShowAppRater(false))
                    {
                        AdController.SharedInstance().ShowBestFullscreenAd();
                    }
                });
            }
        }

        public void OnClickPrevButton(RectTransform rt)
        {
            SoundController.PlayButtonSound();
            rt.DOShakeScale(0.5f, 0.1f, 10, 90);

            if (currentPage > 0)
            {
                currentPage--;

                if (currentPage <= 0)
                {
                    // rt is the tapped previous button, hidden once page 0 is reached, as Start
                    // does.
                    rt.gameObject.SetActive(false);
                }
                PopulateValues();
            }
        }

        public void OnClickCloseButton(RectTransform rt)
        {
            SoundController.PlayButtonSound();
            AdController.SharedInstance().ShowBestFullscreenAd();
            Destroy(rt.GetComponent<Button>());
            rt.DOShakeScale(0.5f, 0.1f, 10, 90);

            // The callback runs right away, not after the slide-out tween finishes.
            CloseSelf(cameFrom);
            if (OnTapClose != null)
            {
                OnTapClose();
            }
        }

        void PopulateValues()
        {
            // Slots are filled in child order from the page's first level index, and slots past
            // the end of LevelList are hidden. E.g. with 30 levels, page 2 shows indices 24..29
            // and hides the last six slots.
            int levelNo = currentPage * MAX_LEVELS_IN_ONE_EPISODE;
            int totalLevels = Singleton<LevelController>.Instance.LevelList.Count;
            foreach (Transform levelTransform in levelTransforms)
            {
                levelTransform.gameObject.SetActive(levelNo < totalLevels);
                if (levelNo < totalLevels)
                {
                    Transform levelHolder = levelTransform.GetChild(0);
                    Text levelNoText = levelHolder.GetChild(0).GetComponent<Text>();
                    Transform starHolder = levelTransform.GetChild(1);
                    // All three stars are hidden first so stars from a previously shown page do
                    // not remain.
                    for (int i = 0; i < 3; i++)
                    {
                        starHolder.GetChild(i).gameObject.SetActive(false);
                    }

                    if (Level.isLevelCleared(levelNo))
                    {
                        levelHolder.GetComponent<Image>().sprite = openLevelSprite;
                        levelNoText.gameObject.SetActive(true);
                        // Displayed numbers are one-based.
                        levelNoText.text = string.Empty + (levelNo + 1);
                        starHolder.gameObject.SetActive(true);
                        int stars = Level.getStarsAchieved(levelNo);
                        if (stars > 0)
                        {
                            for (int i = 0; i < stars; i++)
                            {
                                starHolder.GetChild(i).gameObject.SetActive(true);
                            }
                        }
                    }
                    else {
                        levelHolder.GetComponent<Image>().sprite = closeLevelSprite;
                        levelNoText.gameObject.SetActive(false);
                        starHolder.gameObject.SetActive(false);
                    }
                }
                levelNo++;
            }
        }

        private void CloseSelf(PositionType to)
        {
            // Destruction waits a further second after the half-second slide.
            transform.DOMove(SceneController.GetPosition(to), 0.5f).SetEase(Ease.Linear).OnComplete(delegate ()
            {
                Destroy(gameObject, 1f);
            });
        }

        public void Show(System.Action callback, PositionType from)
        {
            cameFrom = from;
            OnTapClose = callback;
            gameObject.SetActive(true);
            // Starts at the off-screen position for that side and slides to the world origin in
            // 0.5s.
            transform.position = SceneController.GetPosition(from);
            transform.DOMove(Vector3.zero, 0.5f).SetEase(Ease.Linear);
        }

        void AdController_OnAdAction(AdType type, AdStatus status, Dictionary<AdExtraKey, object> extras)
        {
            // Music stops while any ad is displayed, and menu music resumes when any ad completes.
            if (status == AdStatus.DISPLAYED)
            {
                Singleton<SoundController>.Instance.StopMusic();
            }
            else if (status == AdStatus.COMPLETED)
            {
                Singleton<SoundController>.Instance.PlayBackgroundMusic(Singleton<SoundController>.Instance.clips.MenuBackhroundClip);
            }

            // All conditions must hold: a pending level, a completed rewarded video, and this
            // dialogue's custom data tag.
            if (levelNoForRewardedVideo >= 0 && type == AdType.REWARDED_VIDEO && status == AdStatus.COMPLETED && extras.ContainsKey(AdExtraKey.EXTRA_REWARDED_CUSTOM_DATA) && extras[AdExtraKey.EXTRA_REWARDED_CUSTOM_DATA] as string == LEVEL_SELECTION_CALLBACK)
            {
                //Rewarded video watched fully.
                Level.setLevelCleared(levelNoForRewardedVideo);
                // Updates the one slot in place instead of repopulating the page; the modulo gives
                // the slot within a page, e.g. level 17 maps to slot 5.
                Transform levelTransform = levelTransforms.GetChild(levelNoForRewardedVideo % MAX_LEVELS_IN_ONE_EPISODE);

                Transform levelHolder = levelTransform.GetChild(0);
                levelHolder.GetComponent<Image>().sprite = openLevelSprite;
                Text levelNoText = levelHolder.GetChild(0).GetComponent<Text>();
                levelNoText.gameObject.SetActive(true);
                levelNoText.text = string.Empty + (levelNoForRewardedVideo + 1);
                Transform starHolder = levelTransform.GetChild(1);
                starHolder.gameObject.SetActive(true);
                levelNoForRewardedVideo = -1;
            }
        }
    }
}
