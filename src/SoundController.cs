using UnityEngine;

namespace RALSALIO
{
	/// <summary>
	/// Plays the menu and game music on one AudioSource and the sound effects on another; the
	/// sound, music and volume settings are kept in PlayerPrefs.
	/// </summary>
	public class SoundController : Singleton<SoundController>
	{
		private const string PREFS_SOUND_ON = "PREFS_SOUND_ON";
		private const string PREFS_MUSIC_ON = "PREFS_MUSIC_ON";
		private const string PREFS_VOLUME = "PREFS_VOLUME";

		public static event System.Action<bool> OnSoundValueChange;

		public SoundClips clips = new SoundClips();

		[SerializeField]
		private AudioSource musicSource;
		[SerializeField]
		private AudioSource fxSource;

		protected override void Awake()
		{
			base.Awake();
			// A duplicate from a later scene is already being destroyed.
			if (Instance != this)
			{
				return;
			}

			if (musicSource == null)
			{
				musicSource = gameObject.AddComponent<AudioSource>();
			}
			if (fxSource == null)
			{
				fxSource = gameObject.AddComponent<AudioSource>();
			}
			musicSource.loop = true;
			AudioListener.volume = getVolume();
		}

		public void PlayFX(AudioClip clip)
		{
			if (clip == null || !IsSoundOn())
			{
				return;
			}
			fxSource.PlayOneShot(clip);
		}

		/// <summary>
		/// The clip is kept even with music off, so turning music on starts it.
		/// </summary>
		public void PlayBackgroundMusic(AudioClip clip)
		{
			if (clip == null || (musicSource.clip == clip && musicSource.isPlaying))
			{
				return;
			}
			musicSource.clip = clip;
			musicSource.loop = true;
			if (IsMusicOn())
			{
				musicSource.Play();
			}
		}

		public void StopMusic()
		{
			musicSource.Stop();
		}

		public static void PlayButtonSound()
		{
			Instance.PlayFX(Instance.clips.ButtonClip);
		}

		public static bool IsSoundOn()
		{
			return MyPrefs.GetBool(PREFS_SOUND_ON, true);
		}

		public static bool IsMusicOn()
		{
			return MyPrefs.GetBool(PREFS_MUSIC_ON, true);
		}

		public static float getVolume()
		{
			return PlayerPrefs.GetFloat(PREFS_VOLUME, 1f);
		}

		public static void OnClickedSoundButton(bool isOn)
		{
			MyPrefs.SetBool(PREFS_SOUND_ON, isOn);
			if (OnSoundValueChange != null)
			{
				OnSoundValueChange(isOn);
			}
		}

		public static void OnClickedMusicButton(bool isOn)
		{
			MyPrefs.SetBool(PREFS_MUSIC_ON, isOn);
			AudioSource music = Instance.musicSource;
			if (isOn)
			{
				if (music.clip != null && !music.isPlaying)
				{
					music.Play();
				}
			}
			else
			{
				music.Stop();
			}
		}

		public static void setVolume(float volume)
		{
			PlayerPrefs.SetFloat(PREFS_VOLUME, volume);
			AudioListener.volume = volume;
		}
	}
}
