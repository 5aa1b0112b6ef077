/*
 * Slides in from a chosen side and lets the player trade XP for one more level of health, speed or
 * range. It then either loads the game scene or slides back out and calls the close callback. The
 * XP total and the upgrade levels live in MyPrefs, and PopulateValues rereads them after every
 * purchase so the labels stay current.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

namespace RALSALIO
{
	/// <summary>
	/// Spends experience points on health, speed and enemy-range upgrades before a game; the
	/// buttons named Health, Speed and Range call OnClickUpgrade.
	/// </summary>
	public class UpgradeDialog : MonoBehaviour
	{
		/// <summary>
		/// Each purchase costs this flat amount whatever the current level, so taking one stat from
		/// 0 to 3 costs 3000 XP.
		/// </summary>
		private const int XP_POINTS_PER_LEVEL = 1000;
		private const int MAX_UPGRADE_LEVEL = 3;

		/// <summary>
		/// These must match the button RectTransform names, because OnClickUpgrade picks the stat
		/// by rt.name.
		/// </summary>
		private const string HEALTH_UPGRADE = "Health";
		private const string SPEED_UPGRADE = "Speed";
		private const string RANGE_UPGRADE = "Range";

		[SerializeField]
		private Text xpPointsText;
		[SerializeField]
		private Text healthText;
		[SerializeField]
		private Text speedText;
		[SerializeField]
		private Text rangeText;

		private PositionType cameFrom;

		public event System.Action OnTapClose;

		void Start()
		{
			PopulateValues();
		}

		public void Show(System.Action callback, PositionType from)
		{
			cameFrom = from;
			// Assigning rather than adding replaces any earlier listener.
			OnTapClose = callback;
			gameObject.SetActive(true);
			// Starting one screen away on that side, the dialog moves to the origin over half a
			// second.
			transform.position = SceneController.GetPosition(from);
			transform.DOMove(Vector3.zero, 0.5f).SetEase(Ease.Linear);
		}

		public void OnClickUpgrade(RectTransform rt)
		{
			SoundController.PlayButtonSound();
			rt.DOShakeScale(0.5f, 0.1f, 10, 90f);

			int level = GetUpgradeLevel(rt.name);
			if (level < 0)
			{
				Debug.LogError("Invalid Upgrade Name");
				return;
			}

			// Example: at level 1 with 2500 XP both checks pass, leaving 1500 XP and level 2. At
			// level 3 the top-level notice shows even with XP to spare.
			int points = MyPrefs.GetTotalXpPoints();
			if (level >= MAX_UPGRADE_LEVEL)
			{
				Dialogue.InstantiateInfoDialogue().SetDescription(rt.name + " is already at the " + SceneController.getColoredString("TOP LEVEL") + ".");
			}
			else if (points < XP_POINTS_PER_LEVEL)
			{
				Dialogue.InstantiateInfoDialogue().SetDescription("You need " + SceneController.getColoredString(XP_POINTS_PER_LEVEL + " XP") + " for this upgrade. Play more to earn points.");
			}
			else
			{
				MyPrefs.SetTotalXpPoints(points - XP_POINTS_PER_LEVEL);
				SetUpgradeLevel(rt.name, level + 1);
				PopulateValues();
			}
		}

		public void OnClickPlay(RectTransform rt)
		{
			SoundController.PlayButtonSound();
			// Removing the Button stops a second tap from queueing another scene load during the
			// shake.
			Destroy(rt.GetComponent<Button>());
			rt.DOShakeScale(0.5f, 0.1f, 10, 90f).OnComplete(() =>
			{
				Dialogue.ShowInfoDialogue("Loading ......");
				Invoke("LoadGameScene", 0.5f);
			});
		}

		public void OnClickClose(RectTransform rt)
		{
			SoundController.PlayButtonSound();
			Destroy(rt.GetComponent<Button>());
			rt.DOShakeScale(0.5f, 0.1f, 10, 90f);

			// Passing cameFrom makes the dialog leave by the side it entered.
			CloseSelf(cameFrom);
			if (OnTapClose != null)
			{
				OnTapClose();
			}
		}

		void LoadGameScene()
		{
			SceneManager.LoadSceneAsync((int)SceneController.SceneIndex.GameScene);
		}

		void CloseSelf(PositionType to)
		{
			transform.DOMove(SceneController.GetPosition(to), 0.5f).SetEase(Ease.Linear).OnComplete(() =>
			{
				// The object is destroyed one more second after the slide ends.
				Destroy(gameObject, 1f);
			});
		}

		void PopulateValues()
		{
			xpPointsText.text = string.Empty + MyPrefs.GetTotalXpPoints();
			healthText.text = MyPrefs.GetHealthUpgrade() + "/" + MAX_UPGRADE_LEVEL;
			speedText.text = MyPrefs.GetSpeedUpgrade() + "/" + MAX_UPGRADE_LEVEL;
			rangeText.text = MyPrefs.GetEnemyRangeUpgrade() + "/" + MAX_UPGRADE_LEVEL;
		}

		/// <summary>
		/// -1 for a name that is not an upgrade.
		/// </summary>
		int GetUpgradeLevel(string upgradeName)
		{
			switch (upgradeName)
			{
			case HEALTH_UPGRADE:
				return MyPrefs.GetHealthUpgrade();
			case SPEED_UPGRADE:
				return MyPrefs.GetSpeedUpgrade();
			case RANGE_UPGRADE:
				return MyPrefs.GetEnemyRangeUpgrade();
			default:
				// OnClickUpgrade treats any negative value as an unknown button name and stops.
				return -1;
			}
		}

		void SetUpgradeLevel(string upgradeName, int level)
		{
			switch (upgradeName)
			{
			case HEALTH_UPGRADE:
				MyPrefs.SetHealthUpgrade(level);
				break;
			case SPEED_UPGRADE:
				MyPrefs.SetSpeedUpgrade(level);
				break;
			case RANGE_UPGRADE:
				MyPrefs.SetEnemyRangeUpgrade(level);
				break;
			}
		}
	}
}
