/*
 * Holds the keys and currency code set on its prefab and gives a singleton that, until a copy
 * wakes, falls back to the prefab asset in Resources. The tracking methods and Start have empty
 * bodies, so calling them does nothing.
 */
namespace ralnelin {
    using UnityEngine;

    /// <summary>
    /// AppsFlyer manager.
    /// </summary>
    public class AppsFlyerManager: MonoBehaviour {

        #region Public Fields

        #region Serialized Variables

        public string devKey;
        public string appID;
        public string currencyCode;
        #endregion

        #endregion
	
        #region Instance Variables
        private static AppsFlyerManager instance;
        #endregion
	
        #region Getter / Setter Functions
        public static AppsFlyerManager Instance {
            get {
                if (instance == null) {
                    // Resources.Load returns the prefab's component without instantiating it, so
                    // its Awake does not run and the asset itself is returned.
                    instance = Resources.Load<AppsFlyerManager>("[AppsFlyer Manager]");
                }
				
                return instance;
            }
        }
		
        #endregion

        #region MonoBehavior
        private void Awake() {
            instance = this;
        }

        private void Start() {
       }

        #endregion
	
        #region Public Functions
        public void TrackInstallation() {
        }

        public void TrackInAppPurchase() {
        }
        #endregion
    } // End class
} // End namespace
