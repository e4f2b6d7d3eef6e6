// Stand-in for the Unity engine (UnityEngine.GameObject): written from callers and Unity's public documentation.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> _components = new List<Component>();
		internal bool _activeSelf = true;
		internal bool _live;        // in the scene (not a prefab asset, not destroyed)
		internal bool _prefab;
		internal bool _keep;        // DontDestroyOnLoad
		internal bool _pendingWake; // created during a scene build or Instantiate: woken when that ends

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		public GameObject(string name, params Type[] components) : this(name, true)
		{
			foreach (Type t in components)
				AddComponent(t);
		}
		internal GameObject(string name, bool register)
		{
			this.name = name;
			transform = new Transform { _gameObject = this };
			_components.Add(transform);
			if (register)
				EngineHost.Register(this);
		}

		public Transform transform { get; }
		public GameObject gameObject => this;
		public int layer { get; set; }
		/// <summary>
		/// Any string is accepted as a tag, both by this setter and by CompareTag; Unity reports an
		/// error for a tag that is not defined in the project.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public bool CompareTag(string tag) => this.tag == tag;

		public bool activeSelf => _activeSelf;
		public bool activeInHierarchy => _activeSelf && (transform._parent is null || transform._parent._gameObject.activeInHierarchy);
		public void SetActive(bool value)
		{
			if (_activeSelf == value)
				return;
			bool was = activeInHierarchy;
			_activeSelf = value;
			EngineHost.ActiveChanged(this, was);
		}

		// Unity 4's shortcuts.
		public Collider collider => GetComponent<Collider>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Renderer renderer => GetComponent<Renderer>();

		// ---- components ----

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (!r.Type.IsAbstract && GetComponent(r.Type) is null)
					AddComponent(r.Type);
			Component c = AddRaw(componentType);
			Object.FillDefaults(c, componentType, 0);
			EngineHost.Added(c);
			return c;
		}
		internal Component AddRaw(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c._gameObject = this;
			_components.Add(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in _components)
				if (c is T t)
					return t;
			return default;
		}
		public Component GetComponent(Type type)
		{
			foreach (Component c in _components)
				if (type.IsInstanceOfType(c))
					return c;
			return null;
		}
		public T[] GetComponents<T>()
		{
			var found = new List<T>();
			foreach (Component c in _components)
				if (c is T t)
					found.Add(t);
			return found.ToArray();
		}

		// Depth first, this object included; inactive objects only when asked for.
		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : default;
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var found = new List<T>();
			if (includeInactive || activeInHierarchy)
				foreach (GameObject go in Tree(!includeInactive))
					foreach (Component c in go._components)
						if (c is T t)
							found.Add(t);
			return found.ToArray();
		}

		// This object and its descendants, depth first; with activeOnly, inactive branches are left out.
		internal List<GameObject> Tree(bool activeOnly = false)
		{
			var list = new List<GameObject>();
			Collect(this, list, activeOnly);
			return list;
		}
		static void Collect(GameObject go, List<GameObject> list, bool activeOnly)
		{
			if (activeOnly && !go._activeSelf)
				return;
			list.Add(go);
			foreach (Transform child in go.transform._children.ToArray())
				Collect(child._gameObject, list, activeOnly);
		}

		// ---- messages (to the scripts of active objects, found by name as in Unity) ----

		public void SendMessage(string methodName) => Deliver(0, methodName, null, false, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, object value) => Deliver(0, methodName, value, true, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, SendMessageOptions options) => Deliver(0, methodName, null, false, options);
		public void SendMessage(string methodName, object value, SendMessageOptions options) => Deliver(0, methodName, value, true, options);
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) => Deliver(1, methodName, parameter, true, options);

		// aMode: 0 this object, 1 it and its descendants, 2 it and its ancestors.
		internal void Deliver(int aMode, string aMethod, object aValue, bool aHasValue, SendMessageOptions aOptions)
		{
			bool received = false;
			if (!_destroyed && activeInHierarchy)
			{
				var targets = aMode == 1 ? Tree(true) : new List<GameObject> { this };
				for (Transform t = transform._parent; aMode == 2 && !(t is null); t = t._parent)
					targets.Add(t._gameObject);
				foreach (GameObject go in targets)
					foreach (Component c in go._components.ToArray())
						if (c is MonoBehaviour mb && !mb._destroyed)
							received |= EngineHost.Call(mb, aMethod, aValue, aHasValue);
			}
			if (!received && aOptions == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + aMethod + " has no receiver!");
		}

		/// <summary>
		/// Only an exact match on the object's own name is found here; Unity's Find also accepts a
		/// path with '/' separators that walks down the hierarchy.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in EngineHost.Live)
				if (!go._destroyed && go._name == name && go.activeInHierarchy)
					return go;
			return null;
		}
	}
}
