// Stand-in for the Unity engine (UnityEngine.Transform): written from callers and Unity's public documentation.
using System.Collections.Generic;

namespace UnityEngine
{
	// Position, rotation and scale relative to the parent; world values are composed through the
	// parents (scale is applied per axis, so a rotated parent with uneven scale does not skew).
	public class Transform : Component
	{
		internal Transform _parent;
		internal readonly List<Transform> _children = new List<Transform>();

		internal Transform() { }

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		public Vector3 position
		{
			get => _parent is null ? localPosition : _parent.TransformPoint(localPosition);
			set => localPosition = _parent is null ? value : _parent.InverseTransformPoint(value);
		}
		public Quaternion rotation
		{
			get => _parent is null ? localRotation : _parent.rotation * localRotation;
			set => localRotation = _parent is null ? value : Quaternion.Inverse(_parent.rotation) * value;
		}
		public Vector3 lossyScale => _parent is null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);
		public Vector3 eulerAngles => rotation.eulerAngles;

		public Vector3 right { get => rotation * Vector3.right; set => rotation = FromTo(Vector3.right, value); }
		public Vector3 up { get => rotation * Vector3.up; set => rotation = FromTo(Vector3.up, value); }

		public Vector3 TransformPoint(Vector3 point) => position + rotation * Vector3.Scale(lossyScale, point);
		public Vector3 InverseTransformPoint(Vector3 point) => Divide(Quaternion.Inverse(rotation) * (point - position), lossyScale);
		public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

		public void Rotate(Vector3 eulerAngles) => Rotate(eulerAngles, Space.Self);
		public void Rotate(Vector3 eulerAngles, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler(eulerAngles);
			if (relativeTo == Space.Self)
				localRotation = localRotation * q;
			else
				rotation = q * rotation;
		}

		// Turns forward towards the target, up kept towards world up; no target, no turn.
		public void LookAt(Transform target)
		{
			if (target != null)
				rotation = Quaternion.LookRotation(target.position - position, Vector3.up);
		}

		public Transform root => _parent is null ? this : _parent.root;
		public int childCount => _children.Count;
		public Transform GetChild(int index) => _children[index];

		// Reparenting keeps the world position, rotation and scale (Unity 4's parent setter).
		public Transform parent
		{
			get => _parent;
			set
			{
				if (ReferenceEquals(value, _parent))
					return;
				for (Transform t = value; !(t is null); t = t._parent)
					if (ReferenceEquals(t, this))
						return;
				bool wasActive = _gameObject.activeInHierarchy;
				Vector3 worldPosition = position, worldScale = lossyScale;
				Quaternion worldRotation = rotation;
				_parent?._children.Remove(this);
				_parent = value;
				value?._children.Add(this);
				position = worldPosition;
				rotation = worldRotation;
				localScale = value is null ? worldScale : Divide(worldScale, value.lossyScale);
				if (!(value is null) && value._gameObject._prefab)
					EngineHost.MakePrefab(_gameObject);
				else
					EngineHost.ActiveChanged(_gameObject, wasActive);
			}
		}

		static Vector3 Divide(Vector3 v, Vector3 by) =>
			new Vector3(by.x == 0f ? 0f : v.x / by.x, by.y == 0f ? 0f : v.y / by.y, by.z == 0f ? 0f : v.z / by.z);

		// The shortest rotation that turns from into to.
		static Quaternion FromTo(Vector3 from, Vector3 to)
		{
			Vector3 axis = Vector3.Cross(from, to);
			float angle = Vector3.Angle(from, to);
			if (axis.sqrMagnitude < 1e-12f)
				axis = angle < 90f ? Vector3.forward : Vector3.Cross(from, Mathf.Abs(from.x) < 0.9f ? Vector3.right : Vector3.up);
			return Quaternion.AngleAxis(angle, axis);
		}
	}
}
