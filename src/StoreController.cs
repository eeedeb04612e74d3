/*
 * Runs the store screen. It builds one StoreItemObject per entry in storeItemData, sorts the items
 * by price in a paged grid, and keeps the coin balance in PlayerPrefs under "CURRENT_COIN".
 * Clicking a COIN item opens coinPopup, whose Yes event buys the item with coins. Clicking a
 * PASSWORD item opens the keypad, whose returned number unlocks the item. Either way of buying
 * marks the data entry bought, saves "STOREITEM_SOLD" plus the name as 1, and refreshes the
 * clicked item. Category filters switch items active or inactive, then restore the grid, panel and
 * page count.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ralnelin;

public class StoreController : MonoBehaviour {
	
	public StoreItemData storeItemData;
	private List<StoreItemObject> storeItemObjectList = new List<StoreItemObject>();
	public StoreItemObject storeItemObjectResource;
	public UIPanel storeItemPanel;
	public UIGrid storeItemContainer;
	
	//For collider of grid drag panel
	public float gridColliderCenterZ;
	
	/// <summary>
	/// Pages needed for the active items at maxPerPage each, recounted on every filter change.
	/// </summary>
	private int totalPage;
	public UILabel labelCurrentPage;
	public UILabel labelTotalPage;
	public UILabel labelCurrentCoin;
	
	private int maxPerPage=6;
	/// <summary>
	/// One page move shifts the grid by this many cell widths.
	/// </summary>
	private int maxPerHorizontal = 3;
	private int currentPage=1;
	
	public UIPopup coinPopup;
	public PasswordDevice passwordPopup;
	public GameObject unlockFullGameButton;
	
	private TweenPosition gridTween;
	private float gridMoveSpecialOffset;
	
	/// <summary>
	/// Captured in Awake so that ResetGridBack can undo dragging.
	/// </summary>
	private Vector3 panelInitialPosition = Vector3.zero;
	private Vector4 panelInitialClippingRange = Vector4.zero;
	/// <summary>
	/// Last clicked item. Both transactions find its data entry by matching item name.
	/// </summary>
	private StoreItemObject currentSelectStoreItem;
	
	private void Awake()
	{
		panelInitialPosition = storeItemPanel.transform.localPosition;
		panelInitialClippingRange = storeItemPanel.clipRange;
	}
	
	// Use this for initialization
	void Start () {
	
		if(MainApp.ApplicationLanguage == LANGUAGE.French)
		{
			// French builds hide the full-game unlock button.
			unlockFullGameButton.SetActive(false);
		}
	
		//Create Button
		for(int i=0; i<storeItemData.storeItemList.Count; i++)
		{
			StoreItemObject itemObject = (StoreItemObject)Instantiate(storeItemObjectResource);
			
			//Attach button to grid
			Transform itemTransform = itemObject.transform;
			itemTransform.parent = storeItemContainer.transform;
			
			// Zero position and unit scale leave the layout to the grid's Reposition.
			itemTransform.localPosition = Vector3.zero;
			itemTransform.localScale = Vector3.one;
			
			itemObject.SetGreyOut(true);
			
			SetStoreItemObjectByStoreInfo(itemObject, storeItemData.storeItemList[i]);
			itemObject.OnSelectStoreItem+=OnSelectStoreItem;
			storeItemObjectList.Add(itemObject);
		}
		
		// Sorting must come before renaming, so that StoreObject000 is the cheapest item. The zero
		// padding keeps names such as StoreObject002 and StoreObject010 in the same order
		// alphabetically and numerically.
		SortListByPrice();
		RenameAndRepositionInGrid();
		InitializePageNumber();
		UpdatePageNumberToUI();
	
		gridTween = storeItemContainer.GetComponent<TweenPosition>();
		// Reuses a TweenPosition already on the grid, and adds one only if none exists.
		if(gridTween==null) gridTween = storeItemContainer.gameObject.AddComponent<TweenPosition>();
	
		UpdateCoinUI(GetCurrentCoin());
		UpdateStoreItemGreyoOut(GetCurrentCoin());
		
		coinPopup.OnYesEvent+=OnPurchaseOK;
		passwordPopup.OnReturnPassword+=OnReturnPassword;
		
		// Collider setup runs 0.1 seconds later, after the grid and its items are laid out.
		StartCoroutine(AddDraggablePanelContentsScriptToGrid(0.1f));
	}
	
	private IEnumerator AddDraggablePanelContentsScriptToGrid(float delay)
	{
		yield return new WaitForSeconds(delay);
		// NGUITools fits a BoxCollider to the grid's widgets. Only its z center is then moved to
		// gridColliderCenterZ.
		BoxCollider storeItemContainerBoxCollider = NGUITools.AddWidgetCollider(storeItemContainer.gameObject);
		storeItemContainerBoxCollider.center = new Vector3(storeItemContainerBoxCollider.center.x,storeItemContainerBoxCollider.center.y,gridColliderCenterZ);
		// UIDragPanelContents is added only once, however many times this coroutine runs.
		if(storeItemContainer.GetComponent<UIDragPanelContents>()==null) storeItemContainer.gameObject.AddComponent<UIDragPanelContents>();
	}

	private void OnReturnPassword(int returnedPass)
	{
		ProcessStoreTransaction_Password(returnedPass);
	}
	
	/// <summary>
	/// Items of any other type open no popup.
	/// </summary>
	private void OnSelectStoreItem(StoreItemObject currentSelectStoreItem)
	{
		this.currentSelectStoreItem = currentSelectStoreItem;
		if(this.currentSelectStoreItem.ItemType==STOREITEM_TYPE.COIN)
		{
			coinPopup.ShowPopup();
		}
		else if(this.currentSelectStoreItem.ItemType==STOREITEM_TYPE.PASSWORD)
		{
			passwordPopup.ShowPopup();
		}
	}
	
	private void OnPurchaseOK()
	{
		ProcessStoreTransaction();
	}
	
	private void ProcessStoreTransaction()
	{	
		for(int i=0; i<storeItemData.storeItemList.Count; i++)
		{
			// Only the first entry whose name matches is used; the loop breaks after it whether or
			// not the purchase succeeded.
			if(storeItemData.storeItemList[i].itemName.CompareTo(currentSelectStoreItem.ItemName)==0)
			{
				int currentMoney = GetCurrentCoin();
				// If the coins fall short, DeductCoin returns false and nothing is bought, saved
				// or refreshed.
				if(DeductCoin(ref currentMoney,storeItemData.storeItemList[i].price))
				{
					storeItemData.storeItemList[i].bIsBrought=true;
					PlayerPrefs.SetInt("STOREITEM_SOLD"+storeItemData.storeItemList[i].itemName,1);
					
					// Coins are saved first, and the grey-out is then redone from the saved
					// balance.
					SetCurrentCoin(currentMoney);
					
					UpdateStoreItemGreyoOut(GetCurrentCoin());
					
					SetStoreItemObjectByStoreInfo(currentSelectStoreItem, storeItemData.storeItemList[i]);
					
					AchievementManager.Instance.CheckAccomplishAchievements();
					
					audio.Play();
					
					// Categories other than DECORATION and CLOTH send no analytics click.
					switch(currentSelectStoreItem.Category)
					{
						case STOREITEM_CATEGORY.DECORATION:
							ATInternetManager.Instance.SetClick("Shop::Decorations::"+currentSelectStoreItem.ItemName);
							break;
						case STOREITEM_CATEGORY.CLOTH:
							ATInternetManager.Instance.SetClick("Shop::Clothes::"+currentSelectStoreItem.ItemName);
							break;
					}
				}
					
			
				break;
			}
		}
	}
	
	private void ProcessStoreTransaction_Password(int returnedPassword)
	{
		for(int i=0; i<storeItemData.storeItemList.Count; i++)
		{
			if(storeItemData.storeItemList[i].itemName.CompareTo(currentSelectStoreItem.ItemName)==0)
			{
				// The keypad's int is compared with the stored int. A stored 472 matches keyed
				// digits 0,4,7,2, because "0472" parses to 472. A password purchase leaves coins
				// untouched, and a mismatch only logs.
				if(storeItemData.storeItemList[i].password==returnedPassword)
				{					
					storeItemData.storeItemList[i].bIsBrought=true;
					PlayerPrefs.SetInt("STOREITEM_SOLD"+storeItemData.storeItemList[i].itemName,1);
					
					SetStoreItemObjectByStoreInfo(currentSelectStoreItem, storeItemData.storeItemList[i]);
					
					AchievementManager.Instance.CheckAccomplishAchievements();

					audio.Play();
				}
				else
				{
					Debug.Log("Password Incorrect");
				}
			
				break;
			}
		}
	}
	
	private void UpdateStoreItemGreyoOut(int currentMoney)
	{
		for(int i=0; i<storeItemObjectList.Count; i++)
		{
			// An item is greyed out when its price is above the balance. With 50 coins, a price of
			// 60 is greyed and a price of 50 is not.
			storeItemObjectList[i].SetGreyOut(storeItemObjectList[i].Price>currentMoney);
		}
	}
	
	/// <summary>
	/// Works on the caller's copy through ref, and the caller saves the result. A negative price
	/// succeeds without changing coins. With 100 coins and a price of 30, currentCoin becomes 70
	/// and the label shows 70. With a price of 130, it returns false and the value stays 100.
	/// </summary>
	private bool DeductCoin(ref int currentCoin, int buyPrice)
	{
		if(buyPrice<0)
			return true;
		
		if(currentCoin>=buyPrice)
		{
			currentCoin = currentCoin - buyPrice;
			UpdateCoinUI(currentCoin);
			return true;
		}
		else
		{
			return false;
		}
	}
	
	private void UpdateCoinUI(int currentCoin)
	{
		labelCurrentCoin.text = currentCoin.ToString();
	}
	
	private int GetCurrentCoin()
	{
		// Returns 0 when the key has never been written.
		return PlayerPrefs.GetInt("CURRENT_COIN");
	}
	
	private void SetCurrentCoin(int newCurrentCoin)
	{
		PlayerPrefs.SetInt("CURRENT_COIN",newCurrentCoin);
	}
	
	/// <summary>
	/// The order matters. SetLock reads itemType, and SetSold reads both itemType and bIsLock, so
	/// type, then lock, then sold must come last. InfoLine1 gives the text for the current
	/// language, while InfoLine2 is the raw field.
	/// </summary>
	private void SetStoreItemObjectByStoreInfo(StoreItemObject itemObject, StoreItemInfo itemInfo)
	{
		itemObject.SetName(itemInfo.itemName);
		itemObject.SetImage(itemInfo.image);
		itemObject.SetPrice(itemInfo.price);
		itemObject.SetItemType(itemInfo.itemType);
		itemObject.SetInfo1(itemInfo.InfoLine1);
		itemObject.SetInfo2(itemInfo.InfoLine2);
		itemObject.SetItemCategory(itemInfo.itemCategory);
		itemObject.SetLock(itemInfo.bIsLock);
		itemObject.SetSold(itemInfo.bIsBrought);
	}
	
	private void InitializePageNumber()
	{
		currentPage = 1;
		totalPage = CalculateTotalPage();
	}
	
	private void UpdatePageNumberToUI()
	{
		labelCurrentPage.text = currentPage.ToString();
		labelTotalPage.text = totalPage.ToString();
	}	
	
	private void SortListByPrice()
	{
		// OrderBy is stable, so items with equal prices keep their creation order.
		storeItemObjectList = storeItemObjectList.OrderBy(o=>o.Price).ToList();
	}
	
	private void RenameAndRepositionInGrid()
	{
		for(int i=0; i<storeItemObjectList.Count; i++)
		{
			storeItemObjectList[i].gameObject.name = "StoreObject"+i.ToString("000");
		}
		
		storeItemContainer.Reposition();
	}
	
	private void ShowAllCategory()
	{
		for(int i=0; i<storeItemObjectList.Count; i++)
		{
			storeItemObjectList[i].gameObject.SetActive(true);
		}
	}
	
	private void FilterCategory(STOREITEM_CATEGORY category)
	{
		for(int i=0; i<storeItemObjectList.Count; i++)
		{
			storeItemObjectList[i].gameObject.SetActive(storeItemObjectList[i].Category==category);
		}
	}
	
	/// <summary>
	/// Only active items are counted. Seven active items give CeilToInt(7/6) = 2 pages, and none
	/// gives 0.
	/// </summary>
	private int CalculateTotalPage()
	{
		int validItemNum = 0;
		for(int i=0; i<storeItemObjectList.Count; i++)
		{
			if(storeItemObjectList[i].gameObject.activeSelf)
				validItemNum++;
		}
		
		return Mathf.CeilToInt((float)validItemNum/(float)maxPerPage);
	}
	
	///Button press event
	public void OnAllPurchaseButtonPress()
	{
		ShowAllCategory();
		ResetGridBack();
		ATInternetManager.Instance.SetClick("Shop::Filters::All the objects");
	}
	
	public void OnDecorationButtonPress()
	{
		FilterCategory(STOREITEM_CATEGORY.DECORATION);
		ResetGridBack();
		ATInternetManager.Instance.SetClick("Shop::Filters::Decorations");
	}
	
	public void OnClothButtonPress()
	{
		FilterCategory(STOREITEM_CATEGORY.CLOTH);
		ResetGridBack();
		ATInternetManager.Instance.SetClick("Shop::Filters::Clothes");
	}
	
	public void OnUnlockFullButtonPress()
	{
		Debug.Log("UnlockFull Button Press");
	}
	
	///grid control
	private void MoveGridToLeft()
	{
		// The move starts at the current position and shifts x by cellWidth times 3 plus
		// gridMoveSpecialOffset; y and z keep the tween's previous target. With a cellWidth of 200
		// the shift is 600. Reset rewinds the tween so that Play(true) runs it forward from the
		// start.
		gridTween.from = gridTween.cachedTransform.localPosition;
		gridTween.to = new Vector3(gridTween.cachedTransform.localPosition.x
								  +storeItemContainer.cellWidth*maxPerHorizontal +gridMoveSpecialOffset,
								   gridTween.to.y,
								   gridTween.to.z);
		
		gridTween.Reset();
		gridTween.Play(true);
	}
	
	private void MoveGridToRight()
	{
		gridTween.from = gridTween.cachedTransform.localPosition;
		// Mirror of MoveGridToLeft, shifting x by the same amount in the negative direction.
		gridTween.to = new Vector3(gridTween.cachedTransform.localPosition.x
								  -storeItemContainer.cellWidth*maxPerHorizontal -gridMoveSpecialOffset,
								   gridTween.to.y,
								   gridTween.to.z);
		
		gridTween.Reset();
		gridTween.Play(true);
	}
	
	private void ResetGridBack()
	{
		storeItemContainer.Reposition();
		// Only the clip range's x and y offsets are restored; its size in z and w stays as it is.
		storeItemPanel.transform.localPosition = panelInitialPosition;
		storeItemPanel.clipRange = new Vector4(panelInitialClippingRange.x
											  ,panelInitialClippingRange.y,
											   storeItemPanel.clipRange.z,
											   storeItemPanel.clipRange.w);
		
		// Paging restarts at 1 with a recount of the items that are now active.
		InitializePageNumber();
		UpdatePageNumberToUI();
		
		// The collider is resized to the shown items; the grid keeps its one UIDragPanelContents.
		StartCoroutine(AddDraggablePanelContentsScriptToGrid(0.1f));
	}
}
