// Stand-in for the Unity engine (UnityEngine.Input): written from callers and Unity's public documentation.
using System.Collections.Generic;

namespace UnityEngine
{
	// Answers from the state the host sets (EngineHost.SetKey, SetAxis, ...). A press or release
	// between two frames shows in GetKeyDown/GetKeyUp for exactly the next frame.
	public static class Input
	{
		sealed class Edges<T>
		{
			public readonly HashSet<T> Held = new HashSet<T>(), Down = new HashSet<T>(), Up = new HashSet<T>();
			readonly HashSet<T> _down = new HashSet<T>(), _up = new HashSet<T>();

			public void Set(T key, bool down)
			{
				if (down ? Held.Add(key) : Held.Remove(key))
					(down ? _down : _up).Add(key);
			}
			public void BeginFrame()
			{
				Down.Clear(); Down.UnionWith(_down); _down.Clear();
				Up.Clear(); Up.UnionWith(_up); _up.Clear();
			}
			public void Clear() { Held.Clear(); Down.Clear(); Up.Clear(); _down.Clear(); _up.Clear(); }
		}

		static readonly Edges<KeyCode> s_keys = new Edges<KeyCode>();
		static readonly Edges<string> s_buttons = new Edges<string>();
		static readonly Dictionary<string, float> s_axes = new Dictionary<string, float>();
		static string s_typed = "";

		public static bool GetKey(KeyCode key) => s_keys.Held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => s_keys.Down.Contains(key);
		public static bool GetKeyUp(KeyCode key) => s_keys.Up.Contains(key);

		public static bool GetButton(string buttonName) => s_buttons.Held.Contains(buttonName);
		public static bool GetButtonDown(string buttonName) => s_buttons.Down.Contains(buttonName);
		public static bool GetButtonUp(string buttonName) => s_buttons.Up.Contains(buttonName);

		// Mouse buttons are the keys Mouse0..Mouse6.
		public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
		public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
		public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
		public static Vector3 mousePosition { get; internal set; }

		// No smoothing: both give the value the host set (0 for an axis never set).
		public static float GetAxis(string axisName) => s_axes.TryGetValue(axisName, out float v) ? v : 0f;
		public static float GetAxisRaw(string axisName) => GetAxis(axisName);

		// The text typed since the frame before.
		public static string inputString { get; private set; } = "";

		internal static void SetKey(KeyCode key, bool down) => s_keys.Set(key, down);
		internal static void SetButton(string name, bool down) => s_buttons.Set(name, down);
		internal static void SetAxis(string name, float value) => s_axes[name] = value;
		internal static void Type(string text) => s_typed += text;

		internal static void BeginFrame()
		{
			s_keys.BeginFrame();
			s_buttons.BeginFrame();
			inputString = s_typed;
			s_typed = "";
		}

		internal static void Reset()
		{
			s_keys.Clear();
			s_buttons.Clear();
			s_axes.Clear();
			s_typed = inputString = "";
			mousePosition = Vector3.zero;
		}
	}
}
