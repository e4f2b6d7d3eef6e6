// Stand-in for the Animator timeline plugin (AnimatorTimeline, cutscene takes): no takes are
// animated here, so a take played stays playing until Stop; Pause and Resume hold and release it.
public static class AnimatorTimeline
{
	public static bool isPlaying { get; private set; }

	public static bool isPaused { get; private set; }

	public static void Play(string aTakeName, bool aLoop)
	{
		isPlaying = true;
		isPaused = false;
	}

	public static void Pause()
	{
		if (isPlaying)
		{
			isPlaying = false;
			isPaused = true;
		}
	}

	public static void Resume()
	{
		if (isPaused)
		{
			isPaused = false;
			isPlaying = true;
		}
	}

	public static void Stop()
	{
		isPlaying = false;
		isPaused = false;
	}
}
