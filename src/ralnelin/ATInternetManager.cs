/*
 * Wraps an Android analytics plugin as a singleton that lives across scenes. Instance instantiates
 * the prefab named by resourceName on first use. Awake picks pre-production or production account
 * values by build type and a tablet or phone level-2 value, then creates and initialises the Java
 * plugin with the current activity. SetPage, SetClick and SetGlobalIndicators forward their data
 * with the level-2 value to the plugin, then ask it to send offline hits. OnDestroy releases the
 * Java object.
 */
namespace ralnelin {	
	using UnityEngine;
	
	public class ATInternetManager : MonoBehaviour {
	    private const string SUBDOMAIN_PRE_PRODUCTION = "YOUR_ATINTERNET_SUBDOMAIN";
	    private const string SITE_ID_PRE_PRODUCTION = "YOUR_PRE_PRODUCTION_SITE_ID";
	    private const string SUBSITE_PRE_PRODUCTION = "2";
		
		private const string SUBDOMAIN_PRODUCTION = "YOUR_ATINTERNET_SUBDOMAIN";
	    private const string SITE_ID_PRODUCTION = "YOUR_PRODUCTION_SITE_ID";
	    private const string SUBSITE_PRODUCTION = "2";
	
	    private const string LEVEL2_TABLET = "3";
	    private const string LEVEL2_PHONE = "4";
	
	    private const string SITE_CHAPTER1_LIVE = "1";
	    private const string SITE_LEVEL2_LIVE = "2";
	
	    private const string JAVA_ATINTERNET_MANAGER = "com.syredex.atinternet.ATInternetManager";
	    private const string UNITY_CURRENT_ACTIVITY = "currentActivity";
	    private const string UNITY_PLAYER = "com.unity3d.player.UnityPlayer";
	
	    // We don't want to destroy the gameobject and remove history of hits
	    // so we implement a singleton here to keep the gameobject
	    // in every scene.
	    private static ATInternetManager instance;
		
		private string subdomain;
		private string siteID;
		private string subsite;
		private static readonly string resourceName = "[ATInternet Manager]";
	    public static ATInternetManager Instance
	    {
	        get 
	        {
	            if (instance == null)
	            {
					// Instantiate runs Awake on the new copy, which assigns instance and sets up
					// the plugin; only then is the object renamed.
					instance = Instantiate(Resources.Load<ATInternetManager>(resourceName), Vector3.zero, Quaternion.identity) as ATInternetManager;
					instance.gameObject.name = resourceName;
	            }
	            return instance;
	        }
	    }
		
	    // ==================================================================
	    // Instance variables
	    // ==================================================================
	 
	    private AndroidJavaObject atInternetManager;	
	    /// <summary>
	    /// Level 2 identifier to differentiate tablet versus phone
	    /// </summary>
	    private string level2Identifier;	
		
	    // ==================================================================
	    // MonoBehaviour methods
	    // ==================================================================	
		
	    protected void Awake() 
	    {
	        // Any copy that wakes replaces the static instance, including one already placed in a
	        // scene.
	        instance = this;
	
	        DontDestroyOnLoad(this.gameObject);		
			
		    // Development builds use the pre-production values and release builds the production
		    // ones.
		    if (UnityEngine.Debug.isDebugBuild)
		    {
		        UnityEngine.Debug.Log("[ Use ATInternet Pre-Production Domain ]");
				subdomain = SUBDOMAIN_PRE_PRODUCTION;
				siteID = SITE_ID_PRE_PRODUCTION;
				subsite = SUBSITE_PRE_PRODUCTION;
		    }
		    else
		    {
		        UnityEngine.Debug.Log("[ Use ATInternet Production Domain ]");
				subdomain = SUBDOMAIN_PRODUCTION;
				siteID = SITE_ID_PRODUCTION;
				subsite = SUBSITE_PRODUCTION;
		    }	
	
			if (IsAndroidTablet())
			{
		        level2Identifier = LEVEL2_TABLET;	
			}
			else
			{	
		        level2Identifier = LEVEL2_PHONE;
			}
	        UnityEngine.Debug.Log("Level 2 Identifier = " + level2Identifier);
			
	        // The activity reference is released when the using block ends, while the plugin
	        // object is kept in atInternetManager until OnDestroy.
	        using (AndroidJavaObject currentActivity = new AndroidJavaClass(UNITY_PLAYER).GetStatic<AndroidJavaObject>(UNITY_CURRENT_ACTIVITY))
	        {
		        // Retrieve a reference to the Android plugin
		        atInternetManager = new AndroidJavaObject(JAVA_ATINTERNET_MANAGER);
		        // Initialize the plugin
		        atInternetManager.Call("init", currentActivity, subdomain, siteID, subsite);
	        }
	    }
	
