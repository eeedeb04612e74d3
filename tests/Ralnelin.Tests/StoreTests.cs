/*
 * Tests the store scene: selling for coins, filtering, paging arrows, the confirm popup and the
 * keypad code for password items. OpenStore builds the whole scene in code with saved coins, a
 * template tile, a confirm popup with half-second scale tweens and a ten-key pad. It then
 * activates the scene and steps one frame. Tiles, Buy and Enter reach the objects through the
 * fields OpenStore sets, so every test calls OpenStore first. Coin sales go tile click → popup →
 * Yes, and the coins change only after the popup has shrunk away. Time is therefore run between
 * steps.
 */
using System.Collections.Generic;
using System.Linq;
using ralnelin;
using ralnelin.ui;
using UnityEngine;
using Xunit;

namespace Ralnelin.Tests
{
	public class StoreTests : WorldTest
	{
		/// <summary>
		/// Each OpenStore call overwrites these fields with the objects of the scene it builds,
		/// including after the restart in the sale test.
		/// </summary>
		StoreController store;
		PurchaseConfirmPopup coinPopup;
		GameObject yes, modalSheet, allFilter, clothFilter;
		UIScrollArrowButton leftArrow, rightArrow;
		PasswordDevice keypad;
		PasswordDeviceButton[] keys;
		PasswordDeviceSendButton send;
		UISprite[] slots;

		static GameObject Obj(GameObject parent, string name)
		{
			GameObject go = new GameObject(name);
			go.transform.parent = parent.transform;
			return go;
		}

		/// <summary>
		/// Returns the button's object, so UICamera.Click can be aimed at it.
		/// </summary>
		static GameObject Button(GameObject parent, string name, GameObject target, string function)
		{
			UIButtonMessage message = Child<UIButtonMessage>(parent, name);
			message.target = target;
			message.functionName = function;
			return message.gameObject;
		}

		/// <summary>An iTweenEvent scaling go over half a second, calling back the popup when it is the scale-down.</summary>
		static void Scale(GameObject go, string name, float to, GameObject popup = null)
		{
			// Z stays at 1 while X and Y go to the target, so the object scales only in the UI
			// plane.
			iTweenEvent tween = go.AddComponent<iTweenEvent>();
			tween.tweenName = name;
			tween.Values["scale"] = new Vector3(to, to, 1f);
			tween.Values["time"] = 0.5f;
			if (popup == null) return;
			tween.Values["oncomplete"] = "OnPopupScaleDownFinished";
			tween.Values["oncompletetarget"] = popup;
		}

		static UIScrollArrowButton Arrow(GameObject parent, ScrollType to, UIDraggablePanel panel)
		{
			// The test reads the arrow's BoxCollider to tell whether the arrow is enabled.
			UIScrollArrowButton arrow = Child<UIScrollArrowButton>(parent, to + "Arrow");
			arrow.gameObject.AddComponent<BoxCollider>();
			arrow.ScrollTo = to;
			arrow.DraggablePanel = panel;
			arrow.Background = arrow.gameObject.AddComponent<UISprite>();
			return arrow;
		}

