// Stand-in of the Unity engine: colliders, kept as plain state (no physics). NGUI's buttons take
// clicks only while their collider is enabled.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
	}
}
