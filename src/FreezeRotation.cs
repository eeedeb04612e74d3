/*
 * Stores the world rotation at Awake and restores it each LateUpdate, undoing rotation applied
 * earlier that frame.
 */
using UnityEngine;

public class FreezeRotation : MonoBehaviour
{
	private Transform cachedTransform;

	private Quaternion rotationFreezed;
	
	private void Awake()
	{
		this.cachedTransform = base.transform;
		this.rotationFreezed = this.cachedTransform.rotation;
	}
	
	
	private void LateUpdate()
	{
		this.cachedTransform.rotation = this.rotationFreezed;
	}
}
