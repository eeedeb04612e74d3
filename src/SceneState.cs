/*
 * Base for scene behaviours: returns the config handed over through SceneLoadingManager when it is
 * a T, otherwise a new T after InitialCleanConfig.
 */
using UnityEngine;

public class SceneState : MonoBehaviour {
	protected T GetInitializedConfig<T>() where T : SceneConfig, new() {
		T config = null;
		
		SceneConfig holder = SceneLoadingManager.Instance.GetSceneConfig();
		if (holder != null) {
			T foundConfig = holder as T;
			if (foundConfig != null) {
				config = foundConfig;	
			}
		}
		
		if (config == null) {
			config = new T();
			config.InitialCleanConfig();
		}
		
		return config;
	}
}
