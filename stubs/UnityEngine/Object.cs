// Stand-in for the Unity engine (UnityEngine.Object): written from callers and Unity's public documentation.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	// Base of everything the engine owns. As in Unity, a destroyed Object compares equal to null and
	// converts to false.
	public class Object
	{
		static int s_nextId;
		int _id = ++s_nextId;
		internal string _name = "";
		internal bool _destroyed;

		// A component's name is its GameObject's.
		public string name
		{
			get { return this is Component c && !(c._gameObject is null) ? c._gameObject._name : _name; }
			set { if (this is Component c && !(c._gameObject is null)) c._gameObject._name = value; else _name = value; }
		}

		public int GetInstanceID() => _id;
		public override string ToString() => name + " (" + GetType().FullName + ")";
		public override int GetHashCode() => _id;
		public override bool Equals(object other) => other is Object o ? this == o : other == null && _destroyed;

		static bool IsNull(Object o) => o is null || o._destroyed;
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);

		public static Object Instantiate(Object original) => Clone(original, null, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, position, rotation);

		// Destroyed at the end of the frame (or once t seconds of game time have passed).
		public static void Destroy(Object obj) => Destroy(obj, 0f);
		public static void Destroy(Object obj, float t) { if (!IsNull(obj)) EngineHost.QueueDestroy(obj, t); }
		public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) EngineHost.DestroyNow(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?._gameObject;
			// Any GameObject is marked, with no check that it is a scene root. Unity applies
			// DontDestroyOnLoad only to root objects and warns for any other.
			if (!(go is null))
				go._keep = true;
		}

		// Active scene objects only; the array has the element type asked for.
		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = EngineHost.FindLive(type);
			Array result = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++)
				result.SetValue(found[i], i);
			return (Object[])result;
		}
		public static T[] FindObjectsOfType<T>() where T : Object => (T[])FindObjectsOfType(typeof(T));

		// ---- Instantiate: copies the hierarchy, then the serialized fields of every component ----

		static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (IsNull(original))
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?._gameObject;
			if (source is null)
			{
				// This is a memberwise copy, so every field carries over whether serialized or
				// not, and reference fields such as lists stay shared with the original. Unity
				// instead copies a non-GameObject asset through serialization.
				Object copy = (Object)original.MemberwiseClone();
				copy._id = ++s_nextId;
				copy._name = original._name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var components = new List<Component>();
			GameObject root = CloneTree(source, null, map, components);
			root._name = source._name + "(Clone)";
			root.transform.localPosition = position ?? source.transform.position;
			root.transform.localRotation = rotation ?? source.transform.rotation;
			foreach (Component c in components)
			{
				var copy = (Component)map[c];
				if (c is Behaviour b)
					((Behaviour)copy)._enabled = b._enabled;
				CopyFields(c, copy, c.GetType(), map, 0);
			}
			EngineHost.Spawn(root);
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map, List<Component> components)
		{
			var go = new GameObject(source._name, false) { tag = source.tag, layer = source.layer, _activeSelf = source._activeSelf };
			Transform from = source.transform, to = go.transform;
			map[source] = go;
			map[from] = to;
			to.localPosition = from.localPosition;
			to.localRotation = from.localRotation;
			to.localScale = from.localScale;
			if (!(parent is null))
			{
				to._parent = parent;
				parent._children.Add(to);
			}
			foreach (Component c in source._components)
				if (!(c is Transform))
				{
					map[c] = go.AddRaw(c.GetType());
					components.Add(c);
				}
			foreach (Transform child in from._children)
				CloneTree(child._gameObject, to, map, components);
			return go;
		}

		// Unity's serialization rules: scripts keep public fields and [SerializeField] ones, not
		// [NonSerialized] or readonly; the engine stand-ins keep all their state.
		static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();
		static readonly object Skip = new object();

		static bool IsEngine(Type t) => t.Assembly == typeof(Object).Assembly;
		static bool IsEngineBase(Type t) => t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
			|| t == typeof(MonoBehaviour) || t == typeof(ScriptableObject);
		static bool IsFramework(Type t) => t.Assembly == typeof(object).Assembly || (t.Namespace ?? "").StartsWith("System");

		// A plain (non-Object) class or struct whose fields Unity serializes.
		static bool IsComposite(Type t) => !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
			&& (IsEngine(t) || (!IsFramework(t) && t.IsDefined(typeof(SerializableAttribute), false)));
		static bool IsSerializable(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || IsComposite(t);
		static Type ListElement(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;

		static FieldInfo[] Fields(Type type)
		{
			if (s_fields.TryGetValue(type, out FieldInfo[] cached))
				return cached;
			var list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object) && !IsEngineBase(t); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (IsEngine(t) || (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))))
						list.Add(f);
			return s_fields[type] = list.ToArray();
		}

		static void CopyFields(object from, object to, Type type, Dictionary<object, object> map, int depth)
		{
			foreach (FieldInfo f in Fields(type))
			{
				object value = CopyValue(f.GetValue(from), map, depth);
				if (value != Skip)
					f.SetValue(to, value);
			}
		}

		// References into the copied hierarchy point at the copy; other Objects (assets, scene objects)
		// are shared; arrays, lists and serializable plain classes are copied deeply.
		static object CopyValue(object value, Dictionary<object, object> map, int depth)
		{
			if (value == null)
				return null;
			if (value is Object o)
				return map.TryGetValue(o, out object mapped) ? mapped : o;
			Type t = value.GetType();
			if (t.IsPrimitive || t.IsEnum || value is string || value is decimal || (t.IsValueType && IsEngine(t)))
				return value;
			if (depth > 7 || !(t.IsArray ? IsSerializable(t.GetElementType()) : ListElement(t) != null ? IsSerializable(ListElement(t)) : IsComposite(t)))
				return Skip;
			if (!t.IsValueType && map.TryGetValue(value, out object done))
				return done;
			if (value is Array array)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
				map[value] = copy;
				for (int i = 0; i < array.Length; i++)
				{
					object e = CopyValue(array.GetValue(i), map, depth + 1);
					copy.SetValue(e == Skip ? null : e, i);
				}
				return copy;
			}
			if (value is IList items)
			{
				var copy = (IList)Activator.CreateInstance(t);
				map[value] = copy;
				foreach (object item in items)
				{
					object e = CopyValue(item, map, depth + 1);
					copy.Add(e == Skip ? null : e);
				}
				return copy;
			}
			object result = t.IsValueType ? value : New(t);
			if (!t.IsValueType)
				map[value] = result;
			CopyFields(value, result, t, map, depth + 1);
			return result;
		}

		static object New(Type t)
		{
			try { return Activator.CreateInstance(t, true); }
			catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(t); }
		}

		// What Unity's serializer gives a new script: empty strings, arrays and lists, and instances of
		// serializable classes, where the code left null.
		internal static void FillDefaults(object target, Type type, int depth)
		{
			if (IsEngine(type))
				return;
			foreach (FieldInfo f in Fields(type))
			{
				if (f.GetValue(target) != null)
					continue;
				Type t = f.FieldType, element = t.IsArray ? t.GetElementType() : ListElement(t);
				object value = null;
				if (t == typeof(string))
					value = "";
				else if (element != null && IsSerializable(element))
					value = t.IsArray ? Array.CreateInstance(element, 0) : Activator.CreateInstance(t);
				else if (depth < 7 && IsComposite(t) && !t.IsValueType && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null)
				{
					value = Activator.CreateInstance(t);
					FillDefaults(value, t, depth + 1);
				}
				if (value != null)
					f.SetValue(target, value);
			}
		}
	}
}
