// Stand-in for the Unity engine (script attributes): written from callers and Unity's public documentation.
using System;

namespace UnityEngine
{
	// AddComponent first adds the named component when the object has none.
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		internal readonly Type Type;
		public RequireComponent(Type requiredComponent) { Type = requiredComponent; }
	}

	// Instantiate copies private fields marked so, as Unity serializes them.
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max) { }
	}
}
