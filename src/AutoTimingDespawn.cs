/*
 * Counts time since each enable and hands the component back to RhythmPool once it has been alive
 * longer than lifeTime seconds.
 */
using UnityEngine;

public class AutoTimingDespawn : MonoBehaviour {

	public float lifeTime=1f;
	private float currentLifeTime;

	void OnEnable()
	{
		currentLifeTime=0f;
	}
	void OnDisable()
	{
	}
	
	void Update () {
				
		currentLifeTime+=Time.deltaTime;
		
		if (currentLifeTime>lifeTime)
		{
			RhythmPool.Instance.DespawnPool(this);
		}
	}

}
