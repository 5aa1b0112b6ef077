using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace RALSALIO
{
    // This class controls the targets' behaviour.
    public class TargetsController : MonoBehaviour
    {
        #region Variables

        public Text targetsText;
        public Image targetsBar;
        private TerrainItemType targetToHit;

        #endregion

        #region Public Events

        // Delegate used in GameController class
        public static event System.Action<TargetsController> OnTargetsCompleted;

        #endregion

        #region Public Properties

        /// <summary>
        /// Counts only hits whose item type matches the level's target type.
        /// </summary>
        public int currentTargets { get; private set; }
        public int targetsToAchieve { get; private set; }

        #endregion

        #region MonoBehaviour Functions

        private void Start()
        {
            currentTargets = 0;

            // In free mode the component disables itself, so OnDisable runs and no hits are
            // counted; targetsToAchieve stays 0.
            if (Singleton<LevelController>.Instance.CurrentMode == ModeType.FreeMode)
            {
                enabled = false;
            }
            else
            {
                targetsToAchieve = Singleton<LevelController>.Instance.CurrentLevel.targetCount;
                targetToHit      = Singleton<LevelController>.Instance.CurrentLevel.itemType;
            }

            // In free mode this runs with 0/0, which shows an empty bar.
            Update_UI();
        }

        #endregion

        #region Custom Functions

        // Creates UI with the count of the objects to hit and current targets achieved.
        void Update_UI()
        {
            targetsText.text = currentTargets + "/" + targetsToAchieve;
            // Killing running tweens first stops repeated hits from stacking scale tweens; scale
            // is then reset to 1 so each pulse starts from the same size.
            targetsText.transform.DOKill();
            targetsText.transform.localScale = Vector3.one;
            // Two yoyo loops grow the text to 1.25 over 0.5 s and shrink it back, 1 s per pulse.
            targetsText.transform.DOScale(1.25f, 0.5f).SetEase(Ease.InOutSine).SetLoops(2, LoopType.Yoyo);

            // Float division gives a fraction, e.g. 3 of 4 targets fills 0.75 of the bar; no
            // targets leaves it empty.
            float fillAmount = targetsToAchieve > 0 ? (float)currentTargets / targetsToAchieve : 0f;
            targetsBar.DOKill();
            targetsBar.DOFillAmount(fillAmount, 0.5f);
        }

        // To check whether the current targets are achived or not.
        public bool isTargetAchieved()
        {
            // Uses >= so extra hits past the goal still count as achieved.
            return currentTargets >= targetsToAchieve;
        }

        #endregion

        #region TerrainItem Events

        private void OnEnable()
        {
            TerrainItem.OnTerrainItemHit += HandleOnTerrainItemHit;
        }

        private void OnDisable()
        {
            TerrainItem.OnTerrainItemHit -= HandleOnTerrainItemHit;
        }

        private void HandleOnTerrainItemHit(TerrainItem item)
        {
            // When dinosaur hit a target.
            if(item.itemType == targetToHit)
            {
                currentTargets++;
                Update_UI();

                Singleton<SoundController>.Instance.PlayFX(Singleton<SoundController>.Instance.clips.TargetAchievedClip);
            }

            // Check if the all targets achieved.
            if (isTargetAchieved() && OnTargetsCompleted != null)
            {
                OnTargetsCompleted(this);
                // Clearing the static event makes completion fire only once; every subscriber is
                // dropped, including any added later.
                OnTargetsCompleted = null;
            }
        }

        #endregion
    }
}
