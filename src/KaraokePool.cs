/*
 * Keeps named lists of inactive component copies so callers can reuse objects instead of creating
 * new ones. CreatePool must run for a name before SpawnPool uses it. SpawnPool activates and
 * returns the first inactive entry, and DespawnPool only deactivates an object so a later spawn
 * can pick it again. All callers share the one instance that Instance creates on first use.
 */
using System.Collections.Generic;
using UnityEngine;

public class KaraokePool : MonoBehaviour
{
    private static KaraokePool instance;
    private Dictionary<string, List<Component>> pool = new Dictionary<string, List<Component>>();

    public static KaraokePool Instance {
        get {
            // Unity's overloaded == also treats a destroyed instance as null, so a fresh
            // GameObject carrying the component is made in that case too.
            if (KaraokePool.instance == null)
            {
                KaraokePool.instance = new GameObject("[_KaraokePool]").AddComponent<KaraokePool>();
            }
            
            return KaraokePool.instance;
        }
    }

    /// <summary>
    /// Copies resourceObject bufferAmount times, each placed far away and inactive. A poolName that
    /// already exists makes Dictionary.Add throw. A bufferAmount of zero leaves an empty list that
    /// SpawnPool cannot grow.
    /// </summary>
    public void CreatePool<T>(string poolName, T resourceObject, int bufferAmount = 1, Transform parent = null) where T : Component
    {
        List<Component> poolList = new List<Component>();
        
        for (int index = 0; index < bufferAmount; index++)
        {
            T instantiatedObject = (T) Instantiate(resourceObject, new Vector3(-9999, -9999, -9999), Quaternion.identity);
            instantiatedObject.gameObject.SetActive(false);
            poolList.Add(instantiatedObject);
            
            if (parent != null)
            {
                instantiatedObject.transform.parent = parent;
            }
        }
        
        this.pool.Add(poolName, poolList);
    }

    /// <summary>
    /// The scan is linear and the first inactive entry wins. An unknown poolName throws
    /// KeyNotFoundException.
    /// </summary>
    public T SpawnPool<T>(string poolName) where T : Component
    {
        for (int index = 0; index < this.pool[poolName].Count; index++)
        {
            if (!this.pool[poolName][index].gameObject.activeSelf)
            {
                this.pool[poolName][index].gameObject.SetActive(true);
                return (T) this.pool[poolName][index];
            }
        }

        Debug.Log("Pool is not enough");

        // The overflow copy is cloned from the first entry and added to the list, so later spawns
        // reuse it once despawned. A pool with no entries throws here.
        T instantiatedObject = (T) Instantiate(this.pool[poolName][0], new Vector3(-9999, -9999, -9999), Quaternion.identity);
        instantiatedObject.gameObject.SetActive(true);
        instantiatedObject.transform.parent = this.pool[poolName][0].transform.parent;
        this.pool[poolName].Add(instantiatedObject);
        
        return instantiatedObject;
    }

    /// <summary>
    /// Position and parent are left as they were, so whoever spawns the object next must set them
    /// again.
    /// </summary>
    public void DespawnPool(Component toDespawnPool)
    {
        toDespawnPool.gameObject.SetActive(false);
    }
}
