/*
 * Singleton that survives scene loads and runs each scene change as a state machine polled in
 * Update. LoadNextScene starts a covering transition, either the screen mask or a SceneLoadingUI
 * if one is set, and broadcasts ON_ENDEDSCENE. Once the screen is covered it broadcasts
 * ON_ENDEDSCENE_FULLFADE, loads the "Loading" scene, frees unused assets, waits, and then loads
 * the target scene. When that finishes it broadcasts ON_BEGINSCENE, uncovers the screen, and
 * returns to STANDBY once uncovered.
 */
using System;
using System.Collections;
using UnityEngine;

public class SceneLoadingManager : MonoBehaviour {
	private static SceneLoadingManager instance;
	public static SceneLoadingManager Instance {
		get {
			// Built lazily on first access; only this getter ever assigns instance.
			if (instance == null) {
				instance = new GameObject("[_SceneLoadingManager]").AddComponent<SceneLoadingManager>();	
				DontDestroyOnLoad(instance);
			}
			return instance;
		}
	}
	
	private SceneConfig sceneConfig;
	
	// Loading Behaviour;
	public enum STATE {
		STANDBY,
		PRE_LOADING,
		POS_LOADING,
		LOADING_FIRST_HALF,
        LOADING_WAIT,
		LOADING_SECOND_HALF,
	}
	private STATE state;
	private AsyncOperation async;
	private string targetLoadScene;
	
	// Loading UI
	private SCREENMASK mask;
	private SceneLoadingUI ui_loading;
	private float delayInBetweenLoad;
	
    public void Awake()
    {
		Application.backgroundLoadingPriority = ThreadPriority.BelowNormal;
		
		// Loading Transition UI;
		mask = new SCREENMASK(Color.black);
		state = STATE.STANDBY;
	}
	
	public void Update () {
        Morph.SetFrameTime(Time.deltaTime);

        // A registered SceneLoadingUI takes over the mask's per-frame update and readiness checks,
        // but OnGUI still renders the mask.
        if (ui_loading != null) {ui_loading.Update();}
        else {mask.update();}
		
		switch (state) {
		case STATE.PRE_LOADING:
			if (ui_loading != null ? ui_loading.IsShow() : mask.isStable()) {
				EventManager.Broadcast("ON_ENDEDSCENE_FULLFADE");
				async = Application.LoadLevelAsync("Loading");
				state = STATE.LOADING_FIRST_HALF;
			}
			break;
		case STATE.POS_LOADING:
            if (ui_loading != null ? ui_loading.IsHide() : mask.isStable()) { // HIDE is over;
				state = STATE.STANDBY;
			}
			break;
		case STATE.LOADING_FIRST_HALF:
			Debug.Log("[Loading First-Half...]");
			if (async.isDone) {
				// This runs while only the Loading scene is loaded, so assets the previous scene
				// no longer references can be freed before the target scene loads.
				Resources.UnloadUnusedAssets();
				GC.Collect();
				
				state = STATE.LOADING_WAIT;
			}
			break;
		case STATE.LOADING_WAIT:
			delayInBetweenLoad += Time.deltaTime;
			// Holds the Loading scene for at least one second; at 60 fps that is about 60 frames.
			if (delayInBetweenLoad >= 1)
			{ 
				delayInBetweenLoad = 0f;
				
				async = Application.LoadLevelAsync(targetLoadScene);
				state = STATE.LOADING_SECOND_HALF;
			}	
			break;
		case STATE.LOADING_SECOND_HALF:
			Debug.Log("[Loading Second-Half...]");
			if (async.isDone) {
				Debug.Log("[Done]");
				state = STATE.POS_LOADING;
				StartCoroutine(MaskFadeWithDelay());
			}
			break;
		}
	}
	
	private IEnumerator MaskFadeWithDelay()
	{
		yield return new WaitForSeconds(0.0f);
		
		FinishedSceneLoadingSetup();
		
        if (ui_loading != null) { ui_loading.Hide(); }
        else { mask.fade(1f, 0f, 0.5f); }
    }
	
	public void OnGUI () {
		GUI.depth = 0;
        mask.render();
	}
	
	public void SetSceneConfig(SceneConfig sceneConfig) {
		this.sceneConfig = sceneConfig;	
	}
	
	public SceneConfig GetSceneConfig() {
		return this.sceneConfig;	
	}
	
	public void LoadNextScene(string nextScene) {
		// Requests made while a load is in progress are dropped, not queued.
		if (state != STATE.STANDBY) return;
		
		this.delayInBetweenLoad = 0f;
		this.targetLoadScene = nextScene;
		this.state = STATE.PRE_LOADING;
        if (ui_loading != null) { ui_loading.Show(); }
        else { mask.fade(0f, 1f, 0.5f); }
		
		EventManager.Broadcast("ON_ENDEDSCENE");
		
		EventManager.Cleanup();
	}

	public void FinishedSceneLoadingSetup() {
		EventManager.Broadcast("ON_BEGINSCENE");	
	}
	
	public void SetUILoading(SceneLoadingUI loadingUI) {
		if (state != STATE.STANDBY) return;
		ui_loading = loadingUI;	
		ui_loading.Init();
	}
}
