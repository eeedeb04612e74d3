// Stand-in of the Soomla store (billing): there is no market here. It answers unpaid (a purchase is
// cancelled, a restore finds nothing) unless a test marked an item paid with
// SoomlaStore.MarkPaidForTest. The market answers on the next frame. All state, subscribers included,
// resets with the world.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Store
{
	public interface IStoreAssets
	{
		int GetVersion();
		VirtualCurrency[] GetCurrencies();
		VirtualGood[] GetGoods();
		VirtualCurrencyPack[] GetCurrencyPacks();
		VirtualCategory[] GetCategories();
		NonConsumableItem[] GetNonConsumableItems();
	}

	public abstract class VirtualItem
	{
		protected VirtualItem(string name, string description, string itemId)
		{
			Name = name;
			Description = description;
			ItemId = itemId;
		}

		public string Name { get; private set; }
		public string Description { get; private set; }
		public string ItemId { get; private set; }
	}

	public abstract class PurchasableVirtualItem : VirtualItem
	{
		protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId)
		{
			PurchaseType = purchaseType;
		}

		public PurchaseType PurchaseType { get; private set; }
	}

	public class NonConsumableItem : PurchasableVirtualItem
	{
		public NonConsumableItem(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType) { }
	}

	public class VirtualCurrency : VirtualItem
	{
		public VirtualCurrency(string name, string description, string itemId) : base(name, description, itemId) { }
	}

	public class VirtualGood : PurchasableVirtualItem
	{
		public VirtualGood(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType) { }
	}

	public class VirtualCurrencyPack : PurchasableVirtualItem
	{
		public VirtualCurrencyPack(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType) { }
	}

	public class VirtualCategory { }

	public abstract class PurchaseType { }

	public class PurchaseWithMarket : PurchaseType
	{
		public PurchaseWithMarket(MarketItem marketItem) { MarketItem = marketItem; }

		public MarketItem MarketItem { get; private set; }
	}

	public class MarketItem
	{
		public enum Consumable
		{
			NONCONSUMABLE,
			CONSUMABLE,
			SUBSCRIPTION
		}

		/// <summary>
		/// The consumable kind is dropped in this stub, so a MarketItem keeps only its product id
		/// and price, while Soomla's MarketItem keeps the consumable kind as well.
		/// </summary>
		public MarketItem(string productId, Consumable consumable, double price)
		{
			ProductId = productId;
			Price = price;
		}

		public string ProductId { get; private set; }
		public double Price { get; private set; }
	}

	public static class StoreEvents
	{
		public static Action<PurchasableVirtualItem, string, string> OnMarketPurchase;
		public static Action<PurchasableVirtualItem> OnMarketPurchaseCancelled;
		public static Action<PurchasableVirtualItem> OnItemPurchased;
		public static Action<bool> OnRestoreTransactionsFinished;
		public static Action OnRestoreTransactionsStarted;
		public static Action<string> OnUnexpectedErrorInStore;

		static StoreEvents()
		{
			Host.WorldReset += delegate
			{
				OnMarketPurchase = null;
				OnMarketPurchaseCancelled = null;
				OnItemPurchased = null;
				OnRestoreTransactionsFinished = null;
				OnRestoreTransactionsStarted = null;
				OnUnexpectedErrorInStore = null;
			};
		}
	}

	public static class SoomlaStore
	{
		internal static readonly Dictionary<string, PurchasableVirtualItem> items = new Dictionary<string, PurchasableVirtualItem>();
		internal static readonly List<string> paid = new List<string>();
		internal static readonly List<string> owned = new List<string>();
		static readonly List<Action> answers = new List<Action>();
		static int purchases;

		static SoomlaStore()
		{
			Host.WorldReset += delegate
			{
				items.Clear();
				paid.Clear();
				owned.Clear();
				answers.Clear();
				purchases = 0;
				IabServiceStarted = false;
			};
			Host.FrameStarted += delegate
			{
				Action[] due = answers.ToArray();
				answers.Clear();
				foreach (Action answer in due)
				{
					try
					{
						answer();
					}
					catch (Exception e)
					{
						Debug.LogException(e);
					}
				}
			};
		}

		public static bool IabServiceStarted { get; private set; }

		public static void Initialize(IStoreAssets storeAssets)
		{
			items.Clear();
			// Only the non-consumable items are registered here, so BuyItem on a good or currency
			// pack of the assets logs an error, unlike Soomla, whose store registers every kind of
			// item it is given.
			foreach (NonConsumableItem item in storeAssets.GetNonConsumableItems())
				if (item != null) items[item.ItemId] = item;
			Debug.Log("SoomlaStore: initialized, version " + storeAssets.GetVersion() + ", " + storeAssets.GetCurrencies().Length + " currencies, "
				+ storeAssets.GetGoods().Length + " goods, " + storeAssets.GetCurrencyPacks().Length + " currency packs, "
				+ storeAssets.GetCategories().Length + " categories, " + items.Count + " non-consumable items");
		}

		public static void StartIabServiceInBg()
		{
			IabServiceStarted = true;
			Debug.Log("SoomlaStore: IAB service started");
		}

		public static void StopIabServiceInBg()
		{
			IabServiceStarted = false;
			Debug.Log("SoomlaStore: IAB service stopped");
		}

		/// <summary>Stand-in only, for tests: the market holds a payment for the item, so a later BuyItem or RestoreTransactions succeeds.</summary>
		public static void MarkPaidForTest(string itemId)
		{
			if (!paid.Contains(itemId)) paid.Add(itemId);
		}

		/// <summary>Starts now; on the next frame every paid item of the store is owned and the restore finishes.</summary>
		public static void RestoreTransactions()
		{
			Debug.Log("SoomlaStore: restoring transactions");
			if (StoreEvents.OnRestoreTransactionsStarted != null) StoreEvents.OnRestoreTransactionsStarted();
			Later(delegate
			{
				foreach (string itemId in paid)
					if (items.ContainsKey(itemId) && !owned.Contains(itemId)) owned.Add(itemId);
				if (StoreEvents.OnRestoreTransactionsFinished != null) StoreEvents.OnRestoreTransactionsFinished(true);
			});
		}

		internal static void Later(Action answer) { answers.Add(answer); }

		internal static string NextPurchaseToken() { return "purchase-token-" + (++purchases); }
	}

	public static class StoreInventory
	{
		/// <summary>On the next frame: a paid item is owned (OnMarketPurchase, OnItemPurchased), any other is cancelled.</summary>
		public static void BuyItem(string itemId)
		{
			PurchasableVirtualItem item;
			if (!SoomlaStore.items.TryGetValue(itemId, out item))
			{
				// An unknown item id only logs an error and returns in this stub, unlike Soomla,
				// which throws VirtualItemNotFoundException.
				Debug.LogError("SoomlaStore: no item " + itemId + " in the store");
				return;
			}
			PurchaseWithMarket market = item.PurchaseType as PurchaseWithMarket;
			Debug.Log("SoomlaStore: buying " + itemId + (market != null ? " (product " + market.MarketItem.ProductId + ", " + market.MarketItem.Price + ")" : ""));
			SoomlaStore.Later(delegate
			{
				if (!SoomlaStore.paid.Contains(itemId))
				{
					if (StoreEvents.OnMarketPurchaseCancelled != null) StoreEvents.OnMarketPurchaseCancelled(item);
					return;
				}
				if (!SoomlaStore.owned.Contains(itemId)) SoomlaStore.owned.Add(itemId);
				if (StoreEvents.OnMarketPurchase != null) StoreEvents.OnMarketPurchase(item, SoomlaStore.NextPurchaseToken(), "");
				if (StoreEvents.OnItemPurchased != null) StoreEvents.OnItemPurchased(item);
			});
		}

		public static bool NonConsumableItemExists(string itemId)
		{
			return SoomlaStore.owned.Contains(itemId);
		}
	}
}
