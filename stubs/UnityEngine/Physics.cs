// Stands in for the Unity engine's physics (UnityEngine colliders, rigidbodies, Physics, Physics2D): colliders keep their values and nothing collides.
namespace UnityEngine
{
	/// <summary>
	/// Collider, 2D collider and raycast types that keep their settings but never report a hit:
	/// every Raycast gives false or an empty hit, RaycastAll gives an empty array, and OverlapPoint
	/// gives false or null, unlike Unity, which tests the scene's colliders.
	/// </summary>
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;

		public Bounds bounds
		{
			// A zero-size box at the transform position, unlike Unity, where bounds enclose the
			// collider's shape in world space.
			get { return new Bounds(transform.position, Vector3.zero); }
		}

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			return false;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }

		public Vector3 size { get; set; } = Vector3.one;
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }

		public float radius { get; set; } = 0.5f;
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; }

		public float radius { get; set; } = 0.5f;

		public float height { get; set; } = 2f;

		public int direction { get; set; } = 1;
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh { get; set; }
	}

	public class Collider2D : Behaviour
	{
		public Vector2 offset { get; set; }

		public Bounds bounds
		{
			get { return new Bounds(transform.position, Vector3.zero); }
		}

		public bool OverlapPoint(Vector2 point)
		{
			return false;
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }

		public Vector3 normal { get; set; }

		public float distance { get; set; }

		public Collider collider { get; set; }

		public Transform transform
		{
			get { return collider != null ? collider.transform : null; }
		}
	}

	public struct RaycastHit2D
	{
		public Vector2 point { get; set; }

		public Vector2 normal { get; set; }

		public float distance { get; set; }

		public Collider2D collider { get; set; }

		public Transform transform
		{
			get { return collider != null ? collider.transform : null; }
		}

		public static implicit operator bool(RaycastHit2D hit)
		{
			return hit.collider != null;
		}
	}

	public class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			return false;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			return false;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			return false;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			return false;
		}

		public static RaycastHit[] RaycastAll(Ray ray)
		{
			return new RaycastHit[0];
		}

		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance)
		{
			return new RaycastHit[0];
		}

		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
		{
			return new RaycastHit[0];
		}
	}

	public class Physics2D
	{
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
		{
			return new RaycastHit2D();
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
		{
			return new RaycastHit2D();
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			return new RaycastHit2D();
		}

		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction)
		{
			return new RaycastHit2D[0];
		}

		public static Collider2D OverlapPoint(Vector2 point)
		{
			return null;
		}

		public static Collider2D OverlapPoint(Vector2 point, int layerMask)
		{
			return null;
		}
	}
}
