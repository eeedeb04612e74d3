/*
 * Declares a store catalog with no currencies, goods, packs or categories and a single
 * non-consumable full-game unlock; InitializeUnlockFull must run first, as UNLOCK_FULL stays null
 * until it does.
 */
using UnityEngine;
using Soomla.Store;

public class RalnelinGameAssets : IStoreAssets {

	public static NonConsumableItem UNLOCK_FULL;
	public static string UNLOCK_FULL_ItemID = "UNLOCK_FULL_ItemID";

	public int GetVersion() {
		return 0;
	}
	
	public VirtualCurrency[] GetCurrencies() {
		return new VirtualCurrency[] {};
	}

	public VirtualGood[] GetGoods() {
		return new VirtualGood[] {};
	}

	public VirtualCurrencyPack[] GetCurrencyPacks() {
		return new VirtualCurrencyPack[] {};
	}
	
	public VirtualCategory[] GetCategories() {
		return new VirtualCategory[] {};
	}

	public NonConsumableItem[] GetNonConsumableItems() {
		return new NonConsumableItem[] {UNLOCK_FULL};
	}

	/// <summary>
	/// Pairs the given market product ID with the fixed item ID as a non-consumable market purchase
	/// priced 4.99.
	/// </summary>
	public void InitializeUnlockFull(string productID) {
		UNLOCK_FULL = new NonConsumableItem(
			"UNLOCK FULL",
			"Unlock a full game",
			UNLOCK_FULL_ItemID,
			new PurchaseWithMarket(new MarketItem(productID, MarketItem.Consumable.NONCONSUMABLE, 4.99f))
		);
	}

}
