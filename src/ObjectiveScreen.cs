/*
 * Shows the level objective before play. Show stores the callback, types the target text and spins
 * the sunrays without end. Update loads the target's model on demand and keeps it turning. OK
 * shakes the button, then StartGame runs the callback and destroys the screen.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace RALSALIO {
	public class ObjectiveScreen : MonoBehaviour {

		public Text targetText;
		public RectTransform targetPosition;
		public RectTransform sunrays;

		public delegate void TapAction();
		public event TapAction OnTapOkay;

		private Transform targetObject;

		public void ShowObjectiveScreen(TapAction OnTap) {
			gameObject.SetActive(true);
			// Assigning with = replaces any earlier subscriber, so only this callback runs.
			OnTapOkay = OnTap;

			Level level = LevelController.Instance.CurrentLevel;

			// e.g. targetCount 5 and targetName "Car" gives "Destroy 5 Cars!", with the count and
			// name colored.
			string param = "Destroy "+SceneController.getColoredString(level.targetCount + " "+level.targetName + "s")+ "!";
			targetText.DOText(param, 0.5f, true);

			sunrays.DOLocalRotate(new Vector3(0, 0, 360), 7.5f, RotateMode.LocalAxisAdd).SetLoops(-1, LoopType.Restart).SetEase(Ease.Linear);

		}

		void Update() {
			if (targetObject != null) {
				targetObject.Rotate(0, 15 * Time.deltaTime, 0);
				// Zeroing x and z keeps the model upright while it spins at 15 degrees per second
				// about Y.
				targetObject.localEulerAngles = new Vector3(0, targetObject.localEulerAngles.y, 0);
			} else {
				// While no model is held, the load from Resources/Models is attempted again each
				// frame. A found model is parented to the anchor, scaled by 100 and set to local z
				// = -60.
				Transform clone = Resources.Load<Transform>("Models/"+LevelController.Instance.CurrentLevel.targetName);
				if (clone != null) {
					Transform targetObject = MonoBehaviour.Instantiate(clone, targetPosition.position, Quaternion.identity);
					targetObject.SetParent(targetPosition);
					targetObject.localScale = Vector3.one * 100;
					Vector3 position = targetObject.localPosition;
					position.z = -60;
					targetObject.localPosition = position;
					this.targetObject = targetObject;
				}
			}
		}

		public void OnClickOkay(RectTransform rt) {
			SoundController.PlayButtonSound();
			// animate rt
			rt.DOShakeScale(0.5f, 0.1f, 10, 90f).OnComplete(StartGame);
		}

		public void StartGame() {
			// notify owner and close self
			if (OnTapOkay != null) {
				OnTapOkay();
			}
			gameObject.SetActive(false);
			Destroy(gameObject, 1f);
		}
	}
}
