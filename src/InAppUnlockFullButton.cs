/*
 * Buys the full unlock on click, or restores purchases if the store already holds it, and each
 * frame hides its object once the saved INAPP_UNLOCK_ALL value is 1; French runs remove only this
 * component.
 */
using UnityEngine;
using Soomla.Store;

public class InAppUnlockFullButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
		if(MainApp.ApplicationLanguage == LANGUAGE.French) {
			Destroy(this);
		}
	}
	
	// Update is called once per frame
	void Update () {
		CheckInApp();
	}
	
	void CheckInApp() {
		if(PlayerPrefs.GetInt("INAPP_UNLOCK_ALL", 0) == 1) {
			gameObject.SetActive(false);
		}
	}

	void OnClick() {
		if(!StoreInventory.NonConsumableItemExists(RalnelinGameAssets.UNLOCK_FULL_ItemID)) {
			StoreInventory.BuyItem(RalnelinGameAssets.UNLOCK_FULL_ItemID);
		} else {
			SoomlaStore.RestoreTransactions();
		}
	}

}
