// Stand-in for the Unity engine (UnityEngine): written from callers and Unity's public documentation.
// Nothing is emitted or drawn: a system keeps its playing state (it starts playing, like Unity's
// play-on-awake default, and plays until Stop), and stopped particles live on for startLifetime.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		float _stoppedAt = float.NegativeInfinity;
		bool _stopped;

		public float startLifetime { get; set; } = 5f;
		public bool enableEmission { get; set; } = true;

		public bool isPlaying => !_stopped;

		public void Play(bool withChildren = true)
		{
			_stopped = false;
			if (withChildren)
				ForChildren(child => child.Play(false));
		}

		public void Stop(bool withChildren = true)
		{
			if (!_stopped)
			{
				_stopped = true;
				_stoppedAt = Time.time;
			}
			if (withChildren)
				ForChildren(child => child.Stop(false));
		}

		// Removes the particles already emitted.
		public void Clear(bool withChildren = true)
		{
			_stoppedAt = float.NegativeInfinity;
			if (withChildren)
				ForChildren(child => child.Clear(false));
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

		void ForChildren(System.Action<ParticleSystem> action)
		{
			foreach (ParticleSystem child in GetComponentsInChildren<ParticleSystem>())
				if (child != this)
					action(child);
		}
	}
}
