// Stand-in for Unity's colliders and 2D ray picking: shapes hold their values; nothing is simulated; a 2D ray hits the box colliders under its origin.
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
		internal virtual bool Contains(Vector2 point) => false;
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;

		internal override bool Contains(Vector2 point)
		{
			Vector3 c = transform.TransformPoint(offset), s = transform.lossyScale;
			// The box stays aligned to the world axes because rotation is ignored, whereas Unity
			// turns the box with its transform.
			return Mathf.Abs(point.x - c.x) <= Mathf.Abs(size.x * s.x) / 2 && Mathf.Abs(point.y - c.y) <= Mathf.Abs(size.y * s.y) / 2;
		}
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; set; }
		public Transform transform => collider?.transform;
	}

	public static class Physics2D
	{
		/// <summary>
		/// The distance argument is ignored, and the first match found is returned rather than the
		/// nearest along the ray as in Unity.
		/// </summary>
		public static RaycastHit2D GetRayIntersection(Ray ray, float distance, int layerMask)
		{
			foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
				if (c.isActiveAndEnabled && (layerMask & (1 << c.gameObject.layer)) != 0 && c.Contains(ray.origin)) return new RaycastHit2D { collider = c };
			return new RaycastHit2D();
		}
	}
}
