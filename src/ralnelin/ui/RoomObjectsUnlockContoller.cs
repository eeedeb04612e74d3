/*
 * Applies purchase state to room objects in Start. It maps each RoomObjectDatabase by ID, then
 * walks the store item list. Every locker of a room object whose ID matches a store itemName is
 * unlocked when the item is bought and locked otherwise. Room objects without a matching store
 * item are left untouched.
 */
using UnityEngine;
using System.Collections.Generic;
using ralnelin.template;

namespace ralnelin.ui {
	
	public class RoomObjectsUnlockContoller : MonoBehaviour {

		public StoreItemData StoreItemData;
		public RoomObjectDatabase[] RoomObjectDatabase;

		private void Awake () {

		}

		private void Start () {
			//build the Dictionary 
			Dictionary<string, RoomObjectDatabase> RoomItemMap = new Dictionary<string, RoomObjectDatabase>(RoomObjectDatabase.Length);
            
			for(int i = 0, size = RoomObjectDatabase.Length; i < size; i++) {
				// IDs must be unique, because Dictionary.Add throws on a duplicate key.
				RoomItemMap.Add(RoomObjectDatabase[i].ID, RoomObjectDatabase[i]);
			}
			
			List<StoreItemInfo> ItemInfoList = StoreItemData.StoreItemList;
			for(int i = 0, size = ItemInfoList.Count; i < size; i++) {
				// A store item with no matching room object is skipped.
				if(RoomItemMap.ContainsKey(ItemInfoList[i].itemName)) {
					RoomObjectDatabase roomObject = RoomItemMap[ItemInfoList[i].itemName];
					RoomObjectLocker[] Lockers = roomObject.Buttons;
					for(int j = 0, innerSize = Lockers.Length; j < innerSize; j++) {
						if(ItemInfoList[i].bIsBrought) { //unlock the Room item
							Lockers[j].IsLocked = false;
						} else {
							Lockers[j].IsLocked = true;
						}
					}
				}
			}
		}
	}

}
