// Stand-in of the Upsight ad service plug-in: there is no ad network here; it logs the calls.
using UnityEngine;

public static class Upsight
{
	public static void init(string appToken, string appSecret, string gcmProjectNumber)
	{
		Debug.Log("Upsight: init, app token " + appToken + ", GCM project " + gcmProjectNumber);
	}

	public static void init(string appToken, string appSecret)
	{
		Debug.Log("Upsight: init, app token " + appToken);
	}

	public static void requestAppOpen() { Debug.Log("Upsight: app open"); }

	public static void sendContentRequest(string placementID, bool showsOverlayImmediately, bool shouldAnimate)
	{
		Debug.Log("Upsight: content request " + placementID);
	}

	public static void preloadContentRequest(string placementID) { Debug.Log("Upsight: preload " + placementID); }
}
