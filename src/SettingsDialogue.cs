/*
 * Settings panel with quality toggles, sound and music toggles and a volume slider. Start fills
 * the controls from saved values. Sound, music and volume take effect as they change; quality is
 * applied only on close. The static helpers store quality in PlayerPrefs as 0, 1 or 2 and scale
 * the screen resolution to match.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace RALSALIO {
	public class SettingsDialogue : MonoBehaviour {
		
		/// <summary>
		/// Stored values are 0 for Low, 1 for Medium and 2 for High.
		/// </summary>
		private const string PREFS_Visual_Quality = "PREFS_Visual_Quality";

		public delegate void TapAction();
		public event TapAction OnTapClose;
		
		public Toggle highToggle;
		public Toggle mediumToggle;
		public Toggle lowToggle;

		public Toggle soundToggle;
		public Toggle musicToggle;
		public Slider volumeSlider;

		private PositionType cameFrom;


		void Start () {
			PopulateValues();
		}

		public void OnClickCloseButton(RectTransform rt) {
			SoundController.PlayButtonSound();
			Destroy(rt.GetComponent<Button>());
			rt.DOShakeScale(0.4f, 0.1f, 10, 90f);

			// The slide-out starts first, then the owner's callback runs, and only then are
			// quality and volume applied.
			CloseSelf(cameFrom);

			if (OnTapClose != null) {
				OnTapClose();
			}

			Visual_Quality quality = getVisualQuality();
			SetVisualQuality(quality);
			SoundController.setVolume(volumeSlider.value);
		}

		public void OnClickValueChangeQuality(bool val) {
			SoundController.PlayButtonSound();
		}

		public void Show(TapAction callback, PositionType from) {
			cameFrom = from;
			OnTapClose = callback;
			
			gameObject.SetActive(true);
			transform.position = SceneController.GetPosition(from);
			transform.DOMove(Vector3.zero, 0.5f).SetEase(Ease.Linear);
		}

		void CloseSelf(PositionType to) {
			transform.DOMove(SceneController.GetPosition(to), 0.5f).SetEase(Ease.Linear)
				.OnComplete(() => {
					
					Destroy(gameObject, 1f);
				});
		}

		void PopulateValues() {
			Visual_Quality quality = getSavedVisualQuality();
			if (quality == Visual_Quality.High) {
				highToggle.isOn = true;
			} else if (quality == Visual_Quality.Medium) {
				mediumToggle.isOn = true;
			} else {
				lowToggle.isOn = true;
			}
			volumeSlider.value = SoundController.getVolume();
			soundToggle.isOn = SoundController.IsSoundOn();
			musicToggle.isOn = SoundController.IsMusicOn();
		}


		/// <summary>
		/// Medium wins over Low; if neither toggle is on the result is High, even when no toggle is
		/// set.
		/// </summary>
		Visual_Quality getVisualQuality() {
			Visual_Quality quality = Visual_Quality.High;
			if (mediumToggle.isOn) {
				quality = Visual_Quality.Medium;
			}  else if (lowToggle.isOn) {
				quality = Visual_Quality.Low;
			}
			return quality;
		}

		public void OnMusicValueChange(bool isOn) {
			SoundController.OnClickedMusicButton(isOn);
			SoundController.PlayButtonSound();
		}

		public void OnSoundValueChange(bool isOn) {
			SoundController.OnClickedSoundButton(isOn);
			SoundController.PlayButtonSound();
		}

		public void OnVolumeValueChange(float volume) {
			SoundController.setVolume(volume);
			SoundController.PlayButtonSound();
			
		}

		public static Visual_Quality getSavedVisualQuality() {
			// A missing key defaults to 2, and any value other than 0 or 1 reads as High.
			int quality = PlayerPrefs.GetInt(PREFS_Visual_Quality, 2);
			if (quality == 0) {
				return Visual_Quality.Low;
			}
			if (quality == 1) {
				return Visual_Quality.Medium;
			}
			return Visual_Quality.High;
		}

		public static void SetVisualQuality(Visual_Quality quality) {
			// On the first call the current screen size is stored as the base. Later calls scale
			// from that base rather than from the already scaled screen, so choosing a quality
			// twice does not shrink it twice.
			int oldWidth = PlayerPrefs.GetInt("Screen.width", -1);
			if (oldWidth == -1) {
				oldWidth = Screen.width;
				PlayerPrefs.SetInt("Screen.width", Screen.width);
			}
			int oldHeight = PlayerPrefs.GetInt("Screen.height", -1);
			if (oldHeight == -1) {
				oldHeight = Screen.height;
				PlayerPrefs.SetInt("Screen.height", Screen.height);
			}
			int savedQuality = -1;
			float qualityScale = 1;
			switch (quality) {
			case Visual_Quality.High:
				savedQuality = 2;
				break;
			case Visual_Quality.Medium:
				savedQuality = 1;
				qualityScale = 0.8f;
				break;
			case Visual_Quality.Low:
				savedQuality = 0;
				qualityScale = 0.45f;
				break;
			}
			// e.g. a 1920x1080 base at Medium gives 1536x864, fullscreen; the int cast truncates
			// fractions.
			Screen.SetResolution((int)(oldWidth * qualityScale), (int)(oldHeight * qualityScale), true);
			PlayerPrefs.SetInt(PREFS_Visual_Quality, savedQuality);
		}
	}
}
