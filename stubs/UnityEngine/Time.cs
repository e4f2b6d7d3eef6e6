// Stand-in for the Unity engine (UnityEngine.Time): written from callers and Unity's public documentation.
namespace UnityEngine
{
	// Frame time as EngineHost.Step hands it out: game time is scaled by timeScale, real time is the
	// sum of the unscaled steps (so runs do not depend on the wall clock).
	public static class Time
	{
		static float s_deltaTime;
		internal static bool InFixedUpdate;
		internal static float FixedAccumulator;

		// In FixedUpdate, the fixed step (as in Unity).
		public static float deltaTime => InFixedUpdate ? fixedDeltaTime : s_deltaTime;
		public static float smoothDeltaTime => s_deltaTime;
		public static float time { get; private set; }
		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }

		internal static void BeginFrame(float aDeltaTime)
		{
			frameCount++;
			s_deltaTime = aDeltaTime * timeScale;
			time += s_deltaTime;
			realtimeSinceStartup += aDeltaTime;
			FixedAccumulator += s_deltaTime;
		}

		internal static void Reset()
		{
			s_deltaTime = time = realtimeSinceStartup = FixedAccumulator = 0f;
			frameCount = 0;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
			InFixedUpdate = false;
		}
	}
}
