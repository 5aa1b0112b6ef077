using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace RALSALIO
{
	/// <summary>
	/// Info dialog with a text, an okay and a close button. Okay runs the owner's callback and
	/// then closes; close just closes.
	/// </summary>
	public class Dialogue : MonoBehaviour
	{
		private const string INFO_DIALOGUE_PATH = "Prefabs/InfoDialogue";

		[SerializeField]
		private Text descriptionText;
		[SerializeField]
		private GameObject okayButton;
		[SerializeField]
		private GameObject closeButton;

		private System.Action onClickOkay;
		private System.Action onClickClose;
		private bool isClosing;

		/// <summary>
		/// A new dialog shows its okay button and hides its close button.
		/// </summary>
		public static Dialogue InstantiateInfoDialogue()
		{
			Dialogue dialogue = Instantiate(Resources.Load<Dialogue>(INFO_DIALOGUE_PATH));
			dialogue.gameObject.SetActive(true);
			return dialogue.SetOkayButtonActive(true).SetCloseButtonActive(false);
		}

		public static Dialogue ShowInfoDialogue(string description)
		{
			return InstantiateInfoDialogue().SetDescription(description);
		}

		public Dialogue SetDescription(string description)
		{
			descriptionText.text = description;
			return this;
		}

		public Dialogue SetOkayButtonActive(bool isActive)
		{
			okayButton.SetActive(isActive);
			return this;
		}

		public Dialogue SetCloseButtonActive(bool isActive)
		{
			closeButton.SetActive(isActive);
			return this;
		}

		public Dialogue SetOnClickOkay(System.Action callback)
		{
			onClickOkay = callback;
			return this;
		}

		public Dialogue SetOnClickClose(System.Action callback)
		{
			onClickClose = callback;
			return this;
		}

		public void OnClickOkay(RectTransform rt)
		{
			OnClickButton(rt, onClickOkay);
		}

		public void OnClickClose(RectTransform rt)
		{
			OnClickButton(rt, onClickClose);
		}

		/// <summary>
		/// Only the first tap counts, so a callback cannot run twice while the button shakes.
		/// </summary>
		void OnClickButton(RectTransform rt, System.Action callback)
		{
			if (isClosing)
			{
				return;
			}
			isClosing = true;
			SoundController.PlayButtonSound();
			rt.DOShakeScale(0.5f, 0.1f, 10, 90f).OnComplete(() =>
			{
				if (callback != null)
				{
					callback();
				}
				gameObject.SetActive(false);
				Destroy(gameObject, 1f);
			});
		}
	}
}
