// Stand-in for the game's ad plugin (AdController: AdMob banner, interstitials, rewarded videos,
// Chartboost more-apps). Plain: every ad "shows" at once and is written to standard output.
// Written from the game's calls; only what the game uses.
using System.Collections.Generic;
using Store;

namespace Store
{
	public enum AdType { INTERSTITIAL, REWARDED_VIDEO }

	public enum AdStatus { DISPLAYED, COMPLETED }

	public enum AdExtraKey { EXTRA_REWARDED_CUSTOM_DATA }
}

public class AdController
{
	static readonly AdController instance = new AdController();

	/// <summary>Raised as an ad is displayed and as it completes.</summary>
	public static event System.Action<AdType, AdStatus, Dictionary<AdExtraKey, object>> OnAdAction;

	/// <summary>For tests: whether a rewarded video can be shown (on by default).</summary>
	internal static bool rewardedVideoAvailable = true;

	public static AdController Instance
	{
		get { return instance; }
	}

	public static AdController SharedInstance()
	{
		return instance;
	}

	public void ShowAdmobBanner()
	{
		if (InventoryController.isRemoveAdsUnLocked())
			return;
		UnityEngine.Debug.Log("ad: banner shown");
	}

	public void HideAdmobBanner()
	{
		UnityEngine.Debug.Log("ad: banner hidden");
	}

	/// <summary>An interstitial, DISPLAYED then COMPLETED; nothing once remove-ads is owned.</summary>
	public void ShowBestFullscreenAd()
	{
		if (InventoryController.isRemoveAdsUnLocked())
			return;
		UnityEngine.Debug.Log("ad: interstitial shown");
		Raise(AdType.INTERSTITIAL, AdStatus.DISPLAYED, new Dictionary<AdExtraKey, object>());
		Raise(AdType.INTERSTITIAL, AdStatus.COMPLETED, new Dictionary<AdExtraKey, object>());
	}

	public bool isRewardedVideoAdAvailable()
	{
		return rewardedVideoAvailable;
	}

	/// <summary>When available: DISPLAYED then COMPLETED with the custom data, and true.</summary>
	public bool ShowBestRewardedVideo(string customData)
	{
		if (!rewardedVideoAvailable)
		{
			UnityEngine.Debug.Log("ad: rewarded video not available");
			return false;
		}
		UnityEngine.Debug.Log("ad: rewarded video shown");
		Raise(AdType.REWARDED_VIDEO, AdStatus.DISPLAYED, new Dictionary<AdExtraKey, object> { { AdExtraKey.EXTRA_REWARDED_CUSTOM_DATA, customData } });
		Raise(AdType.REWARDED_VIDEO, AdStatus.COMPLETED, new Dictionary<AdExtraKey, object> { { AdExtraKey.EXTRA_REWARDED_CUSTOM_DATA, customData } });
		return true;
	}

	public bool ShowChartboostMoreApps()
	{
		UnityEngine.Debug.Log("ad: more apps shown");
		return true;
	}

	static void Raise(AdType type, AdStatus status, Dictionary<AdExtraKey, object> extras)
	{
		if (OnAdAction != null)
			OnAdAction(type, status, extras);
	}

	/// <summary>Back to defaults, with no listeners (the engine calls it when everything is reset).</summary>
	internal static void Reset()
	{
		rewardedVideoAvailable = true;
		OnAdAction = null;
	}
}
