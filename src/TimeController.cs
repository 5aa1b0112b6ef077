/*
 * Runs the level countdown shown in timerText. Start sets the time from the level, or 1500 seconds
 * in free mode, and adds stored extra time. Update counts down only while the timer is unfrozen:
 * GameController's start and resume events unfreeze it, and its pause and end events freeze it.
 * Near the end the timer may offer a rewarded ad once, and AddExtraTime re-arms both that offer
 * and the expiry event. When the time drops below zero, OnTimerOver fires once per arming.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RALSALIO
{
    // This class counts the time from the total time provided in level.
    [RequireComponent(typeof(AudioSource))]
    public class TimeController : MonoBehaviour
    {
        #region Variables

        private AudioSource audioSource;
        private bool isCallbackSent                  = false;
        public Text timerText;

        /// <summary>
        /// Starts frozen, so no time passes before GameController raises OnGameStart.
        /// </summary>
        private bool isFreeze                        = true;
        /// <summary>
        /// Allows the low-time ad prompt once, until AddExtraTime re-arms it.
        /// </summary>
        private bool canShowCourtesyTimeLowDialog    = true;

        #endregion

        #region Public Events

        // Delegate used in GameController class.
        public static event System.Action<TimeController> OnTimerOver;

        #endregion

        #region Public Properties

        public float currentTime { get; private set; }
        public float totalTime   { get; private set; }

        #endregion

        #region Private Functions

        #region Monobehaviour functions

        private void Awake()
        {
            audioSource = GetComponent<AudioSource>();
        }

        private void Start()
        {
            // If free mode then give a large amount of time.
            if (Singleton<LevelController>.Instance.CurrentMode == ModeType.FreeMode)
            {
                totalTime   = 1500f;
                currentTime = 1500f;
            }
            else
            {
                totalTime   = Singleton<LevelController>.Instance.CurrentLevel.time;
                currentTime = Singleton<LevelController>.Instance.CurrentLevel.time;
            }

            // Extra time raises only currentTime, so it can exceed totalTime.
            currentTime += MyPrefs.GetExtraTime();

            Update_UI();
        }

        #endregion

        #region GameController Events

        private void OnEnable()
        {
            GameController.OnGameEnd      += HandleOnGameEnd;
            GameController.OnGamePause    += HandleOnGamePause;
            GameController.OnGameStart    += HandleOnGameUnFreeze;
            GameController.OnGameResume   += HandleOnGameUnFreeze;

            SoundController.OnSoundValueChange += SoundController_Instance_OnSoundValueChange;
        }

        private void OnDisable()
        {
            GameController.OnGameEnd      -= HandleOnGameEnd;
            GameController.OnGamePause    -= HandleOnGamePause;
            GameController.OnGameStart    -= HandleOnGameUnFreeze;
            GameController.OnGameResume   -= HandleOnGameUnFreeze;

            SoundController.OnSoundValueChange -= SoundController_Instance_OnSoundValueChange;
        }

        private void HandleOnGamePause(GameController controller)
        {
            isFreeze = true;
        }

        private void HandleOnGameEnd(GameController controller)
        {
            isFreeze = true;
            audioSource.Stop();
        }

        private void HandleOnGameUnFreeze(GameController controller)
        {
            isFreeze = false;
        }

        #endregion

        // Displays the current time.
        void Update_UI()
        {
            float currentTimeToDisplay = currentTime;

            if (currentTimeToDisplay < 0)
            {
                currentTimeToDisplay = 0;
            }

            // The int cast truncates, so 9.9 seconds shows as "Time: 9".
            timerText.text = "Time: " + (int)currentTimeToDisplay;

        }

        // Decreament the time.
        void Update()
        {
            if(isFreeze)
            {
                return;
            }

            // Triggers when under 10 seconds remain and an ad is ready. It plays the warning audio
            // and asks GameController to offer the ad, once until more time is added.
            if (canShowCourtesyTimeLowDialog && currentTime < 10f && AdController.SharedInstance().isRewardedVideoAdAvailable())
            {
                canShowCourtesyTimeLowDialog = false;
                audioSource.Play();
                // Expects a GameController on the same object.
                GetComponent<GameController>().ShowTimeRewardedVideoAd();
            }

            // Time is over.
            if (currentTime < 0)
            {
                // isCallbackSent limits the event to a single raise. Without a subscriber nothing
                // fires, and the check runs again next frame.
                if (!isCallbackSent && OnTimerOver != null)
                {
                    isCallbackSent = true;
                    OnTimerOver(this);
                }
            }
            // Decreament time.
            else
            {
                // The timer runs at 0.75 of real time, so 10 real seconds remove 7.5. Once
                // currentTime drops below zero this branch stops, so it stays negative until
                // AddExtraTime.
                currentTime -= Time.deltaTime * 0.75f;
                Update_UI();
            }
        }

        #endregion

        #region Public Functions

        public void AddExtraTime()
        {
            isCallbackSent = false;
            // E.g. from -0.1 this gives 19.9 seconds, which restarts the countdown and re-arms the
            // expiry event.
            currentTime += 20f;
            canShowCourtesyTimeLowDialog = true;
            // Pauses the low-time sound started in Update.
            audioSource.Pause();
        }

        #endregion

        private void SoundController_Instance_OnSoundValueChange(bool isEnabled)
        {
            audioSource.mute = !isEnabled;
        }
    }
}
