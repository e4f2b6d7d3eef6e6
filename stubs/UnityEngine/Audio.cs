// Stand-in for the Unity engine (UnityEngine): written from callers and Unity's public documentation.
// Nothing is heard: sources keep their playback state and position in real time.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public int samples { get; private set; }
		public int channels { get; private set; } = 1;
		public int frequency { get; private set; } = 44100;
		public float length => frequency > 0 ? (float)samples / frequency : 0f;

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream) =>
			new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };

		// Placeholder clips are silent.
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
			get
			{
				if (!_playing)
					return _position;
				float t = _position + Mathf.Max(0f, Time.realtimeSinceStartup - _startedAt);
				float length = clip != null ? clip.length : 0f;
				return loop && length > 0f ? Mathf.Repeat(t, length) : t;
			}
			set
			{
				_position = value;
				_startedAt = Time.realtimeSinceStartup;
			}
		}

		// Playing from Play until Stop or Pause, or until a non-looping clip of known length ends.
		public bool isPlaying
		{
			get
			{
				if (_playing && !loop && clip != null && clip.length > 0f && time >= clip.length)
					Stop();
				return _playing;
			}
		}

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
