// Stand-in for the Unity engine (UnityEngine): written from callers and Unity's public documentation.
// Nothing is animated: an Animation keeps a state per clip, whose time runs on with game time
// while it plays; a clip stops when it reaches the end it runs towards. It is a script here, so
// that each update sends (by SendMessage) the clip events that a playing clip passed forwards.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationEvent
	{
		public string functionName { get; set; }
		public float time { get; set; }
	}

	public class AnimationClip : Object
	{
		internal readonly List<AnimationEvent> _events = new List<AnimationEvent>();

		public float length { get; set; }

		public void AddEvent(AnimationEvent evt) => _events.Add(evt);
	}

	public class AnimationState
	{
		float _time;
		float _stampedAt;
		float _speed = 1f;
		internal bool _enabled;
		internal float _sent;   // the time up to which its clip's events are sent

		internal AnimationState(AnimationClip clip, string name) { this.clip = clip; this.name = name; }

		public AnimationClip clip { get; }
		public string name { get; }
		public float length => clip.length;

		// Playing; a clip that has run to the end it moves towards stops and rewinds.
		public bool enabled
		{
			get
			{
				if (_enabled)
				{
					float t = time;
					if ((_speed > 0f && t >= length) || (_speed < 0f && t <= 0f))
					{
						_enabled = false;
						_time = 0f;
					}
				}
				return _enabled;
			}
			set
			{
				// Starting sends the events after the time it starts at, or from the clip's start.
				if (value && !_enabled)
					_sent = time > 0f ? time : float.NegativeInfinity;
				_time = time; _stampedAt = Time.time; _enabled = value;
			}
		}

		public float time
		{
			get => _enabled ? _time + (Time.time - _stampedAt) * _speed : _time;
			set { _time = value; _stampedAt = Time.time; }
		}

		public float speed
		{
			get => _speed;
			set { _time = time; _stampedAt = Time.time; _speed = value; }
		}

		public float normalizedTime
		{
			get => length > 0f ? time / length : 0f;
			set => time = value * length;
		}
	}

	public class Animation : MonoBehaviour
	{
		readonly List<AnimationState> _states = new List<AnimationState>();

		void Update()
		{
			foreach (AnimationState state in _states.ToArray())
			{
				// The raw flag, so that a clip that ran to its end sends its last events.
				if (!state._enabled)
					continue;
				float to = Mathf.Min(state.time, state.length);
				foreach (AnimationEvent e in state.clip._events.ToArray())
					if (e.time > state._sent && e.time <= to)
						SendMessage(e.functionName);
				state._sent = to;
			}
		}

		public AnimationState this[string name] => _states.Find(s => s.name == name);

		public bool isPlaying => _states.Exists(s => s.enabled);

		public void AddClip(AnimationClip clip, string newName)
		{
			_states.RemoveAll(s => s.name == newName);
			_states.Add(new AnimationState(clip, newName));
		}

		public AnimationClip GetClip(string name) => this[name]?.clip;

		public bool IsPlaying(string name) => this[name]?.enabled ?? false;

		// Plays the named clip and stops the others; true if the clip exists.
		public bool Play(string animation)
		{
			AnimationState state = this[animation];
			if (state == null)
				return false;
			foreach (AnimationState other in _states)
				if (other != state)
					other.enabled = false;
			Start(state);
			return true;
		}

		// Fading is not shown, so this plays the clip at once.
		public void CrossFade(string animation, float fadeLength = 0.3f) => Play(animation);

		// Plays the clip alongside the others.
		public void Blend(string animation)
		{
			AnimationState state = this[animation];
			if (state != null)
				Start(state);
		}

		public void Stop(string name)
		{
			AnimationState state = this[name];
			if (state != null)
			{
				state.enabled = false;
				state.time = 0f;
			}
		}

		// Nothing is posed here, so sampling the clips' current times changes nothing.
		public void Sample()
		{
		}

		// Starting a clip that is not playing and sits at its end (for its direction) rewinds it.
		static void Start(AnimationState state)
		{
			if (!state.enabled && (state.speed >= 0f ? state.time >= state.length : state.time <= 0f))
				state.time = state.speed >= 0f ? 0f : state.length;
			state.enabled = true;
		}
	}
}
