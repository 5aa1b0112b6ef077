// Stand-in for the game's in-app purchase plugin (InventoryController, app store billing).
// It answers unpaid: purchases fail and a restore restores nothing; only a test may complete a
// purchase. Each step is written to standard output. Written from the game's calls.
using System.Collections.Generic;

public enum PurchaseStatus { SUCCESS, FAILED }

public enum PurchaseType { REMOVE_ADS, RESTORE }

public enum InventoryExtraKey { EXTRA_ERROR_STRING, EXTRA_PURCHASE_TYPE, EXTRA_PURCHASE_ID }

public class InventoryController
{
	internal const string RemoveAdsProductId = "com.calderel.dinosimulator.removeads";

	static readonly InventoryController instance = new InventoryController();
	static bool removeAdsOwned;

	/// <summary>Raised with the result of a purchase or a restore.</summary>
	public static event System.Action<PurchaseStatus, Dictionary<InventoryExtraKey, object>> OnPurchase;

	public static InventoryController Instance
	{
		get { return instance; }
	}

	public static bool isRemoveAdsUnLocked()
	{
		return removeAdsOwned;
	}

	/// <summary>The store cannot take the payment: FAILED with an error string.</summary>
	public static void PurchaseRemoveAds()
	{
		UnityEngine.Debug.Log("store: purchase failed");
		Raise(PurchaseStatus.FAILED, new Dictionary<InventoryExtraKey, object>
		{
			{ InventoryExtraKey.EXTRA_ERROR_STRING, "The store could not take the payment. Please try again later." }
		});
	}

	/// <summary>A restore that finds nothing to restore.</summary>
	public void RestorePurchases()
	{
		UnityEngine.Debug.Log("store: restore purchases, nothing to restore");
		Raise(PurchaseStatus.SUCCESS, new Dictionary<InventoryExtraKey, object>
		{
			{ InventoryExtraKey.EXTRA_PURCHASE_TYPE, (int)PurchaseType.RESTORE }
		});
	}

	/// <summary>For tests only: completes a purchase of productId.</summary>
	internal static void CompletePurchase(string productId)
	{
		if (productId == RemoveAdsProductId)
			removeAdsOwned = true;
		UnityEngine.Debug.Log("store: purchase completed " + productId);
		Raise(PurchaseStatus.SUCCESS, new Dictionary<InventoryExtraKey, object>
		{
			{ InventoryExtraKey.EXTRA_PURCHASE_TYPE, (int)PurchaseType.REMOVE_ADS },
			{ InventoryExtraKey.EXTRA_PURCHASE_ID, productId }
		});
	}

	static void Raise(PurchaseStatus status, Dictionary<InventoryExtraKey, object> extras)
	{
		if (OnPurchase != null)
			OnPurchase(status, extras);
	}

	/// <summary>Back to defaults, with no listeners (the engine calls it when everything is reset).</summary>
	internal static void Reset()
	{
		removeAdsOwned = false;
		OnPurchase = null;
	}
}