		/// <summary>What the "Store" scene holds, with the coins saved so far, then its first frame.</summary>
		void OpenStore(StoreItemData data, int coins)
		{
			// The coins are saved before the scene is built, so the store reads them when it
			// starts.
			PlayerPrefs.SetInt("CURRENT_COIN", coins);
			new GameObject("[ATInternet Manager]").AddComponent<ATInternetManager>();

			// The inactive parent keeps the template tile from waking. The store builds its tiles
			// from storeItemObjectResource.
			GameObject prefabs = new GameObject("Prefabs");
			prefabs.SetActive(false);
			StoreItemObject tile = Child<StoreItemObject>(prefabs, "StoreItem");
			GameObject t = tile.gameObject;
			tile.itemImage = Child<UITexture>(t);
			tile.itemSoldImage = Child<UISprite>(t, "Sold");
			// The Sold image starts hidden. The tests take it as shown only for sold items.
			tile.itemSoldImage.gameObject.SetActive(false);
			tile.info1 = Child<UILabel>(t);
			tile.info2 = Child<UILabel>(t);
			tile.itemTypeIcon = Child<UISprite>(t, "Icon");
			tile.priceLabel = Child<UILabel>(t, "Price");
			tile.itemBG = Child<UISprite>(t, "Background");
			tile.buttonEventCall = t.AddComponent<UIButtonEventCall>();

			GameObject root = SceneRoot("Store");
			Child<AchievementManager>(root).AchievementData = ScriptableObject.CreateInstance<ralnelin.data.AchievementData>();
			store = Child<StoreController>(root);
			AudioSource sound = store.gameObject.AddComponent<AudioSource>();
			// 8000 samples at 8000 Hz in one channel make a one-second clip, long enough to still
			// be playing when the sale asserts run.
			sound.clip = AudioClip.Create("Bought", 8000, 1, 8000, false, false);
			store.storeItemData = data;
			store.storeItemObjectResource = tile;
			store.storeItemPanel = Child<UIPanel>(root, "Panel");
			// A width of 600 centred on x 200 spans −100 to 500, which fits the first three
			// 200-apart tiles at 0, 200 and 400.
			store.storeItemPanel.clipRange = new Vector4(200f, 0f, 600f, 400f);
			UIDraggablePanel draggable = store.storeItemPanel.gameObject.AddComponent<UIDraggablePanel>();
			store.storeItemContainer = Child<UIGrid>(store.storeItemPanel.gameObject, "Grid");
			// A sorted NGUI grid orders its children by name before laying them out.
			store.storeItemContainer.sorted = true;
			store.labelCurrentPage = Child<UILabel>(root);
			store.labelTotalPage = Child<UILabel>(root);
			store.labelCurrentCoin = Child<UILabel>(root);
			store.unlockFullGameButton = Obj(root, "UnlockFull");
			leftArrow = Arrow(root, ScrollType.Left, draggable);
			rightArrow = Arrow(root, ScrollType.Right, draggable);
			allFilter = Button(root, "All", store.gameObject, "OnAllPurchaseButtonPress");
			Button(root, "Decorations", store.gameObject, "OnDecorationButtonPress");
			clothFilter = Button(root, "Clothes", store.gameObject, "OnClothButtonPress");
			Obj(root, "Back").AddComponent<UIButtonLoadScene>().sceneToLoad = "Main menu";

			coinPopup = Child<PurchaseConfirmPopup>(root, "CoinPopup");
			GameObject p = coinPopup.gameObject;
			coinPopup.Popup = Obj(p, "Window");
			// The window starts at scale zero. ScaleUp grows it in half a second, and ScaleDown
			// shrinks it back and then calls OnPopupScaleDownFinished on the popup.
			coinPopup.Popup.transform.localScale = new Vector3(0f, 0f, 1f);
			Scale(coinPopup.Popup, "ScaleUp", 1f);
			Scale(coinPopup.Popup, "ScaleDown", 0f, p);
			// The backdrop is itself a button that sends OnClickedModalSheet. Because it starts
			// inactive, activeSelf tells whether the popup is open.
			modalSheet = coinPopup.ModalSheet = Button(p, "ModalSheet", p, "OnClickedModalSheet");
			modalSheet.SetActive(false);
			yes = coinPopup.YesButton = Button(coinPopup.Popup, "Yes", p, "OnClickedYesButton");
			coinPopup.NoButton = Button(coinPopup.Popup, "No", p, "OnClickedNoButton");
			Scale(coinPopup.YesButton, "ScaleUp", 1f);
			Scale(coinPopup.NoButton, "ScaleUp", 1f);

			// The device wakes before the keys, and its Awake greys the send key.
			keypad = store.passwordPopup = Child<PasswordDevice>(root, "PasswordDevice");
			GameObject pad = Obj(root, "Keypad");
			send = Child<PasswordDeviceSendButton>(pad, "Send");
			send.gameObject.AddComponent<BoxCollider>();
			send.gameObject.AddComponent<UIImageButton>();
			send.currentSprite = send.gameObject.AddComponent<UISprite>();
			send.passwordDevice = keypad;
			keypad.sendButton = send;
			// There are four slots, one per entered digit. passwordInfo maps digit d to the sprite
			// "Digit"+d, so after 2, 5, 8 the third slot shows "Digit8".
			slots = Enumerable.Range(0, 4).Select(i => Child<UISprite>(pad, "Slot" + i)).ToArray();
			keypad.passwordDigitInfo = slots.Select(s => new PASSWORDDIGIT_INFO { passwordItemSprite = s }).ToArray();
			keypad.passwordInfo = Enumerable.Range(0, 10).Select(d => new PASSWORD_INFO { passwordNumber = d, passwordItemSpriteName = "Digit" + d }).ToArray();
			// Key d sends d, so keys[d] is the key for digit d.
			keys = Enumerable.Range(0, 10).Select(d => Child<PasswordDeviceButton>(pad, "Key" + d)).ToArray();
			for (int d = 0; d < 10; d++)
			{
				keys[d].passwordDevice = keypad;
				keys[d].passwordNumber = d;
			}
			keypad.tweenBG = Child<TweenScale>(keypad.gameObject, "Background");
			keypad.tweenDevice = new UITweener[] { pad.AddComponent<TweenPosition>() };
			// The keypad tweens start disabled.
			keypad.tweenBG.enabled = keypad.tweenDevice[0].enabled = false;

			store.coinPopup = coinPopup;
			root.SetActive(true);
			Host.Step();
		}

