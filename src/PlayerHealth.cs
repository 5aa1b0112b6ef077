/*
 * Tracks player health, plays hit and heal feedback with DOTween, and reports death once. Start
 * computes maximum health from the stored upgrade level. TakeDamage and HealSelf change
 * currentHealth and animate a fill bar through Update_UI. The first drop to zero or below calls
 * Die on the Player and on the GameController found by its tag.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace RALSALIO
{
        public class PlayerHealth : MonoBehaviour
        {

                [SerializeField]
                Image BackgroundImage;

                [SerializeField]
                Color startingColor;

                [SerializeField]
                Image bar;

                [SerializeField]
                Transform icon;

                Player player;
                /// <summary>
                /// Keeps the death calls from repeating when damage keeps arriving after health has
                /// reached zero.
                /// </summary>
                bool isAlreadyDied;


                [SerializeField]
                float timeDurationOfFading = 0.2f;

                [SerializeField]
                float alphaToAchieve = 0.2f;

                public float startingHealth = 100f;
                public float currentHealth { get; private set; }

                public float upgradeHealth = 30f;


                void Awake()
                {
                        player = GetComponent<Player>();
                }

                void Start()
                {
                        // Maximum health grows by upgradeHealth for each upgrade level, e.g. 100 +
                        // 30 × 2 = 160. Start adds this to the field itself, so it must run only
                        // once.
                        startingHealth = startingHealth + upgradeHealth * MyPrefs.GetHealthUpgrade();
                        currentHealth = startingHealth;
                        Update_UI();
                }

                public void TakeDamage(float damageValue)
                {
                        currentHealth -= damageValue;
                        Update_UI();
                        player.TakeDamage();
                        // Killing running tweens and resetting the color and scale first lets a
                        // new hit restart the flash cleanly. Four Yoyo loops end on the starting
                        // value.
                        BackgroundImage.DOKill();
                        BackgroundImage.color = startingColor;
                        BackgroundImage.DOFade(alphaToAchieve, timeDurationOfFading).SetEase(Ease.InOutBack).SetLoops(4, LoopType.Yoyo);

                        icon.transform.DOKill();
                        icon.localScale = Vector3.one;
                        icon.DOScale(1.3f, timeDurationOfFading).SetEase(Ease.InOutBack).SetLoops(4, LoopType.Yoyo);

                        if (currentHealth <= 0 && !isAlreadyDied)
                        {
                                isAlreadyDied = true;
                                GetComponent<Player>().Die();
                                GameObject.FindGameObjectWithTag("GameController").transform
                                        .GetComponent<GameController>().Die();
                        }
                }

                public void HealSelf(float healingValue)
                {
                        // Health is capped at the maximum: at 150 of 160, healing 30 gives 160.
                        currentHealth = Mathf.Min(currentHealth + healingValue, startingHealth);
                        icon.transform.DOKill();
                        icon.localScale = Vector3.one;
                        icon.DOScale(1.3f, timeDurationOfFading).SetEase(Ease.OutBack).SetLoops(4, LoopType.Yoyo);
                        Update_UI();
                }

                void Update_UI()
                {
                        if (bar)
                        {
                                // The fill is the fraction of the maximum, e.g. 120 / 160 = 0.75.
                                // This step is skipped if no bar is assigned.
                                float fillamount = currentHealth / startingHealth;
                                bar.DOKill();
                                bar.DOFillAmount(fillamount, 0.5f);
                        }
                }
        }
}
