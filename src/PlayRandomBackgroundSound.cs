/*
 * Plays a randomly chosen ambient clip while a game is running. Start and resume events begin a
 * repeating timed call to PlayBackgroundSound, and end and pause events cancel it and stop music
 * on the shared SoundController. The handlers are attached to static GameController events in
 * OnEnable and removed in OnDisable.
 */
using UnityEngine;
using System;

namespace RALSALIO
{
        public class PlayRandomBackgroundSound : MonoBehaviour
        {
                /// <summary>
                /// InvokeRepeating and CancelInvoke look the method up by this string, so it must
                /// match PlayBackgroundSound exactly.
                /// </summary>
                const string METHOD_TO_INVOKE = "PlayBackgroundSound";

                void OnEnable()
                {
                        GameController.OnGameStart += GameController_OnGameStartResume;
                        GameController.OnGameResume += GameController_OnGameStartResume;
                        GameController.OnGameEnd += GameController_OnGameEndPause;
                        GameController.OnGamePause += GameController_OnGameEndPause;
                }

                /// <summary>
                /// Unsubscribing is needed because the events are static and would otherwise keep
                /// calling into a disabled or destroyed component.
                /// </summary>
                void OnDisable()
                {
                        GameController.OnGameStart -= GameController_OnGameStartResume;
                        GameController.OnGameResume -= GameController_OnGameStartResume;
                        GameController.OnGameEnd -= GameController_OnGameEndPause;
                        GameController.OnGamePause -= GameController_OnGameEndPause;
                }

                void GameController_OnGameEndPause(GameController gc)
                {
                        CancelInvoke(METHOD_TO_INVOKE);
                        Singleton<SoundController>.Instance.StopMusic();
                }


                void GameController_OnGameStartResume(GameController gc)
                {
                        // The first call comes after 5 seconds, then one every 30 seconds until it
                        // is cancelled.
                        InvokeRepeating(METHOD_TO_INVOKE, 5, 30);
                }

                void PlayBackgroundSound()
                {
                        SoundClips clips = Singleton<SoundController>.Instance.clips;
                        AudioClip[] audio = {
			        clips.AirplaneClip,
			        clips.TrainClip,
			};

                        // Integer Range excludes the upper bound, so with two clips index is 0 or
                        // 1.
                        int index = UnityEngine.Random.Range(0, audio.Length);
                        Singleton<SoundController>.Instance.PlayFX(audio[index]);
                }
        }
}
