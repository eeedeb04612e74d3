/*
 * A persistent singleton reads the app language from a LocalizationData asset and then drives
 * scene-level services. Start subscribes OnBeginScene and OnEndScene to the scene events and sets
 * up the loading UI and social login. For languages other than French, it also initializes the
 * Soomla store and registers purchase callbacks. On each scene change, the billing service is
 * started or stopped and analytics pages are sent. All purchase and restore callbacks end in
 * CheckAndSaveUnlockData, which records the full unlock in PlayerPrefs.
 */
using System;
using Soomla.Store;
using UnityEngine;

public class MainApp : MonoBehaviour
{
	public SocialData socialData;

	/// <summary>
	/// Static, so it survives the destroyed duplicates; if the asset is missing it keeps the enum's
	/// default value.
	/// </summary>
	private static LANGUAGE applicationLanguage;
	/// <summary>
	/// Real time between frames, found in Update as the absolute difference from prevRealtime; for
	/// example prev 10.000 and now 10.016 gives 0.016.
	/// </summary>
	private float deltaTime = 0;
	private float prevRealtime = 0;
	
	public static MainApp instance = null;
	/// <summary>
	/// AddComponent runs Awake at once, and Awake stores the new component in instance because it
	/// is still null, so both assignments point to the same object.
	/// </summary>
	public static MainApp Instance
	{
		get
		{
			if(instance == null)
			{
				instance = new GameObject("[_MainApp]").AddComponent<MainApp>();
				SceneLoadingManager.Instance.FinishedSceneLoadingSetup();		// ↑GameObject를 생성하면서 Awake함수가 수행 되므로, FinishedSceneLoadingSetup()함수가 언제나 최초에만 수행 됨.
			}
			return instance;
		}
	}
	
	/// <summary>
	/// The first instance wins; a later one destroys its GameObject and returns before
	/// DontDestroyOnLoad and the language load, so it cannot reset applicationLanguage.
	/// </summary>
	public void Awake()
	{
		if(instance == null)
		{
			instance = this;
		}
		else
		{
			Destroy(gameObject);
			return;
		}
		
		DontDestroyOnLoad(gameObject);

		// Loaded by asset name from a Resources folder; if the load returns null, the language
		// stays at its current static value.
		LocalizationData localizationData = (LocalizationData)Resources.Load("LocalizationData", typeof(LocalizationData));
		if (localizationData != null)
		{
			applicationLanguage = localizationData.CurrentLanguage;
		}
	}
	
