// Stand-in for Unity's colliders and 2D ray picking: shapes hold their values; nothing is simulated and rays hit nothing.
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

	public class Collider2D : Behaviour
	{
		public Vector2 offset { get; set; }
		public bool isTrigger { get; set; }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; set; }
		public Transform transform => collider?.transform;
	}

	public static class Physics2D
	{
		public static RaycastHit2D GetRayIntersection(Ray ray, float distance, int layerMask) => new RaycastHit2D();
	}
}
