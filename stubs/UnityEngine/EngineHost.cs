// Stand-in for the Unity engine's player loop (not a Unity API): the host and the tests build scenes,
// run frames and set input through it; written from Unity's public documentation of the order of events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
		static readonly List<string> s_sceneOrder = new List<string>();
		static readonly List<GameObject> s_prefabs = new List<GameObject>();
		static readonly List<KeyValuePair<Object, float>> s_destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly List<GameObject> s_pendingWake = new List<GameObject>();
		static readonly List<AsyncOperation> s_pendingOperations = new List<AsyncOperation>();
		static readonly Dictionary<(Type, string), MethodInfo[]> s_methods = new Dictionary<(Type, string), MethodInfo[]>();
		static string s_pendingLevel;
		static int s_deferDepth;
		static bool s_loading;

		// Scene objects (kept ones too) in creation order.
		internal static readonly List<GameObject> Live = new List<GameObject>();

		// ---- host API ----

		// Used for level names that have no registered builder.
		public static Action<string> DefaultSceneBuilder;

		public static void RegisterScene(string aName, Action aBuilder)
		{
			if (!s_sceneOrder.Contains(aName))
				s_sceneOrder.Add(aName);
			s_scenes[aName] = aBuilder;
		}

		// What Application.LoadLevel does, done now: every object not kept by DontDestroyOnLoad is
		// destroyed, the builder runs (its objects get Awake/OnEnable once it returns, as a loaded
		// scene's do), then every active script gets OnLevelWasLoaded.
		public static void LoadScene(string aName)
		{
			s_loading = true;
			try
			{
				foreach (GameObject go in Live.ToArray())
					if (go._keep && !(go.transform._parent is null) && !IsKept(go.transform._parent._gameObject))
						go.transform.parent = null;
				foreach (GameObject go in Live.ToArray())
					if (!go._destroyed && go.transform._parent is null && !IsKept(go))
						DestroyNow(go);
				s_destroyQueue.RemoveAll(e => e.Key._destroyed);
				Application.loadedLevelName = aName;
				Defer(() =>
				{
					if (s_scenes.TryGetValue(aName, out Action builder))
						builder();
					else if (DefaultSceneBuilder != null)
						DefaultSceneBuilder(aName);
					else
						Debug.LogError("Level '" + aName + "' couldn't be loaded: no builder is registered for it.");
				});
			}
			finally { s_loading = false; }
			foreach (GameObject go in Live.ToArray())
				if (!go._destroyed && go.transform._parent is null && go.activeInHierarchy)
					go.BroadcastMessage("OnLevelWasLoaded", s_sceneOrder.IndexOf(aName), SendMessageOptions.DontRequireReceiver);
		}

		// One frame: input edges, a level load asked for, Start, FixedUpdate (as many fixed steps as
		// the scaled time covers), Update, coroutines, LateUpdate, then the end of the frame
		// (destroys, WaitForEndOfFrame).
		public static void Step(float aDeltaTime = 1f / 60f)
		{
			Time.BeginFrame(aDeltaTime);
			Input.BeginFrame();
			if (s_pendingLevel != null)
			{
				string level = s_pendingLevel;
				s_pendingLevel = null;
				LoadScene(level);
				foreach (AsyncOperation op in s_pendingOperations)
					op.Done = true;
				s_pendingOperations.Clear();
			}
			ForEachScript(null);
			while (Time.fixedDeltaTime > 0f && Time.FixedAccumulator >= Time.fixedDeltaTime)
			{
				Time.FixedAccumulator -= Time.fixedDeltaTime;
				Time.InFixedUpdate = true;
				try { ForEachScript("FixedUpdate"); Physics.Simulate(Time.fixedDeltaTime); }
				finally { Time.InFixedUpdate = false; }
			}
			ForEachScript("Update");
			Coroutine.Resume(false);
			ForEachScript("LateUpdate");
			DestroyDue();
			Coroutine.Resume(true);
			DestroyDue();
		}

		public static void RunFrames(int aCount, float aDeltaTime = 1f / 60f)
		{
			for (int i = 0; i < aCount; i++)
				Step(aDeltaTime);
		}

		// An asset: no lifecycle, not found by Find/FindObjectOfType; objects parented under it are
		// prefab too. Instantiate of it makes a live copy.
		public static GameObject CreatePrefab(string aName)
		{
			var go = new GameObject(aName, false) { _prefab = true };
			s_prefabs.Add(go);
			return go;
		}

		public static void SetKey(KeyCode aKey, bool aDown) => Input.SetKey(aKey, aDown);
		public static void SetAxis(string aName, float aValue) => Input.SetAxis(aName, aValue);
		// The pointer, in screen pixels from the lower left.
		public static void SetMouse(float aX, float aY) => Input.mousePosition = new Vector3(aX, aY, 0f);
		// Typed text, seen in Input.inputString during the next frame.
		public static void SetInputString(string aText) => Input.Type(aText);

		public static bool QuitRequested { get; internal set; }

		// For tests: destroys every object (scene, kept and prefabs) and forgets scenes, time, input,
		// the quit flag and the PlayerPrefs read so far.
		public static void Reset()
		{
			foreach (GameObject go in Live.ToArray())
				if (!go._destroyed && go.transform._parent is null)
					DestroyNow(go);
			foreach (GameObject go in s_prefabs.ToArray())
				DestroyNow(go);
			Live.Clear();
			s_prefabs.Clear();
			Coroutine.All.Clear();
			s_scenes.Clear();
			s_sceneOrder.Clear();
			s_destroyQueue.Clear();
			s_pendingWake.Clear();
			s_pendingOperations.Clear();
			s_pendingLevel = null;
			s_deferDepth = 0;
			DefaultSceneBuilder = null;
			QuitRequested = false;
			Application.loadedLevelName = "";
			Time.Reset();
			Input.Reset();
			PlayerPrefs.Unload();
		}

		// ---- engine internals ----

		internal static bool IsLoadingLevel => s_loading || s_pendingLevel != null;

		internal static void RequestLoad(string aName, AsyncOperation aOperation)
		{
			s_pendingLevel = aName;
			if (aOperation != null)
				s_pendingOperations.Add(aOperation);
		}

		static bool IsKept(GameObject go)
		{
			for (Transform t = go.transform; !(t is null); t = t._parent)
				if (t._gameObject._keep)
					return true;
			return false;
		}

		// Objects registered meanwhile are woken (Awake, OnEnable) only when the outermost call ends.
		static void Defer(Action aAction)
		{
			s_deferDepth++;
			try { aAction(); }
			finally { s_deferDepth--; }
			if (s_deferDepth > 0)
				return;
			while (s_pendingWake.Count > 0)
			{
				GameObject[] batch = s_pendingWake.ToArray();
				s_pendingWake.Clear();
				foreach (GameObject go in batch)
					go._pendingWake = false;
				foreach (GameObject go in batch)
					if (go._live && go.activeInHierarchy)
						Wake(go);
			}
		}

		internal static void Register(GameObject go)
		{
			go._live = true;
			Live.Add(go);
			if (s_deferDepth > 0)
			{
				go._pendingWake = true;
				s_pendingWake.Add(go);
			}
		}

		// A fresh copy from Instantiate: registered and woken as a whole.
		internal static void Spawn(GameObject root) => Defer(() => { foreach (GameObject go in root.Tree()) Register(go); });

		internal static void MakePrefab(GameObject root)
		{
			foreach (GameObject go in root.Tree())
			{
				go._prefab = true;
				go._live = go._pendingWake = false;
				Live.Remove(go);
			}
		}

		internal static void Added(Component c)
		{
			GameObject go = c._gameObject;
			if (c is MonoBehaviour mb && go._live && !go._pendingWake && go.activeInHierarchy)
				Wake(mb);
		}

		static void Wake(GameObject go)
		{
			foreach (Component c in go._components.ToArray())
				if (c is MonoBehaviour mb)
					Wake(mb);
		}

		static void Wake(MonoBehaviour mb)
		{
			if (mb._destroyed)
				return;
			if (!mb._awoken)
			{
				mb._awoken = true;
				Call(mb, "Awake", null, false);
			}
			if (mb._enabled && !mb._onEnabled && !mb._destroyed && mb._gameObject.activeInHierarchy)
			{
				mb._onEnabled = true;
				Call(mb, "OnEnable", null, false);
			}
		}

		static void Sleep(MonoBehaviour mb)
		{
			if (!mb._onEnabled)
				return;
			mb._onEnabled = false;
			Call(mb, "OnDisable", null, false);
		}

		internal static void EnabledChanged(MonoBehaviour mb)
		{
			GameObject go = mb._gameObject;
			if (go is null || !go._live || go._pendingWake || !mb._awoken || !go.activeInHierarchy)
				return;
			if (mb._enabled)
				Wake(mb);
			else
				Sleep(mb);
		}

		// After SetActive or reparenting: objects that became active wake, objects that became
		// inactive get OnDisable and lose their coroutines.
		internal static void ActiveChanged(GameObject root, bool wasActive)
		{
			if (!root._live || root._destroyed || wasActive == root.activeInHierarchy)
				return;
			if (!wasActive)
			{
				foreach (GameObject go in root.Tree(true))
					if (!go._pendingWake && go.activeInHierarchy)
						Wake(go);
				return;
			}
			var tree = new List<GameObject> { root };
			foreach (Transform child in root.transform._children)
				tree.AddRange(child._gameObject.Tree(true));
			foreach (GameObject go in tree)
				foreach (Component c in go._components.ToArray())
					if (c is MonoBehaviour mb)
					{
						Sleep(mb);
						Coroutine.Stop(co => ReferenceEquals(co.Owner, mb));
					}
		}

		// Start (once, before the first update of an enabled script), then the named update.
		static void ForEachScript(string aMethod)
		{
			foreach (GameObject go in Live.ToArray())
			{
				if (go._destroyed || go._pendingWake || !go.activeInHierarchy)
					continue;
				foreach (Component c in go._components.ToArray())
				{
					if (!(c is MonoBehaviour mb) || mb._destroyed || !mb._enabled || !mb._awoken || !go.activeInHierarchy)
						continue;
					if (!mb._started)
					{
						mb._started = true;
						Call(mb, "Start", null, false);
					}
					if (aMethod != null && !mb._destroyed && mb._enabled && go.activeInHierarchy)
						Call(mb, aMethod, null, false);
				}
			}
		}

		internal static List<Object> FindLive(Type type)
		{
			var found = new List<Object>();
			foreach (GameObject go in Live)
			{
				if (go._destroyed || !go.activeInHierarchy)
					continue;
				if (type.IsInstanceOfType(go))
					found.Add(go);
				foreach (Component c in go._components)
					if (type.IsInstanceOfType(c))
						found.Add(c);
			}
			return found;
		}

		// ---- destroying ----

		internal static void QueueDestroy(Object obj, float aDelay) => s_destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + aDelay));

		static void DestroyDue()
		{
			var due = new List<Object>();
			s_destroyQueue.RemoveAll(e =>
			{
				if (e.Value > Time.time)
					return false;
				due.Add(e.Key);
				return true;
			});
			foreach (Object o in due)
				DestroyNow(o);
		}

		// OnDisable (if enabled on an active object), then OnDestroy (if it was awoken), for every
		// script of the object and its descendants; then they count as null.
		internal static void DestroyNow(Object obj)
		{
			if (obj is null || obj._destroyed)
				return;
			if (obj is GameObject root)
			{
				List<GameObject> tree = root.Tree();
				foreach (GameObject go in tree)
					foreach (Component c in go._components.ToArray())
						if (c is MonoBehaviour mb)
							Sleep(mb);
				foreach (GameObject go in tree)
					foreach (Component c in go._components.ToArray())
						if (c is MonoBehaviour mb)
							Finish(mb);
				foreach (GameObject go in tree)
				{
					foreach (Component c in go._components)
						c._destroyed = true;
					go._destroyed = true;
					go._live = false;
				}
				root.transform._parent?._children.Remove(root.transform);
				root.transform._parent = null;
				Live.RemoveAll(go => go._destroyed);
			}
			else if (obj is Transform)
				Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. Destroy the GameObject instead.");
			else if (obj is Component component)
			{
				if (component is MonoBehaviour mb)
				{
					Sleep(mb);
					Finish(mb);
				}
				component._destroyed = true;
				component._gameObject._components.Remove(component);
			}
			else
				obj._destroyed = true;
		}

		static void Finish(MonoBehaviour mb)
		{
			Coroutine.Stop(co => ReferenceEquals(co.Owner, mb));
			if (mb._awoken && !mb._destroyed)
			{
				mb._awoken = false; // once, even if OnDestroy destroys its own object again
				Call(mb, "OnDestroy", null, false);
			}
			Coroutine.Stop(co => ReferenceEquals(co.Owner, mb));
		}

		// ---- calling scripts by name ----

		// Methods of that name with at most one parameter, most derived class first, private ones too.
		static MethodInfo[] Methods(Type type, string name)
		{
			if (s_methods.TryGetValue((type, name), out MethodInfo[] found))
				return found;
			var list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1)
						list.Add(m);
			return s_methods[(type, name)] = list.ToArray();
		}

		// Calls the method: one taking the value (when one is given), else one without parameters.
		// Exceptions are logged, as Unity does, and the caller goes on. Returns what the method returned.
		internal static object Run(MonoBehaviour mb, string aMethod, object aValue, bool aHasValue, out bool aFound)
		{
			MethodInfo pick = null;
			object[] args = null;
			foreach (MethodInfo m in Methods(mb.GetType(), aMethod))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 1 && aHasValue && (aValue == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(aValue)))
				{
					pick = m;
					args = new[] { aValue };
					break;
				}
				if (ps.Length == 0 && pick == null)
					pick = m;
			}
			aFound = pick != null;
			if (pick == null)
				return null;
			try { return pick.Invoke(mb, args); }
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		// A message: a method that returns IEnumerator runs as a coroutine (Start, SendMessage targets).
		internal static bool Call(MonoBehaviour mb, string aMethod, object aValue, bool aHasValue)
		{
			object result = Run(mb, aMethod, aValue, aHasValue, out bool found);
			if (result is IEnumerator routine)
				mb.StartCoroutine(routine);
			return found;
		}
	}
}
