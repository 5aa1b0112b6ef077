/*
 * Ties an AudioSource on the same object to the game's state: it plays on start or resume, pauses
 * on end or pause, and is muted whenever SoundController reports sound disabled. Handlers are
 * attached to static events while the component is enabled and detached when it is disabled, so a
 * disabled object stops reacting.
 */
using UnityEngine;

namespace RALSALIO
{
        /// <summary>
        /// Guarantees that an AudioSource exists on this object, so the lookup in Awake finds one.
        /// </summary>
        [RequireComponent(typeof(AudioSource))]
        public class PlaySoundEffect : MonoBehaviour
        {
                private AudioSource audioSource;

                /// <summary>
                /// Awake runs before OnEnable, so audioSource is set before any event handler can
                /// use it.
                /// </summary>
                void Awake()
                {
                        audioSource = GetComponent<AudioSource>();
                }

                void OnEnable()
                {
                        GameController.OnGameStart += GameController_OnGameStartResume;
                        GameController.OnGameResume += GameController_OnGameStartResume;						
                        GameController.OnGameEnd += GameController_OnGameEndPause;
                        GameController.OnGamePause += GameController_OnGameEndPause;
			
                        SoundController.OnSoundValueChange += SoundController_Instance_OnSoundValueChange;
                }

                void OnDisable()
                {
                        GameController.OnGameStart -= GameController_OnGameStartResume;
                        GameController.OnGameResume -= GameController_OnGameStartResume;						
                        GameController.OnGameEnd -= GameController_OnGameEndPause;
                        GameController.OnGamePause -= GameController_OnGameEndPause;
			
                        SoundController.OnSoundValueChange -= SoundController_Instance_OnSoundValueChange;
                }

                void GameController_OnGameEndPause(GameController gc)
                {
                        audioSource.Pause();
                }


                void GameController_OnGameStartResume(GameController gc)
                {
                        audioSource.Play();
                }

                /// <summary>
                /// Muting leaves the source playing, so its playback position is kept while sound
                /// is off.
                /// </summary>
                void SoundController_Instance_OnSoundValueChange(bool isEnabled)
                {
                        audioSource.mute = !isEnabled;
                }
        }
}
