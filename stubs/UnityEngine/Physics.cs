// Stand-in for the Unity engine (UnityEngine): written from callers and Unity's public documentation.
// Physics does no collision detection: scene queries find nothing, and trigger and collision
// messages reach scripts only when the host or a test sends them. Simulate moves bodies by their
// velocity so that velocity-driven movement works.

namespace UnityEngine
{
	public static class Physics
	{
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance = Mathf.Infinity, int layerMask = -1) => false;
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = -1)
		{
			hitInfo = default;
			return false;
		}
		public static bool Raycast(Ray ray, float distance = Mathf.Infinity, int layerMask = -1) => false;
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = -1) =>
			Raycast(ray.origin, ray.direction, out hitInfo, distance, layerMask);
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance = Mathf.Infinity, int layerMask = -1) => new RaycastHit[0];

		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = -1)
		{
			hitInfo = default;
			return false;
		}
		public static bool SphereCast(Ray ray, float radius, float distance = Mathf.Infinity, int layerMask = -1) => false;
		public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = -1) =>
			SphereCast(ray.origin, radius, ray.direction, out hitInfo, distance, layerMask);
		public static RaycastHit[] CapsuleCastAll(Vector3 point1, Vector3 point2, float radius, Vector3 direction, float distance = Mathf.Infinity, int layerMask = -1) => new RaycastHit[0];

		public static bool Linecast(Vector3 start, Vector3 end, int layerMask = -1) => false;
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = -1) =>
			Raycast(start, end - start, out hitInfo, (end - start).magnitude, layerMask);

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1) => new Collider[0];

		// Nothing collides, so there is nothing to ignore.
		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true) { }

		// One physics step: every non-kinematic rigidbody is slowed by its drag and moved by its
		// velocity, minus the frozen position axes. There is no gravity and no collision response.
		public static void Simulate(float step)
		{
			foreach (Object o in Object.FindObjectsOfType(typeof(Rigidbody)))
			{
				Rigidbody body = (Rigidbody)o;
				if (body.isKinematic)
					continue;
				body.velocity *= Mathf.Clamp01(1f - body.drag * step);
				Vector3 move = body.velocity * step;
				RigidbodyConstraints c = body.constraints;
				if ((c & RigidbodyConstraints.FreezePositionX) != 0) move.x = 0f;
				if ((c & RigidbodyConstraints.FreezePositionY) != 0) move.y = 0f;
				if ((c & RigidbodyConstraints.FreezePositionZ) != 0) move.z = 0f;
				if (move != Vector3.zero)
					body.transform.position += move;
			}
		}

		// A transform's world scale (the product of the local scales up the hierarchy), used to map
		// collider shapes between local and world space.
		internal static Vector3 WorldScale(Transform t)
		{
			Vector3 s = Vector3.one;
			for (; t != null; t = t.parent)
				s = Vector3.Scale(s, t.localScale);
			return s;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; internal set; }
		public Transform transform => collider != null ? collider.transform : null;
	}

	public struct LayerMask
	{
		public int value { get; set; }

		public static implicit operator int(LayerMask mask) => mask.value;
		public static implicit operator LayerMask(int intVal) => new LayerMask { value = intVal };
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }

		// World-space axis-aligned bounds of the shape.
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);

		// Casts the ray against this collider's own shape only.
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = default;
			Transform t = transform;
			Quaternion inverse = Quaternion.Inverse(t.rotation);
			Vector3 scale = Physics.WorldScale(t);
			Vector3 Local(Vector3 p)
			{
				Vector3 v = inverse * (p - t.position);
				return new Vector3(v.x / scale.x, v.y / scale.y, v.z / scale.z);
			}
			Vector3 origin = Local(ray.origin), direction = Local(ray.origin + ray.direction) - origin;
			if (!enabled || !LocalRaycast(origin, direction, out float hit, out Vector3 normal) || hit > distance)
				return false;
			hitInfo.point = ray.GetPoint(hit);
			hitInfo.normal = (t.rotation * new Vector3(normal.x / scale.x, normal.y / scale.y, normal.z / scale.z)).normalized;
			hitInfo.distance = hit;
			hitInfo.collider = this;
			return true;
		}

		// Ray parameter and normal of the first hit of origin + direction * t (t >= 0), in the
		// collider's local space.
		internal virtual bool LocalRaycast(Vector3 origin, Vector3 direction, out float hit, out Vector3 normal)
		{
			hit = 0f;
			normal = Vector3.zero;
			return false;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		public override Bounds bounds
		{
			get
			{
				Transform t = transform;
				Vector3 scale = Physics.WorldScale(t), extents = Vector3.Scale(size * 0.5f, scale);
				Vector3 middle = t.position + t.rotation * Vector3.Scale(center, scale);
				Bounds b = new Bounds(middle, Vector3.zero);
				for (int i = 0; i < 8; i++)
					b.Encapsulate(middle + t.rotation * new Vector3((i & 1) == 0 ? -extents.x : extents.x,
						(i & 2) == 0 ? -extents.y : extents.y, (i & 4) == 0 ? -extents.z : extents.z));
				return b;
			}
		}

		// Slab test against the box.
		internal override bool LocalRaycast(Vector3 origin, Vector3 direction, out float hit, out Vector3 normal)
		{
			hit = 0f;
			normal = Vector3.zero;
			float tMin = 0f, tMax = float.PositiveInfinity;
			for (int axis = 0; axis < 3; axis++)
			{
				float lo = center[axis] - size[axis] * 0.5f, hi = center[axis] + size[axis] * 0.5f;
				if (Mathf.Abs(direction[axis]) < 1e-8f)
				{
					if (origin[axis] < lo || origin[axis] > hi)
						return false;
					continue;
				}
				float t1 = (lo - origin[axis]) / direction[axis], t2 = (hi - origin[axis]) / direction[axis];
				float sign = -1f;
				if (t1 > t2)
				{
					float swap = t1; t1 = t2; t2 = swap;
					sign = 1f;
				}
				if (t1 > tMin)
				{
					tMin = t1;
					normal = Vector3.zero;
					normal[axis] = sign;
				}
				tMax = Mathf.Min(tMax, t2);
				if (tMin > tMax)
					return false;
			}
			// A ray starting inside the box does not hit it (as in Unity).
			if (normal == Vector3.zero)
				return false;
			hit = tMin;
			return true;
		}
	}

	public class SphereCollider : Collider
	{
		public float radius { get; set; } = 0.5f;

		public override Bounds bounds
		{
			get
			{
				Vector3 s = Physics.WorldScale(transform);
				float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
				return new Bounds(transform.position, Vector3.one * (2f * r));
			}
		}

		internal override bool LocalRaycast(Vector3 origin, Vector3 direction, out float hit, out Vector3 normal)
		{
			hit = 0f;
			normal = Vector3.zero;
			float a = Vector3.Dot(direction, direction), b = Vector3.Dot(origin, direction), c = Vector3.Dot(origin, origin) - radius * radius;
			if (c <= 0f || a <= 0f || b > 0f || b * b - a * c < 0f)
				return false;
			hit = (-b - Mathf.Sqrt(b * b - a * c)) / a;
			normal = (origin + direction * hit).normalized;
			return true;
		}
	}

	// What a script receives in OnCollisionEnter/Stay/Exit; the host or a test creates it.
	public class Collision
	{
		public Collision(Collider collider) { this.collider = collider; }

		public Collider collider { get; }
		public GameObject gameObject => collider != null ? collider.gameObject : null;
		public Transform transform => collider != null ? collider.transform : null;
	}

	public enum ForceMode { Impulse = 1, VelocityChange = 2 }

	[System.Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
		FreezePosition = 14, FreezeRotation = 112
	}

	public enum RigidbodyInterpolation { None, Interpolate }

	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public float drag { get; set; }
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		public RigidbodyConstraints constraints { get; set; }
		public RigidbodyInterpolation interpolation { get; set; }

		// Every body has Unity's default mass of 1, so an impulse is a change of velocity.
		public void AddForce(Vector3 force, ForceMode mode) => velocity += force;

		// Nothing to sweep against.
		public bool SweepTest(Vector3 direction, out RaycastHit hitInfo, float distance = Mathf.Infinity)
		{
			hitInfo = default;
			return false;
		}
	}
}