	/// <summary>
	/// Runs on the ON_BEGINSCENE event and acts only on exact scene names; an unlisted scene gets
	/// no analytics call.
	/// </summary>
	public void OnBeginScene()
	{
		Debug.Log("START SCENE");
		
		// The billing service is started only on the Main menu and Store scenes, and never for
		// French.
		if (Application.loadedLevelName.CompareTo("Main menu") == 0 || Application.loadedLevelName.CompareTo("Store") == 0)
		{
			if (applicationLanguage != LANGUAGE.French)
			{
				Debug.Log("Start [IAB Service]");
				Soomla.Store.SoomlaStore.StartIabServiceInBg();
			}
		}

		// ATInternet ****
		if (Application.loadedLevelName.Equals("Splash Screen"))
		{
			// Each branch usually sets the page name and then the global indicators; Karaoke game,
			// Score and Song Studio send indicators only.
			ralnelin.ATInternetManager.Instance.SetPage("Autres_applis::RalneLin::Open::Splashscreen");
			ralnelin.ATInternetManager.Instance.SetGlobalIndicators("Splashscreen", AlvoFenHub.Instance.IsAuthenticated(), AlvoFenHub.Instance.ID, AlvoFenHub.Instance.Age);
		}
		else if (Application.loadedLevelName.Equals("Main menu"))
		{
			ralnelin.ATInternetManager.Instance.SetPage("Autres_applis::RalneLin::Menu::Main Menu");
			ralnelin.ATInternetManager.Instance.SetGlobalIndicators("Main Menu", AlvoFenHub.Instance.IsAuthenticated(), AlvoFenHub.Instance.ID, AlvoFenHub.Instance.Age);
		}
		else if (Application.loadedLevelName.Equals("Level select karaoke"))
		{
			ralnelin.ATInternetManager.Instance.SetPage("Autres_applis::RalneLin::Karaoke::Karaoke list");
			ralnelin.ATInternetManager.Instance.SetGlobalIndicators("Karaoke list", AlvoFenHub.Instance.IsAuthenticated(), AlvoFenHub.Instance.ID, AlvoFenHub.Instance.Age);
		}
		else if (Application.loadedLevelName.Equals("Level select rhythm"))
		{
			ralnelin.ATInternetManager.Instance.SetPage("Autres_applis::RalneLin::Dance::Dance List");
			ralnelin.ATInternetManager.Instance.SetGlobalIndicators("Dance List", AlvoFenHub.Instance.IsAuthenticated(), AlvoFenHub.Instance.ID, AlvoFenHub.Instance.Age);
		}
		else if (Application.loadedLevelName.Equals("Karaoke game"))
		{
			ralnelin.ATInternetManager.Instance.SetGlobalIndicators("Karaoke game", AlvoFenHub.Instance.IsAuthenticated(), AlvoFenHub.Instance.ID, AlvoFenHub.Instance.Age);
		}
		else if (Application.loadedLevelName.Equals("Score"))
		{
			ralnelin.ATInternetManager.Instance.SetGlobalIndicators("Score screen", AlvoFenHub.Instance.IsAuthenticated(), AlvoFenHub.Instance.ID, AlvoFenHub.Instance.Age);
		}
		else if (Application.loadedLevelName.Equals("Achievements")) 
		{
			ralnelin.ATInternetManager.Instance.SetPage("Autres_applis::RalneLin::Achievements::Achievement list");
			ralnelin.ATInternetManager.Instance.SetGlobalIndicators("Achievement list", AlvoFenHub.Instance.IsAuthenticated(), AlvoFenHub.Instance.ID, AlvoFenHub.Instance.Age);
		}
		else if (Application.loadedLevelName.Equals("Store"))
		{
			ralnelin.ATInternetManager.Instance.SetPage("Autres_applis::RalneLin::Recording Room::Shop");
			ralnelin.ATInternetManager.Instance.SetGlobalIndicators("Shop", AlvoFenHub.Instance.IsAuthenticated(), AlvoFenHub.Instance.ID, AlvoFenHub.Instance.Age);
		}
		else if (Application.loadedLevelName.Equals("Avatar")) 
		{
			ralnelin.ATInternetManager.Instance.SetPage("Autres_applis::RalneLin::Recording Room::Avatar creator");
			ralnelin.ATInternetManager.Instance.SetGlobalIndicators("Avatar creator", AlvoFenHub.Instance.IsAuthenticated(), AlvoFenHub.Instance.ID, AlvoFenHub.Instance.Age);
		}
		else if (Application.loadedLevelName.Equals("Room objects")) 
		{
			ralnelin.ATInternetManager.Instance.SetPage("Autres_applis::RalneLin::Recording Room::Room customization");
			ralnelin.ATInternetManager.Instance.SetGlobalIndicators("Room customization", AlvoFenHub.Instance.IsAuthenticated(), AlvoFenHub.Instance.ID, AlvoFenHub.Instance.Age);
		}
		else if (Application.loadedLevelName.Equals("Song Studio"))
		{
			ralnelin.ATInternetManager.Instance.SetGlobalIndicators("Song studio", AlvoFenHub.Instance.IsAuthenticated(), AlvoFenHub.Instance.ID, AlvoFenHub.Instance.Age);
		}
		
		// Renews the AlvoFenHub token on every entry to the main menu, after the analytics calls.
		if (Application.loadedLevelName.CompareTo("Main menu") == 0)
		{
			AlvoFenHub.Instance.RenewToken();
		}
	}
	
	/// <summary>
	/// Stops billing at the end of any scene for non-French languages, whichever scene started it.
	/// </summary>
	public void OnEndScene()
	{
		Debug.Log("END SCENE");
		
		if (applicationLanguage != LANGUAGE.French)
		{
			Debug.Log("Stop [IAB Service]");
			Soomla.Store.SoomlaStore.StopIabServiceInBg();
		}

		// ATInternet ****
		if (Application.loadedLevelName.Equals("Splash Screen"))
		{
			ralnelin.ATInternetManager.Instance.SetPage("Autres_applis::RalneLin::Close::Splashscreen");
		}
	}
	
	/// <summary>
	/// Event names are marked permanent before the listeners are added, and both listeners belong
	/// to this object, which survives scene loads.
	/// </summary>
	void Start()
	{
		EventManager.MarkAsPermanent("ON_BEGINSCENE");
		EventManager.MarkAsPermanent("ON_ENDEDSCENE");
		
		EventManager.AddListener("ON_BEGINSCENE", OnBeginScene);
		EventManager.AddListener("ON_ENDEDSCENE", OnEndScene);
		// The first scene is not reached through the loader, so its begin is broadcast here.
		SceneLoadingManager.Instance.FinishedSceneLoadingSetup();
		
		LLRSceneLoadingUI LLRUI = new LLRSceneLoadingUI("LoadingScreenCam");
		SceneLoadingManager.Instance.SetUILoading(LLRUI);

		SocialHub.Instance.Initialize();
		
		// When socialData is null the store is not initialized, but the store callbacks below are
		// still subscribed.
		if (applicationLanguage != LANGUAGE.French)
		{
			Debug.Log("1");
			if(socialData != null)
			{
				Debug.Log("2");

				RalnelinGameAssets ralnelinGameAssets = new RalnelinGameAssets();
				Debug.Log(socialData.InappData.InAppID);
				ralnelinGameAssets.InitializeUnlockFull(socialData.InappData.InAppID);
				// Assets are given the in-app ID before SoomlaStore.Initialize receives them.
				SoomlaStore.Initialize(ralnelinGameAssets);
			}
			Debug.Log("3");
			StoreEvents.OnMarketPurchase += OnMarketPurchase;
			StoreEvents.OnRestoreTransactionsFinished += OnRestoreTransactionsFinished;
			StoreEvents.OnUnexpectedErrorInStore += OnUnexpectedErrorInStore;
			StoreEvents.OnMarketPurchaseCancelled += onMarketPurchaseCancelled;
			StoreEvents.OnRestoreTransactionsStarted += OnRestoreTransactionsStarted;

			StoreEvents.OnItemPurchased += OnItemPurchased;
		}

		if (applicationLanguage != LANGUAGE.French)
		{
			// Started in the same non-French case, after initialization, for the first scene.
			SoomlaStore.StartIabServiceInBg();
		}

		if (socialData != null)
		{
			Debug.Log(socialData.InappData.InAppID);
		}
		// Authentication follows SocialHub.Initialize, which runs earlier in Start.
		SocialHub.Instance.Authenticate();
	}

