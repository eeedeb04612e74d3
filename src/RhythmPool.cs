/*
 * Keeps named lists of copies of a prefab component so that objects are reused rather than created
 * and destroyed. CreatePool must run for a name before SpawnPool uses it, because SpawnPool
 * indexes the dictionary directly. A copy counts as free whenever its GameObject is inactive,
 * which is all that DespawnPool changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class RhythmPool : MonoBehaviour {

	private static RhythmPool instance;
	/// <summary>
	/// Created lazily on first access as a new GameObject, so no scene setup is needed.
	/// </summary>
	public static RhythmPool Instance {
		get {
			if (instance == null) {
				instance = new GameObject("[_RhythmPool]").AddComponent<RhythmPool>();
			}
			return instance;
		}
	}
	
	private Dictionary<string, List<Component>> pool = new Dictionary<string, List<Component>>();
	
	
	
	public void CreatePool<T>(string poolName, T resourceObject, int bufferAmount = 1, Transform parent = null) where T : Component {
		List<Component> objList = new List<Component>();

		for (int i = 0; i < bufferAmount; i++) {
			// Copies are placed far away and deactivated, so they stay hidden until spawned.
			T rhythmObject = GameObject.Instantiate(resourceObject, new Vector3(-9999, -9999, -9999), Quaternion.identity) as T;
			rhythmObject.gameObject.SetActive(false);
			
			objList.Add(rhythmObject);
			
			if (parent != null) {
				rhythmObject.transform.parent = parent;
			}
		}

		// Add throws on a name that already exists, so each pool name can be created only once.
		pool.Add(poolName, objList);
	}
	
	
	public T SpawnPool<T>(string poolName) where T : Component {
		
		// Returns the first inactive copy in list order after activating it.
		for (int i = 0, n = pool[poolName].Count; i < n; i++) {
			if (pool[poolName][i].gameObject.activeSelf == false) {
				pool[poolName][i].gameObject.SetActive(true);
				return pool[poolName][i] as T;
			}
		}
		
		Debug.Log("Pool is not enough for poolname = " + poolName);
		
		// When all copies are busy, clones the first copy into the same parent; the clone joins the
		// list, so it is reused once despawned.
		T rhythmObject = GameObject.Instantiate(pool[poolName][0], new Vector3(-9999, -9999, -9999), Quaternion.identity) as T;
		rhythmObject.gameObject.SetActive(true);
		rhythmObject.transform.parent = pool[poolName][0].transform.parent;
		pool[poolName].Add(rhythmObject);
		return rhythmObject;
	}
	
	
	public void DespawnPool(Component toDespawnPool) {
		toDespawnPool.gameObject.SetActive(false);
	}
}
