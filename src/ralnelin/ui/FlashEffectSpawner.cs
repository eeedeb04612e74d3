/*
 * Spawns a flash prefab after Delay seconds on the given layer, optionally under ParentObject. Its
 * position and scale come either from a fixed Vector3 or from a reference Transform's local
 * values, and the flash is destroyed after LifeTime seconds.
 */
using UnityEngine;
using System.Collections;

namespace ralnelin.ui
{
	public class FlashEffectSpawner : MonoBehaviour
	{
		public GameObject FlashObjectPrefab;
		public float Delay;
		public float LifeTime = 1f;
		public Transform ParentObject;
		public int Layer;

		public InputType PositionInputType;
		public Vector3 Vector3Position;
		public Transform TransformPosition;

		public InputType ScaleInputType;
		public Vector3 Vector3Scale;
		public Transform TransformScale;
		
		public void SpawnFlashObject()
		{
			// Each call starts its own coroutine, so overlapping calls spawn separate flashes.
			StartCoroutine(DelaySpawnFlashObject());
		}

		IEnumerator DelaySpawnFlashObject ()
		{
			yield return new WaitForSeconds(Delay);

			GameObject flashObject = Instantiate(FlashObjectPrefab, Vector3.zero, Quaternion.Euler(Vector3.zero)) as GameObject; 

			flashObject.layer = Layer;

			// With no parent, the local values set below act as world values.
			if (ParentObject != null)
			{
				flashObject.transform.parent = ParentObject;
			}
			
			// A value that matches neither case leaves the flash at the origin.
			switch (PositionInputType)
			{
				case InputType.Vector3:
					flashObject.transform.localPosition = Vector3Position;
					break;
				case InputType.Transform:
					flashObject.transform.localPosition = TransformPosition.localPosition;
					break;
			}

			// Unit scale first, which the configured scale below then replaces.
			flashObject.transform.localScale = Vector3.one;

			switch (ScaleInputType)
			{
				case InputType.Vector3:
					flashObject.transform.localScale = Vector3Scale;
					break;
				case InputType.Transform:
					flashObject.transform.localScale = TransformScale.localScale;
					break;
			}

			Destroy(flashObject, this.LifeTime);
		}
	}
}
