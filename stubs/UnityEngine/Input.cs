// Stand-in for the Unity engine (UnityEngine.Input): written from callers and Unity's public documentation.
using System.Collections.Generic;

namespace UnityEngine
{
	// Answers from the state the host sets (EngineHost.SetKey, SetAxis, SetInputString, SetMouse). A
	// press or release between two frames shows in GetKeyDown/GetKeyUp for exactly the next frame.
	public static class Input
	{
		// Keys held now; keys pressed and released this frame; presses and releases for the next frame.
		static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>(), s_down = new HashSet<KeyCode>(), s_up = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_nextDown = new HashSet<KeyCode>(), s_nextUp = new HashSet<KeyCode>();
		static readonly Dictionary<string, float> s_axes = new Dictionary<string, float>();
		static string s_typed = "";

		public static bool GetKey(KeyCode key) => s_held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => s_down.Contains(key);
		public static bool GetKeyUp(KeyCode key) => s_up.Contains(key);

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

		internal static void SetKey(KeyCode key, bool down)
		{
			if (down ? s_held.Add(key) : s_held.Remove(key))
				(down ? s_nextDown : s_nextUp).Add(key);
		}
		internal static void SetAxis(string name, float value) => s_axes[name] = value;
		internal static void Type(string text) => s_typed += text;

		internal static void BeginFrame()
		{
			s_down.Clear(); s_down.UnionWith(s_nextDown); s_nextDown.Clear();
			s_up.Clear(); s_up.UnionWith(s_nextUp); s_nextUp.Clear();
			inputString = s_typed;
			s_typed = "";
		}

		internal static void Reset()
		{
			foreach (HashSet<KeyCode> keys in new[] { s_held, s_down, s_up, s_nextDown, s_nextUp })
				keys.Clear();
			s_axes.Clear();
			s_typed = inputString = "";
			mousePosition = Vector3.zero;
		}
	}
}
