// Stand-in for the Unity engine (UnityEngine.Application): written from callers and Unity's public documentation.
namespace UnityEngine
{
	// Levels are built by the host (EngineHost.RegisterScene); a load asked for during a frame
	// happens at the start of the next one.
	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		public static bool isLoadingLevel => EngineHost.IsLoadingLevel;
		public static bool isPlaying => true;

		public static void LoadLevel(string name) => EngineHost.RequestLoad(name, null);
		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			var operation = new AsyncOperation();
			EngineHost.RequestLoad(levelName, operation);
			return operation;
		}

		// Only sets a flag: the host ends the run (EngineHost.QuitRequested).
		public static void Quit() => EngineHost.QuitRequested = true;
	}
}
