/*
 * Spins this object about its local z axis at 180 degrees per second between Run and Stop; Stop
 * also resets the rotation to zero and relies on Start having cached the transform.
 */
using UnityEngine;

public class ButtonLoopAutoRotate : MonoBehaviour {

	// Instance data
	private Transform cachedTransform = null;
	private bool bIsRun = false;
	
	// Use this for initialization
	void Start () {
		cachedTransform = this.transform;
	}
	
	// Update is called once per frame
	void Update () {
		if(bIsRun) {
			cachedTransform.localRotation = Quaternion.Euler(0.0f,0.0f, 
			                                                 cachedTransform.localEulerAngles.z + (180.0f * Time.deltaTime));
		}
	}

	public void Run() {
		bIsRun = true;
	}

	public void Stop() {
		bIsRun = false;
		cachedTransform.localRotation = Quaternion.Euler(Vector3.zero);
	}
}
