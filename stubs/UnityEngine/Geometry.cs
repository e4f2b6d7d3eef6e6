// Stand-in for the Unity engine (UnityEngine): written from callers and Unity's public documentation.
namespace UnityEngine
{
	public enum Space { World, Self }

	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

		public override string ToString() => string.Format("(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height);
	}

	// Axis-aligned box given by its centre and half size.
	public struct Bounds
	{
		public Vector3 center;
		public Vector3 extents;

		public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }

		public Vector3 min => center - extents;
		public Vector3 max => center + extents;

		public void SetMinMax(Vector3 min, Vector3 max)
		{
			extents = (max - min) * 0.5f;
			center = min + extents;
		}

		public void Encapsulate(Vector3 point) => SetMinMax(Vector3.Min(min, point), Vector3.Max(max, point));
		public void Encapsulate(Bounds bounds)
		{
			Encapsulate(bounds.min);
			Encapsulate(bounds.max);
		}

		public bool Intersects(Bounds bounds) =>
			min.x <= bounds.max.x && max.x >= bounds.min.x &&
			min.y <= bounds.max.y && max.y >= bounds.min.y &&
			min.z <= bounds.max.z && max.z >= bounds.min.z;
	}

	public struct Ray
	{
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }

		public Vector3 origin { get; }
		public Vector3 direction { get; }
		public Vector3 GetPoint(float distance) => origin + direction * distance;
	}

	// Points p on the plane satisfy Dot(normal, p) + distance == 0; the normal side is positive.
	public struct Plane
	{
		public Vector3 normal;
		public float distance;

		public Plane(Vector3 inNormal, Vector3 inPoint)
		{
			normal = inNormal.normalized;
			distance = -Vector3.Dot(normal, inPoint);
		}

		public float GetDistanceToPoint(Vector3 point) => Vector3.Dot(normal, point) + distance;
	}

	public static class GeometryUtility
	{
		// The six planes (left, right, bottom, top, near, far) of the camera's orthographic view
		// volume, normals pointing inwards.
		public static Plane[] CalculateFrustumPlanes(Camera camera)
		{
			Transform t = camera.transform;
			Vector3 pos = t.position, right = t.rotation * Vector3.right, up = t.rotation * Vector3.up, forward = t.rotation * Vector3.forward;
			float halfHeight = camera.orthographicSize, halfWidth = halfHeight * camera.aspect;
			return new Plane[]
			{
				new Plane(right, pos - right * halfWidth),
				new Plane(-right, pos + right * halfWidth),
				new Plane(up, pos - up * halfHeight),
				new Plane(-up, pos + up * halfHeight),
				new Plane(forward, pos + forward * camera.nearClipPlane),
				new Plane(-forward, pos + forward * camera.farClipPlane),
			};
		}

		// True if the box is inside or touches every plane's positive side.
		public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
		{
			foreach (Plane plane in planes)
			{
				Vector3 n = plane.normal, e = bounds.extents;
				float reach = Mathf.Abs(n.x) * e.x + Mathf.Abs(n.y) * e.y + Mathf.Abs(n.z) * e.z;
				if (plane.GetDistanceToPoint(bounds.center) + reach < 0f)
					return false;
			}
			return true;
		}
	}
}