	    protected void Start() { }
		
		protected void OnDestroy() 
		{
			// After this, atInternetManager is null, so the public tracking methods can no longer
			// be called on this copy.
			if (atInternetManager != null)
			{
				atInternetManager.Dispose();
				atInternetManager = null;
			}
		}
	
	    // ==================================================================
	    // Public functions
	    // ==================================================================	
	
	    /// <summary>
	    /// Set the current page name.
	    /// </summary>
	    /// <param name="page">Page name</param>
	    public void SetPage(string page) 
	    {
	        // Each public tracking call is followed by the plugin's static sendOfflineHits call.
	        atInternetManager.Call("setPage", page, level2Identifier);
	        this.SendOfflineHits();
	    }
	
	    /// <summary>
	    /// Set hit for the specified click name.
	    /// </summary>
	    /// <param name="clickName">Click name.</param>
	    public void SetClick(string clickName) 
	    {
	        atInternetManager.Call("setClick", clickName, level2Identifier);
	        this.SendOfflineHits();
	    }
	
	
	    /// <summary>
	    /// Set the current page name and the global indicators at the same time.
	    /// </summary>
	    /// <param name="page">Page name</param>
	    /// <param name="alvofenAuthentication">Indicator ati_8 (portal authentication).</param>
	    /// <param name="alvofenID">Indicator ati_9 (portal account ID).</param>
	    /// <param name="alvofenAge">Indicator_10 (Age vouching).</param>
	    public void SetGlobalIndicators(string page, bool alvofenAuthentication, string alvofenID, int alvofenAge)
	    {
	        string appVersion = "[RalneLin]";
	        string platformLog = "6";
			
	        string chapterLive = SITE_LEVEL2_LIVE;
			
			// The scene name picks the chapter value: the two level-select scenes use
			// SITE_CHAPTER1_LIVE, and every other scene uses SITE_LEVEL2_LIVE.
			if (Application.loadedLevelName.Equals("Level select karaoke") || Application.loadedLevelName.Equals("Level select rhythm"))
			{
		        chapterLive = SITE_CHAPTER1_LIVE;
			}
			
	        // true becomes "1" and false "2"; the sale and opt-in indicators are passed to the
	        // plugin as null.
	        string authenticationIndicator = (alvofenAuthentication) ? "1" : "2";
	        string alvofenIDIndicator = alvofenID;
	        string ageVouchingIndicator = alvofenAge.ToString() + string.Empty;
	        string saleIndicator = null;
	        string optinIndicator = null;
			
	        atInternetManager.Call("setGlobalIndicators", page, appVersion, platformLog, chapterLive, authenticationIndicator, alvofenIDIndicator, ageVouchingIndicator, saleIndicator, optinIndicator);
	        this.SendOfflineHits();
	    }
	
	    /// <summary>
	    /// Send offline hits.
	    /// </summary>
	    public void SendOfflineHits() 
	    {
	        atInternetManager.CallStatic("sendOfflineHits");
	    }
	
	
	    // ==================================================================
	    // Private functions
	    // ==================================================================	
	
	    /// <summary>
	    /// Is the tablet a Android tablet?
	    /// </summary>
	    /// <returns>True if Android tablet.</returns>
	    private bool IsAndroidTablet() 
		{
			UnityEngine.Debug.Log("ATInternetManager.IsAndroidTablet()");
										
			bool isTablet = false;
			
			using (AndroidJavaObject currentActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity"))
			{
				AndroidJavaObject  systemServiceWindow = currentActivity.Call<AndroidJavaObject> ("getSystemService", new object[] {"window"});			
				AndroidJavaObject resources = currentActivity.Call<AndroidJavaObject>("getResources");
				AndroidJavaObject configuration = resources.Call<AndroidJavaObject>("getConfiguration");
				
				// getRotation gives 0 to 3 for 0, 90, 180 and 270 degrees, and orientation 1 is
				// portrait and 2 landscape. The device counts as a tablet when its natural
				// orientation is landscape, e.g. rotation 0 while landscape, or rotation 1 while
				// portrait.
				int deviceRotationDegree = systemServiceWindow.Call<AndroidJavaObject> ("getDefaultDisplay").Call<int>("getRotation");
				int orientation = configuration.Get<int>("orientation");
				
				// Natural orientation is landscape.
				if (((deviceRotationDegree == 0 || deviceRotationDegree == 2) && orientation == 2) ||
				    ((deviceRotationDegree == 1 || deviceRotationDegree == 3) && orientation == 1))
			    {
				    isTablet = true;
			    }		
			}
			
			return isTablet;
		}
	} // End class
} // End namespace
