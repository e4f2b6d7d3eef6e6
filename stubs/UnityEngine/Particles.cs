// Stand-in for the Unity engine (UnityEngine): written from callers and Unity's public documentation.
// Nothing is emitted or drawn: a system keeps its playing state over time (it starts playing like
// Unity's play-on-awake default, a non-looping one stops after its duration, and stopped particles
// live on for startLifetime).
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		float _startedAt = float.NaN;
		float _stoppedAt = float.NegativeInfinity;
		bool _stopped;

		public float duration { get; set; } = 5f;
		public bool loop { get; set; } = true;
		public float startLifetime { get; set; } = 5f;
		public bool enableEmission { get; set; } = true;

		public bool isPlaying
		{
			get
			{
				if (_stopped)
					return false;
				if (float.IsNaN(_startedAt))
					_startedAt = Time.time;
				if (!loop && Time.time - _startedAt >= duration)
				{
					_stopped = true;
					_stoppedAt = _startedAt + duration;
				}
				return !_stopped;
			}
		}

		public void Play(bool withChildren = true)
		{
			if (!isPlaying)
				_startedAt = Time.time;
			_stopped = false;
			if (withChildren)
				foreach (ParticleSystem child in GetComponentsInChildren<ParticleSystem>())
					if (child != this && !child.isPlaying)
						child.Play(false);
		}

		public void Stop(bool withChildren = true)
		{
			if (isPlaying)
			{
				_stopped = true;
				_stoppedAt = Time.time;
			}
			if (withChildren)
				foreach (ParticleSystem child in GetComponentsInChildren<ParticleSystem>())
					if (child != this)
						child.Stop(false);
		}

		// Removes the particles already emitted.
		public void Clear(bool withChildren = true)
		{
			_stoppedAt = float.NegativeInfinity;
			if (withChildren)
				foreach (ParticleSystem child in GetComponentsInChildren<ParticleSystem>())
					if (child != this)
						child.Clear(false);
		}

		// Still emitting, or particles emitted before the stop still live.
		public bool IsAlive(bool withChildren = true)
		{
			if (isPlaying || Time.time - _stoppedAt < startLifetime)
				return true;
			if (withChildren)
				foreach (ParticleSystem child in GetComponentsInChildren<ParticleSystem>())
					if (child != this && child.IsAlive(false))
						return true;
			return false;
		}
	}
}
