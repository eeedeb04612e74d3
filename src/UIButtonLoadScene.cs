/*
 * On click asks SceneLoadingManager to load sceneToLoad, first recording a click when the target
 * is "Main menu".
 */
using UnityEngine;

public class UIButtonLoadScene : MonoBehaviour {

	public string sceneToLoad = string.Empty;
	
	void OnClick () {
		if (sceneToLoad.Equals("Main menu")) {
			ralnelin.ATInternetManager.Instance.SetClick("Home::Back home");
		}
		SceneLoadingManager.Instance.LoadNextScene(sceneToLoad);
	}
}
