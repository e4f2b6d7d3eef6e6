// Stand-in for the Unity engine (UnityEngine): written from callers and Unity's public documentation.
// Scene queries test the enabled box and sphere colliders of active objects whose layer is in the
// mask (triggers included); a cast does not hit a collider it starts in. Simulate moves bodies by
// their velocity and stops them at solid colliders of objects without a rigidbody. There are no
// forces, bounces or gravity, and no trigger or collision messages: the host or a test sends them.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);

		private static readonly HashSet<(Collider, Collider)> s_ignored = new HashSet<(Collider, Collider)>();

		public static bool Raycast(Vector3 origin, Vector3 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
			Raycast(origin, direction, out _, distance, layerMask);
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
			SphereCast(origin, 0f, direction, out hitInfo, distance, layerMask);
		public static bool Raycast(Ray ray, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
			Raycast(ray.origin, ray.direction, distance, layerMask);
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
			Raycast(ray.origin, ray.direction, out hitInfo, distance, layerMask);
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
			Cast(new[] { origin }, 0f, direction, distance, layerMask).ToArray();

		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			List<RaycastHit> hits = Cast(new[] { origin }, radius, direction, distance, layerMask);
			hitInfo = hits.Count > 0 ? hits[0] : default;
			return hits.Count > 0;
		}
		public static bool SphereCast(Ray ray, float radius, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
			SphereCast(ray.origin, radius, ray.direction, out _, distance, layerMask);
		public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
			SphereCast(ray.origin, radius, ray.direction, out hitInfo, distance, layerMask);

		// The capsule is swept as spheres along its axis, no further apart than its radius.
		public static RaycastHit[] CapsuleCastAll(Vector3 point1, Vector3 point2, float radius, Vector3 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			int steps = Mathf.Max(1, (int)System.Math.Ceiling(Vector3.Distance(point1, point2) / Mathf.Max(radius, 0.01f)));
			Vector3[] origins = new Vector3[steps + 1];
			for (int i = 0; i <= steps; i++)
				origins[i] = Vector3.Lerp(point1, point2, (float)i / steps);
			return Cast(origins, radius, direction, distance, layerMask).ToArray();
		}

		public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers) =>
			Linecast(start, end, out _, layerMask);
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers) =>
			Raycast(start, end - start, out hitInfo, (end - start).magnitude, layerMask);

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1) =>
			Colliders(layerMask).FindAll(c => Vector3.Distance(c.ClosestPoint(position), position) <= radius).ToArray();

		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
		{
			if (ignore)
				s_ignored.Add((collider1, collider2));
			else
				s_ignored.RemoveWhere(p => (p.Item1 == collider1 && p.Item2 == collider2) || (p.Item1 == collider2 && p.Item2 == collider1));
		}

		private static bool IsIgnored(Collider a, Collider b) => s_ignored.Contains((a, b)) || s_ignored.Contains((b, a));

		// The enabled colliders of active objects whose layer is in layerMask.
		private static List<Collider> Colliders(int layerMask)
		{
			List<Collider> found = new List<Collider>();
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
				if (c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0)
					found.Add(c);
			return found;
		}

		// The nearest hit on each collider of spheres of the radius swept from the origins, nearest
		// first. A collider that a sphere starts in is not hit.
		private static List<RaycastHit> Cast(Vector3[] origins, float radius, Vector3 direction, float distance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in Colliders(layerMask))
			{
				RaycastHit nearest = default;
				bool isHit = false, isInside = false;
				foreach (Vector3 origin in origins)
				{
					isInside |= Vector3.Distance(c.ClosestPoint(origin), origin) < radius;
					if (c.Cast(new Ray(origin, direction), radius, distance, out RaycastHit hit) && (!isHit || hit.distance < nearest.distance))
					{
						nearest = hit;
						isHit = true;
					}
				}
				if (isHit && !isInside)
					hits.Add(nearest);
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits;
		}

		// One physics step: every non-kinematic rigidbody is slowed by its drag and moved by its
		// velocity, minus the frozen position axes and each axis that would take one of its solid
		// colliders into a solid collider of an object without a rigidbody (its velocity there
		// stops). There is no gravity.
		public static void Simulate(float step)
		{
			List<Collider> walls = Colliders(-1).FindAll(c => !c.isTrigger && c.attachedRigidbody == null);
			foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
			{
				if (body.isKinematic)
					continue;
				body.velocity *= Mathf.Clamp01(1f - body.drag * step);
				Vector3 move = body.velocity * step;
				RigidbodyConstraints c = body.constraints;
				if ((c & RigidbodyConstraints.FreezePositionX) != 0) move.x = 0f;
				if ((c & RigidbodyConstraints.FreezePositionY) != 0) move.y = 0f;
				if ((c & RigidbodyConstraints.FreezePositionZ) != 0) move.z = 0f;
				List<Collider> solids = new List<Collider>(body.GetComponentsInChildren<Collider>()).FindAll(s => s.enabled && !s.isTrigger && s.attachedRigidbody == body);
				for (int axis = 0; axis < 3; axis++)
				{
					Vector3 axisMove = Vector3.zero;
					axisMove[axis] = move[axis];
					if (axisMove == Vector3.zero)
						continue;
					if (solids.Exists(s => walls.Exists(w => !IsIgnored(s, w) && !Touches(s, w, Vector3.zero) && Touches(s, w, axisMove))))
					{
						Vector3 velocity = body.velocity;
						velocity[axis] = 0f;
						body.velocity = velocity;
					}
					else
						body.transform.position += axisMove;
				}
			}
		}

		// Whether solid, moved by offset, overlaps wall; solid counts as the sphere around its bounds.
		private static bool Touches(Collider solid, Collider wall, Vector3 offset)
		{
			Bounds b = solid.bounds;
			Vector3 center = b.center + offset;
			return Vector3.Distance(wall.ClosestPoint(center), center) < Mathf.Max(b.extents.x, Mathf.Max(b.extents.y, b.extents.z));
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

		// The rigidbody that moves this collider: the nearest one up the hierarchy.
		internal Rigidbody attachedRigidbody
		{
			get
			{
				Rigidbody body = null;
				for (Transform t = transform; t != null && body == null; t = t.parent)
					body = t.GetComponent<Rigidbody>();
				return body;
			}
		}

		// Casts the ray against this collider's own shape only.
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) => Cast(ray, 0f, distance, out hitInfo);

		// Sweeps a sphere of the radius along the ray against this collider's shape, grown by the
		// radius.
		internal bool Cast(Ray ray, float radius, float distance, out RaycastHit hitInfo)
		{
			hitInfo = default;
			Transform t = transform;
			Vector3 scale = t.lossyScale;
			Vector3 origin = t.InverseTransformPoint(ray.origin), direction = t.InverseTransformPoint(ray.origin + ray.direction) - origin;
			Vector3 grow = new Vector3(radius / Mathf.Abs(scale.x), radius / Mathf.Abs(scale.y), radius / Mathf.Abs(scale.z));
			if (!enabled || !LocalRaycast(origin, direction, grow, out float hit, out Vector3 normal) || hit > distance)
				return false;
			hitInfo.normal = (t.rotation * new Vector3(normal.x / scale.x, normal.y / scale.y, normal.z / scale.z)).normalized;
			hitInfo.point = ray.GetPoint(hit) - hitInfo.normal * radius;
			hitInfo.distance = hit;
			hitInfo.collider = this;
			return true;
		}

		// Ray parameter and normal of the first hit of origin + direction * t (t >= 0), in the
		// collider's local space, on the shape grown by grow on each axis.
		internal virtual bool LocalRaycast(Vector3 origin, Vector3 direction, Vector3 grow, out float hit, out Vector3 normal)
		{
			hit = 0f;
			normal = Vector3.zero;
			return false;
		}

		// The point of the shape nearest to position (position itself when inside).
		internal virtual Vector3 ClosestPoint(Vector3 position) => transform.position;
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
				Vector3 scale = t.lossyScale, extents = Vector3.Scale(size * 0.5f, scale);
				Vector3 middle = t.position + t.rotation * Vector3.Scale(center, scale);
				Bounds b = new Bounds(middle, Vector3.zero);
				for (int i = 0; i < 8; i++)
					b.Encapsulate(middle + t.rotation * new Vector3((i & 1) == 0 ? -extents.x : extents.x,
						(i & 2) == 0 ? -extents.y : extents.y, (i & 4) == 0 ? -extents.z : extents.z));
				return b;
			}
		}

		internal override Vector3 ClosestPoint(Vector3 position)
		{
			Vector3 local = transform.InverseTransformPoint(position);
			return transform.TransformPoint(Vector3.Max(center - size * 0.5f, Vector3.Min(center + size * 0.5f, local)));
		}

		// Slab test against the box.
		internal override bool LocalRaycast(Vector3 origin, Vector3 direction, Vector3 grow, out float hit, out Vector3 normal)
		{
			hit = 0f;
			normal = Vector3.zero;
			float tMin = 0f, tMax = float.PositiveInfinity;
			for (int axis = 0; axis < 3; axis++)
			{
				float lo = center[axis] - size[axis] * 0.5f - grow[axis], hi = center[axis] + size[axis] * 0.5f + grow[axis];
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
				Vector3 s = transform.lossyScale;
				float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
				return new Bounds(transform.position, Vector3.one * (2f * r));
			}
		}

		internal override Vector3 ClosestPoint(Vector3 position)
		{
			Vector3 toPosition = position - transform.position;
			float r = bounds.extents.x;
			return toPosition.magnitude <= r ? position : transform.position + toPosition.normalized * r;
		}

		internal override bool LocalRaycast(Vector3 origin, Vector3 direction, Vector3 grow, out float hit, out Vector3 normal)
		{
			hit = 0f;
			normal = Vector3.zero;
			float r = radius + grow.x;
			float a = Vector3.Dot(direction, direction), b = Vector3.Dot(origin, direction), c = Vector3.Dot(origin, origin) - r * r;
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

		// Not simulated: finds nothing.
		public bool SweepTest(Vector3 direction, out RaycastHit hitInfo, float distance = Mathf.Infinity)
		{
			hitInfo = default;
			return false;
		}
	}
}
