using UnityEngine;
using ralnelin.data;

namespace ralnelin.statistic{
	public class UpsightManager : MonoBehaviour {
	
		private const string MainMenuPlacementID = "main_menu";
		private const string LevelCompletePlacementID = "level_complete";
		private const string StoreOpenPlacementID = "store_open";
		private const string MoreGamesPlacementID = "more_games";
		private static UpsightManager instance;
		
		[HideInInspector]
		public string androidAppToken;
		
		[HideInInspector]
		public string androidAppSecret;
		
		[HideInInspector]
		public string gcmProjectNumber;
	
		[HideInInspector]
		public string iosAppToken;
		
		[HideInInspector]
		public string iosAppSecret;
		
		public UpsightData upsightData;
	
		public static UpsightManager Instance{
			get{
				if(instance==null)
				{
					GameObject go = new GameObject("[Upsight Manager]");
					instance = go.AddComponent<UpsightManager>();
				}
				return instance;
			}
		}
	
		protected void Awake()
		{
			instance = this;
			// A manager made on demand by Instance takes the shipped data.
			if(upsightData == null) upsightData = Resources.Load<UpsightData>("UpsightData");
			
			#if UNITY_ANDROID
			androidAppToken = upsightData.AppToken;
			androidAppSecret = upsightData.AppSecret;
			#endif
			
			#if UNITY_IPHONE
			iosAppToken = upsightData.AppToken;
			iosAppSecret = upsightData.AppSecret;
			#endif 
			
		}

		protected void Start()
		{
			#if UNITY_ANDROID
			Upsight.init(androidAppToken, androidAppSecret, gcmProjectNumber);
			#endif
			
			#if UNITY_IPHONE
			Upsight.init(iosAppToken, iosAppSecret);
			#endif
			
			Upsight.requestAppOpen(); 
			
			PreloadContentRequests();
			
			ShowInterstitialAdsOnStartScene();
		}
		
		protected void OnApplicationPause(bool pause)
		{	
			if(!pause)
			{
				Upsight.requestAppOpen();
			}
		}
		
		public void ShowMoreGamesPopup()
		{
			Upsight.sendContentRequest(MoreGamesPlacementID, true, true);
			ATInternetManager.Instance.SetPage("RalneLin::More_Games::Liste games");
		}
		
		private void PreloadContentRequests()
		{
			Upsight.preloadContentRequest(MainMenuPlacementID);
			Upsight.preloadContentRequest(LevelCompletePlacementID);
			Upsight.preloadContentRequest(StoreOpenPlacementID);
			Upsight.preloadContentRequest(MoreGamesPlacementID);
		}
		
		private void ShowInterstitialAdsOnStartScene()
		{
			if(Application.loadedLevelName.Equals("Main menu"))
			{
				Upsight.sendContentRequest(MainMenuPlacementID, true, true);
			}
			else if(Application.loadedLevelName.Equals("Score"))
			{
				Upsight.sendContentRequest(LevelCompletePlacementID, true, true);
			}
			else if(Application.loadedLevelName.Equals("Store"))
			{
				Upsight.sendContentRequest(StoreOpenPlacementID, true, true);
			}
			
			ATInternetManager.Instance.SetPage("Autres_applis::RalneLin::Open / Close::Advertisement");
		}
	}
}
