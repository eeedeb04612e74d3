/*
 * One store tile. It holds its item's name, type, category, price, lock and sold state, and the
 * setters update its sprites and labels to match. Grey-out, lock and sold can each disable clicks
 * by turning off both this component and buttonEventCall. Each path that turns clicks back on
 * checks the other states first, so an item is clickable only while it is affordable or a password
 * item, unlocked and unsold. OnClick raises OnSelectStoreItem with this tile.
 */
using UnityEngine;
using System;

public class StoreItemObject : MonoBehaviour {

	public UITexture itemImage;
	public UISprite itemSoldImage;
	
	public UILabel info1;
	public UILabel info2;
	
	public UISprite itemTypeIcon;
	public string itemTypeIconName_Lock;
	public string itemTypeIconName_Coin;
	public string itemTypeIconName_Password;
	
	public UILabel priceLabel;
	
	public UISprite itemBG;
	
	public Action<StoreItemObject> OnSelectStoreItem;
	
	public UIButtonEventCall buttonEventCall;
	
	///Current data
	private string itemName;
	private STOREITEM_TYPE itemType;
	private STOREITEM_CATEGORY itemCategory;
	private int price;
	
	private bool bIsLock;
	private bool bIsSold;
	
	
	
	public string ItemName
	{
		get
		{
			return itemName;
		}
	}
	public int Price
	{
		get
		{
			return price;
		}
	}
	
	public Transform CachedTransform
	{
		get
		{
			// Falls back to the transform if the getter runs before Awake or after null was set.
			if(cachedTransform==null)
				cachedTransform=transform;
			
			return cachedTransform;
		}
		set
		{
			cachedTransform=value;
		}
	}
	
	public STOREITEM_TYPE ItemType
	{
		get
		{
			return itemType;
		}
	}
	
	public STOREITEM_CATEGORY Category
	{
		get
		{
			return itemCategory;
		}
	}
	
	Transform cachedTransform;

	
	private void Awake()
	{
		cachedTransform = transform;
	}
	
	public void SetGreyOut(bool bIsGreyOut)
	{
		// Password items are never greyed, because they are bought with a password rather than
		// coins.
		if(bIsGreyOut && itemType!=STOREITEM_TYPE.PASSWORD)
		{
			itemBG.color = Color.gray;
			
			itemImage.color = Color.gray;
			
			enabled = false;
			buttonEventCall.enabled = false;
		}
		else
		{
			itemBG.color = Color.white;
			
			itemImage.color = Color.white;
			
			// Re-enabling skips sold and locked items so they stay unclickable.
			if(!bIsSold && !bIsLock)
			{
				enabled = true;
				buttonEventCall.enabled = true;
			}
		}
	}
	
	public void SetSold(bool bIsSold)
	{
		this.bIsSold = bIsSold;
		if(this.bIsSold)
		{
			itemImage.gameObject.SetActive(false);
			itemBG.gameObject.SetActive(false);
			itemTypeIcon.gameObject.SetActive(false);
			priceLabel.gameObject.SetActive(false);
			itemBG.gameObject.SetActive(false);
			itemSoldImage.gameObject.SetActive(true);
			
			enabled = false;
			buttonEventCall.enabled = false;
		}
		else
		{
			// The image comes back only if a texture was set, since SetImage hides it when given
			// null.
			if((itemImage.mainTexture)!=null)
			{
				itemImage.gameObject.SetActive(true);
			}
			
			itemBG.gameObject.SetActive(true);
			itemTypeIcon.gameObject.SetActive(true);
			
			// The price label appears only for unlocked coin items, because password items show no
			// price.
			if(!bIsLock && itemType!=STOREITEM_TYPE.PASSWORD)
			{
				priceLabel.gameObject.SetActive(true);
			}
			
			itemBG.gameObject.SetActive(true);
			
			itemSoldImage.gameObject.SetActive(false);
			
			if(!bIsLock)
			{
				enabled = true;
				buttonEventCall.enabled = true;
			}
		}
	}
	
	/// <summary>
	/// Locking swaps the icon and hides the price. Unlocking restores the icon for the item's type,
	/// and reenables clicks only if the item is unsold.
	/// </summary>
	public void SetLock(bool bIsLock)
	{
		this.bIsLock = bIsLock;
		
		if(this.bIsLock)
		{
			itemTypeIcon.spriteName = itemTypeIconName_Lock;
			
			priceLabel.gameObject.SetActive(false);
			
			enabled = false;
			buttonEventCall.enabled = false;
		}
		else
		{
			itemTypeIcon.spriteName = (itemType==STOREITEM_TYPE.PASSWORD) ? itemTypeIconName_Password : itemTypeIconName_Coin;
			
			if(!bIsSold && itemType!=STOREITEM_TYPE.PASSWORD)
			{
				priceLabel.gameObject.SetActive(true);
			}
			
			if(!bIsSold)
			{
				enabled = true;
				buttonEventCall.enabled = true;
			}
		}
	}
	
	public void SetImage(Texture2D image)
	{
		if(image!=null)
		{
			// A non-null image is assigned without reactivating the object; SetSold(false) later
			// shows it.
			itemImage.mainTexture = image;
		}
		else
		{
			itemImage.gameObject.SetActive(false);
		}
	}
	
	public void SetName(string itemName)
	{
		this.itemName = itemName;
	}
	
	public void SetInfo1(string info1)
	{
		this.info1.text = info1;
	}
	
	public void SetInfo2(string info2)
	{
		this.info2.text = info2;
	}
	
	public void SetItemType(STOREITEM_TYPE itemType)
	{
		this.itemType = itemType;
		// Types other than COIN and PASSWORD leave the icon and price label as they were.
		if(this.itemType == STOREITEM_TYPE.COIN)
		{
			itemTypeIcon.spriteName = itemTypeIconName_Coin;
			
			priceLabel.gameObject.SetActive(true);
		}
		else if(this.itemType == STOREITEM_TYPE.PASSWORD)
		{
			itemTypeIcon.spriteName = itemTypeIconName_Password;
			
			priceLabel.gameObject.SetActive(false);
		}
	}
	
	public void SetItemCategory(STOREITEM_CATEGORY itemCategory)
	{
		this.itemCategory = itemCategory;
	}
	
	public void SetPrice(int price)
	{
		this.price = price;
		priceLabel.text = price.ToString();
	}


    void OnClick()
    {
		// Unity messages can still reach a disabled component, so clicks are refused here.
		if(!enabled)
			return;
		
		Debug.Log("Click "+itemName);
		ActionOnSelectStoreItem(this);
    }
	
	private void ActionOnSelectStoreItem(StoreItemObject currentSelectStoreItem)
	{
		if(OnSelectStoreItem!=null)
		{
			OnSelectStoreItem(currentSelectStoreItem);
		}
	}
}