	public void Update()
	{
		deltaTime = prevRealtime - Time.realtimeSinceStartup;
		deltaTime = Mathf.Abs(deltaTime);

		prevRealtime = Time.realtimeSinceStartup;
	}

	/// <summary>
	/// Resets the reference time so the first Update after regaining focus does not count the time
	/// spent away.
	/// </summary>
	public void OnApplicationFocus()
	{
		prevRealtime = Time.realtimeSinceStartup;
	}
	
	// Callback event

	protected void OnApplicationPause(bool pause)
	{
		// pause is true when the app goes to the background and false when it returns.
		if (pause == true)
		{
			// ATInternet ****
			ralnelin.ATInternetManager.Instance.SetPage("Autres_applis::RalneLin::Open / Close::Put to sleep/background");
		}
		else
		{
			ralnelin.ATInternetManager.Instance.SetPage("Autres_applis::RalneLin::Open / Close::Back from background");
		}
	}
	
	protected void OnApplicationQuit()
	{
		// ATInternet ****
		ralnelin.ATInternetManager.Instance.SetPage("Autres_applis::RalneLin::Open / Close::Kill application");
	}

	/// <summary>
	/// Both this and OnMarketPurchase route to CheckAndSaveUnlockData, so one purchase may arrive
	/// twice; the saved flag keeps the second call from doing anything.
	/// </summary>
	private void OnItemPurchased (Soomla.Store.PurchasableVirtualItem pvi)
	{
		Debug.Log("[MY] : OnItemPurchased");
		Debug.Log("PVI = " + pvi.ItemId);

		CheckAndSaveUnlockData(pvi.ItemId);
	}

	private void onMarketPurchaseCancelled(Soomla.Store.PurchasableVirtualItem pvi)
	{
		Debug.Log("[MY] : purchase cancelled");
	}
	
	private void OnUnexpectedErrorInStore(string error)
	{
		Debug.Log("[MY] : error = " + error);
	}
	
	public void OnRestoreTransactionsStarted() 
	{
		Debug.Log("[MY] : OnRestoreTransactions Started");
	}
	
	/// <summary>
	/// Checks the inventory whether or not success is true, so a restored unlock is saved even on a
	/// reported failure.
	/// </summary>
	public void OnRestoreTransactionsFinished(bool success)
	{
		Debug.Log("[MY] : OnRestoreTransactions = " + success);

		Debug.Log("X1");
		
		if (StoreInventory.NonConsumableItemExists(RalnelinGameAssets.UNLOCK_FULL_ItemID))
		{
			Debug.Log("X2");
			CheckAndSaveUnlockData(RalnelinGameAssets.UNLOCK_FULL_ItemID);
		}
	}
	
	public void OnMarketPurchase(Soomla.Store.PurchasableVirtualItem pvi, string purchaseToken, string payload) // Purchase completed
	{
		Debug.Log ("[MY] : OnMarketPurchase");
		Debug.Log ("[MY] : " + pvi.ItemId);

		CheckAndSaveUnlockData(pvi.ItemId);
	}

	/// <summary>
	/// Acts only for the full-unlock item and only while the flag is 0. For example, after a
	/// purchase sets it to 1, a later restore saves nothing and is not tracked again.
	/// </summary>
	private void CheckAndSaveUnlockData (string returnedItemID)
	{
		if (RalnelinGameAssets.UNLOCK_FULL.ItemId.CompareTo(returnedItemID) == 0)
		{
			int unlockFull = PlayerPrefs.GetInt("INAPP_UNLOCK_ALL", 0);
			if (unlockFull == 0)
			{
				PlayerPrefs.SetInt("INAPP_UNLOCK_ALL", 1);
				PlayerPrefs.Save();
				
				ralnelin.AppsFlyerManager.Instance.TrackInAppPurchase();
			}
		}
	}

	/// <summary>
	/// Read-only; LocalizeSetter and MainMenuController read it to choose text and store behaviour.
	/// </summary>
	public static LANGUAGE ApplicationLanguage
	{
		get
		{
			return applicationLanguage;
		}
	}
}
