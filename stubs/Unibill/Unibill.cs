// Stand-in for Unibill (the billing plug-in), a service the machines here lack. Initialise reports ready with
// the product ids of the game's inventory file (Resources/unibillInventory.json, as Unibill reads it);
// every purchase answers unpaid on the next frame, as a store answers later: it fails and never completes.
// Only a test's own call may complete one.
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Unibill
{
	public enum PurchaseFailureReason { USER_CANCELLED, PAYMENT_DECLINED }

	public class PurchaseEvent
	{
		public PurchasableItem PurchasedItem { get; internal set; }
		public string Receipt { get; internal set; }
		public string TransactionId { get; internal set; }
	}

	public class PurchaseFailedEvent
	{
		public PurchasableItem PurchasedItem { get; internal set; }
		public PurchaseFailureReason Reason { get; internal set; }
	}
}

public enum UnibillState { SUCCESS, CRITICAL_ERROR }
public enum UnibillError { UNIBILLER_MISSING_CONFIG }

public class PurchasableItem
{
	public string Id { get; internal set; }
	public string name { get; internal set; }
	public string description { get; internal set; }
	public decimal localizedPrice { get; internal set; }
	public string localizedPriceString { get; internal set; }
}

public static class Unibiller
{
	public static event Action<UnibillState> onBillerReady;
	public static event Action<Unibill.PurchaseEvent> onPurchaseCompleteEvent;
	public static event Action<Unibill.PurchaseFailedEvent> onPurchaseFailed;
	public static event Action<PurchasableItem> onPurchaseRefunded;

	public static PurchasableItem[] AllPurchasableItems { get; private set; } = new PurchasableItem[0];
	public static UnibillError[] Errors { get; private set; } = new UnibillError[0];
	static int transactions;
	static readonly System.Collections.Generic.List<string> pending = new System.Collections.Generic.List<string>();

	public static void Initialise()
	{
		string file = Path.Combine(UnityEngine.Resources.folder, "unibillInventory.json");
		if (!File.Exists(file))
		{
			Errors = new[] { UnibillError.UNIBILLER_MISSING_CONFIG };
			if (onBillerReady != null) onBillerReady(UnibillState.CRITICAL_ERROR);
			return;
		}
		AllPurchasableItems = JArray.Parse(File.ReadAllText(file)).Select(j => new PurchasableItem
		{
			Id = (string)j["id"], name = (string)j["name"], description = (string)j["description"],
			localizedPrice = (decimal)j["price"], localizedPriceString = "$" + ((decimal)j["price"]).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)
		}).ToArray();
		Errors = new UnibillError[0];
		if (onBillerReady != null) onBillerReady(UnibillState.SUCCESS);
	}

	public static PurchasableItem GetPurchasableItemById(string id) { return AllPurchasableItems.FirstOrDefault(i => i.Id == id); }

	// No store to pay in: the purchase is declined.
	public static void initiatePurchase(string id, string developerPayload)
	{
		PurchasableItem item = GetPurchasableItemById(id);
		if (item == null) return;
		pending.Add(id);
		UnityEngine.Frames.later.Add(() =>
		{
			if (!pending.Remove(id)) return;
			UnityEngine.Debug.Log("Unibill: purchase of " + id + " declined (no store)");
			if (onPurchaseFailed != null)
				onPurchaseFailed(new Unibill.PurchaseFailedEvent { PurchasedItem = item, Reason = Unibill.PurchaseFailureReason.PAYMENT_DECLINED });
		});
	}

	// For tests only: the store's answer, before its unpaid one, that the purchase started of this item was paid.
	public static bool CompletePurchaseForTest(string id)
	{
		if (!pending.Remove(id)) return false;
		PurchasableItem item = GetPurchasableItemById(id);
		if (onPurchaseCompleteEvent != null)
			onPurchaseCompleteEvent(new Unibill.PurchaseEvent { PurchasedItem = item, Receipt = "test", TransactionId = "test-" + ++transactions });
		return true;
	}

	public static void restoreTransactions() { UnityEngine.Debug.Log("Unibill: nothing to restore"); }
	public static void clearTransactions() { }
}