		/// <summary>The tiles on show, left to right.</summary>
		List<StoreItemObject> Tiles()
		{
			// Only active tiles are counted, because a filter hides tiles. Ordering by x gives the
			// left-to-right order on screen.
			return store.storeItemContainer.GetComponentsInChildren<StoreItemObject>()
				.Where(t => t.gameObject.activeSelf).OrderBy(t => t.transform.localPosition.x).ToList();
		}

		StoreItemObject Tile(string name)
		{
			// Single fails the test if the name is missing or shown twice.
			return Tiles().Single(t => t.ItemName == name);
		}

		bool Sold(string name)
		{
			// A sale is stored as STOREITEM_SOLD plus the item name, set to 1.
			return PlayerPrefs.GetInt("STOREITEM_SOLD" + name, 0) == 1;
		}

		/// <summary>
		/// Buy waits 1 second so the half-second ScaleUp is done before Yes. It does not wait for
		/// the sale itself, so callers run time afterwards.
		/// </summary>
		void Buy(string name)
		{
			UICamera.Click(Tile(name).gameObject);
			Host.Run(1f);
			UICamera.Click(yes);
		}

		void Enter(params int[] digits)
		{
			foreach (int d in digits) UICamera.Click(keys[d].gameObject);
		}

		[Fact]
		public void StoreLaysOutFiltersAndSellsThroughTheConfirmPopup()
		{
			OpenStore(Resources.Load<StoreItemData>("StoreItemData"), 320);

			List<StoreItemObject> tiles = Tiles();
			// All nine items are shown in ascending price.
			Assert.Equal(new[] { 100, 150, 200, 250, 300, 350, 400, 450, 500 }, tiles.Select(t => t.Price));
			Assert.Equal(new[] { 0f, 200f, 400f }, tiles.Take(3).Select(t => t.transform.localPosition.x));
			Assert.Equal("Electric guitar", Tile("Guitar").info1.text);
			Assert.NotNull(Tile("Guitar").itemImage.mainTexture);
			Assert.Equal(new[] { "1", "2", "320" }, new[] { store.labelCurrentPage.text, store.labelTotalPage.text, store.labelCurrentCoin.text });
			// With 320 coins, exactly the tiles priced above 320 (350 to 500) are grey and
			// disabled.
			Assert.All(tiles, t => Assert.Equal(t.Price > 320, t.itemBG.color == Color.gray && !t.enabled));

			// A press held for one frame scrolls to the end: the right arrow's collider turns off
			// and the left one's turns on.
			UICamera.Press(rightArrow.gameObject, true);
			Host.Step();
			UICamera.Press(rightArrow.gameObject, false);
			Assert.False(rightArrow.collider.enabled);
			Assert.True(leftArrow.collider.enabled);

			// The cloth filter leaves three costumes, laid out again from x 0, and it resets the
			// panel to the start.
			UICamera.Click(clothFilter);
			Assert.Equal(new[] { "IrisCostume", "AurianaCostume", "TaliaCostume" }, Tiles().Select(t => t.ItemName));
			Assert.Equal(new[] { 0f, 200f, 400f }, Tiles().Select(t => t.transform.localPosition.x));
			Assert.False(leftArrow.collider.enabled);
			Assert.Equal(Vector3.zero, store.storeItemPanel.transform.localPosition);
			UICamera.Click(allFilter);
			Assert.Equal(9, Tiles().Count);
			Host.Run(0.2f);
			// However often the filter changes, the grid keeps exactly one UIDragPanelContents.
			Assert.Single(store.storeItemContainer.GetComponents<UIDragPanelContents>());

			Buy("Guitar");
			// The coins are still 320 at 0.3 seconds after Yes. They become 120 (320−200) once the
			// 0.5-second scale-down has finished.
			Host.Run(0.3f);
			Assert.Equal(320, PlayerPrefs.GetInt("CURRENT_COIN"));
			Host.Run(0.5f);
			Assert.Equal(120, PlayerPrefs.GetInt("CURRENT_COIN"));
			Assert.Equal("120", store.labelCurrentCoin.text);
			Assert.True(Sold("Guitar"));
			Assert.True(store.audio.isPlaying);
			Assert.True(Tile("Guitar").itemSoldImage.gameObject.activeSelf);
			Assert.False(Tile("Guitar").enabled);
			// The greying is redone against the new balance of 120: Speaker turns grey and
			// Microphone stays enabled.
			Assert.Equal(Color.gray, Tile("Speaker").itemBG.color);
			Assert.True(Tile("Microphone").enabled);
			Assert.Contains("com.syredex.atinternet.ATInternetManager.setClick(Shop::Decorations::Guitar, 4)", AndroidJavaObject.Calls);
			Assert.Empty(Host.Errors);

			// Restarting with the same data folder reloads the saved coins and sale flags. The
			// sold Guitar keeps its Sold image and opens no popup.
			Host.Quit();
			Host.Reset(DataPath);
			OpenStore(Resources.Load<StoreItemData>("StoreItemData"), PlayerPrefs.GetInt("CURRENT_COIN"));
			Assert.True(Tile("Guitar").itemSoldImage.gameObject.activeSelf);
			UICamera.Click(Tile("Guitar").gameObject);
			Host.Step();
			Assert.False(modalSheet.activeSelf);

			// An empty builder lets the Back button's scene load finish.
			Host.Scenes["Main menu"] = () => { };
			UICamera.Click(GameObject.Find("Back"));
			Assert.True(Host.RunUntil(() => Application.loadedLevelName == "Main menu", 5f));
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void TooFewCoinsOrTheBackdropBuysNothing()
		{
			OpenStore(Resources.Load<StoreItemData>("StoreItemData"), 320);
			// These counters show which popup events fire.
			int yesCount = 0, noCount = 0, cancelCount = 0;
			coinPopup.OnYesEvent += () => yesCount++;
			coinPopup.OnNoEvent += () => noCount++;
			coinPopup.OnCancleEvent += () => cancelCount++;

			UICamera.Click(Tile("StarWallpaper").gameObject);
			Host.Step();
			Assert.False(modalSheet.activeSelf);

			UICamera.Click(Tile("Guitar").gameObject);
			Host.Run(1f);
			Assert.True(modalSheet.activeSelf);
			// A click on the backdrop only cancels: neither Yes nor No fires.
			UICamera.Click(modalSheet);
			Assert.Equal(1, cancelCount);
			Host.Run(1f);
			Assert.Equal(new[] { 0, 0, 1 }, new[] { yesCount, noCount, cancelCount });

			// The balance drops below the price after the greying was worked out.
			PlayerPrefs.SetInt("CURRENT_COIN", 50);
			// The tile was greyed while the balance was 320, so it still opens. Yes fires, but
			// with 50 coins nothing is sold, charged or played.
			Buy("Guitar");
			Host.Run(1f);
			Assert.Equal(1, yesCount);
			Assert.Equal(50, PlayerPrefs.GetInt("CURRENT_COIN"));
			Assert.False(Sold("Guitar"));
			Assert.False(store.audio.isPlaying);
			Assert.False(Tile("Guitar").itemSoldImage.gameObject.activeSelf);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void CodeItemIsBoughtOnlyWithTheRightCodeOnTheKeypad()
		{
			StoreItemData data = ScriptableObject.CreateInstance<StoreItemData>();
			// Password 2580 belongs to a PASSWORD item priced at 100. The locked COIN item costs
			// 50, which the 100 coins would cover.
			data.storeItemList.Add(new StoreItemInfo { itemName = "CodeItem", itemType = STOREITEM_TYPE.PASSWORD, itemCategory = STOREITEM_CATEGORY.CLOTH, price = 100, password = 2580, infoLine1 = "Code item", infoLine2 = "" });
			data.storeItemList.Add(new StoreItemInfo { itemName = "LockedItem", itemType = STOREITEM_TYPE.COIN, itemCategory = STOREITEM_CATEGORY.DECORATION, price = 50, bIsLock = true, infoLine1 = "Locked item", infoLine2 = "" });
			OpenStore(data, 100);
			StoreItemObject tile = Tile("CodeItem");
			Assert.True(tile.enabled);
			// A code item shows no price label.
			Assert.False(tile.priceLabel.gameObject.activeSelf);
			// A locked item stays shut though the coins cover it.
			Assert.False(Tile("LockedItem").enabled);
			UICamera.Click(Tile("LockedItem").gameObject);
			Host.Run(1f);
			Assert.False(modalSheet.activeSelf);

			// Digits entered before a code tile is opened fill no slot.
			Enter(2);
			Assert.False(slots[0].gameObject.activeSelf);
			UICamera.Click(tile.gameObject);
			Host.Run(1f);
			// With only three of the four digits entered, send stays disabled and clicking it does
			// nothing.
			Enter(2, 5, 8);
			Assert.Equal("Digit8", slots[2].spriteName);
			Assert.False(send.collider.enabled);
			UICamera.Click(send.gameObject);
			Assert.False(send.collider.enabled);
			// The fourth digit makes 2581. Send turns on and white, but sending a wrong code sells
			// nothing and turns send off again.
			Enter(1);
			Assert.True(send.collider.enabled);
			Assert.Equal(Color.white, send.currentSprite.color);
			UICamera.Click(send.gameObject);
			Host.Run(1f);
			Assert.False(Sold("CodeItem"));
			Assert.False(tile.itemSoldImage.gameObject.activeSelf);
			Assert.False(send.collider.enabled);

			UICamera.Click(tile.gameObject);
			Host.Run(1f);
			Enter(2, 5, 8);
			Assert.False(send.collider.enabled);
			// 0 completes 2580, and the extra 9 after four digits leaves the code intact: the code
			// sale is done at once on send, with no time run.
			Enter(0, 9);
			UICamera.Click(send.gameObject);
			Assert.True(Sold("CodeItem"));
			Assert.True(tile.itemSoldImage.gameObject.activeSelf);
			Assert.True(store.audio.isPlaying);
			Assert.Empty(Host.Errors);
		}
	}
}
