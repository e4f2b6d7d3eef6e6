// Stand-in for the Unity engine (UnityEngine): written from callers and Unity's public documentation.
// Nothing is heard: clips are blank placeholders with no samples, and sources keep their playback
// state and position in real time.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public int samples => 0;
		public int channels => 1;
		public float length => 0f;

		public bool GetData(float[] data, int offsetSamples)
		{
			System.Array.Clear(data, 0, data.Length);
			return true;
		}
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}

	public class AudioSource : Behaviour
	{
		bool _playing;
		float _position;
		float _startedAt;

		AudioClip _clip;

		// Changing the clip stops playback.
		public AudioClip clip
		{
			get => _clip;
			set { _clip = value; Stop(); }
		}
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public bool ignoreListenerPause { get; set; }

		// Playback position in seconds.
		public float time
		{
			get => _playing ? _position + Mathf.Max(0f, Time.realtimeSinceStartup - _startedAt) : _position;
			set
			{
				_position = value;
				_startedAt = Time.realtimeSinceStartup;
			}
		}

		// Playing from Play until Stop or Pause (a blank clip has no end to reach).
		public bool isPlaying => _playing;

		// Restarts a playing clip; otherwise starts where time points (0 after Stop).
		public void Play() => Play(0UL);

		// Starts after a delay given in samples at 44.1 kHz.
		public void Play(ulong delay)
		{
			if (clip == null)
				return;
			_position = _playing ? 0f : _position;
			_startedAt = Time.realtimeSinceStartup + delay / 44100f;
			_playing = true;
		}

		public void Pause()
		{
			_position = time;
			_playing = false;
		}

		public void Stop()
		{
			_playing = false;
			_position = 0f;
		}

		public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { }

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
	}
}
