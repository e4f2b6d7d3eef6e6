// Stand-in for the Unity engine (UnityEngine.Debug): written from callers and Unity's public documentation.
using System;

namespace UnityEngine
{
	// Messages go to standard output, one a line; drawing helpers draw nothing.
	public static class Debug
	{
		public static bool isDebugBuild => true;

		public static void Log(object message) => Write("", message);
		public static void LogWarning(object message) => Write("Warning: ", message);
		public static void LogError(object message) => Write("Error: ", message);
		internal static void LogException(Exception exception) => Write("Exception: ", exception);

		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }

		static void Write(string prefix, object message) => Console.Out.WriteLine(prefix + (message ?? "Null"));
	}
}
