// Stand-in for the ex2D plugin's sprite animation (exSpriteAnimation, exSpriteAnimationClip,
// exSpriteAnimState): clips of atlas frames played on the exSprite beside it, the frame advancing
// with scaled time in Update, and clip events sent as messages when their time is passed.
using System.Collections.Generic;
using UnityEngine;

public class exSpriteAnimationClip : ScriptableObject
{
	[System.Serializable]
	public class FrameInfo
	{
		/// The atlas element shown (in the sprite's atlas).
		public int index;
		/// Seconds the frame is shown at speed 1.
		public float length;
	}

	[System.Serializable]
	public class EventInfo
	{
		public float time;
		public string methodName;
	}

	public List<FrameInfo> frameInfos = new List<FrameInfo>();
	public List<EventInfo> eventInfos = new List<EventInfo>();
	/// A looping clip starts over at its end; any other stops on its last frame.
	public bool loop;
}

/// The playing state of one clip on one exSpriteAnimation.
public class exSpriteAnimState
{
	public string name;
	public exSpriteAnimationClip clip;
	/// The end time of each frame, counted from the clip's start.
	public List<float> frameTimes = new List<float>();
	public float length;
	/// Multiplies time; below zero the clip plays backwards.
	public float speed = 1f;
	/// Seconds since the clip's start, not wrapped (it runs past length or below zero).
	public float time;

	public exSpriteAnimState(exSpriteAnimationClip aClip)
	{
		name = aClip.name;
		clip = aClip;
		foreach (exSpriteAnimationClip.FrameInfo frame in aClip.frameInfos)
		{
			length += frame.length;
			frameTimes.Add(length);
		}
	}

	/// The frame shown at time, brought into the clip: repeated for a looping clip, clamped for any other.
	internal int FrameIndex
	{
		get
		{
			float wrapped = length <= 0f ? 0f : clip.loop ? Mathf.Repeat(time, length) : Mathf.Clamp(time, 0f, length);
			for (int i = 0; i < frameTimes.Count; i++)
			{
				if (wrapped < frameTimes[i])
				{
					return i;
				}
			}
			return Mathf.Max(frameTimes.Count - 1, 0);
		}
	}

	internal float FrameStartTime(int aFrame)
	{
		aFrame = Mathf.Clamp(aFrame, 0, frameTimes.Count);
		return aFrame == 0 ? 0f : frameTimes[aFrame - 1];
	}
}

public class exSpriteAnimation : MonoBehaviour
{
	public List<exSpriteAnimationClip> animations = new List<exSpriteAnimationClip>();
	public exSpriteAnimationClip defaultAnimation;
	public bool playAutomatically = true;

	private Dictionary<string, exSpriteAnimState> _states = new Dictionary<string, exSpriteAnimState>();
	private exSpriteAnimState _current;
	private bool _isPlaying;
	private bool _isPaused;
	// Events at the start time are sent only on the first step after Play.
	private bool _isFirstStep;

	private void Start()
	{
		if (playAutomatically && _current == null)
		{
			PlayDefault();
		}
	}

	/// The state of the clip of that name in animations, or null.
	public exSpriteAnimState GetAnimation(string aName)
	{
		exSpriteAnimState state;
		if (!_states.TryGetValue(aName, out state))
		{
			exSpriteAnimationClip clip = animations.Find(c => c != null && c.name == aName);
			if (clip == null)
			{
				return null;
			}
			state = new exSpriteAnimState(clip);
			_states[aName] = state;
		}
		return state;
	}

	/// The clip last played or set, also once it has ended or stopped.
	public exSpriteAnimState GetCurrentAnimation()
	{
		return _current;
	}

	public int GetCurFrameIndex()
	{
		return _current == null ? 0 : _current.FrameIndex;
	}

	/// Playing (and not paused) the clip of that name; an empty name means any clip.
	public bool IsPlaying(string aName = "")
	{
		return _isPlaying && !_isPaused && IsCurrent(aName);
	}

	public bool IsPaused(string aName)
	{
		return _isPlaying && _isPaused && IsCurrent(aName);
	}

	public void Play(string aName, int aFrame = 0)
	{
		exSpriteAnimState state = GetAnimation(aName);
		if (state == null)
		{
			Debug.LogWarning("exSpriteAnimation: no clip named " + aName + " on " + name);
			return;
		}
		_current = state;
		state.time = state.FrameStartTime(aFrame);
		_isPlaying = true;
		_isPaused = false;
		_isFirstStep = true;
		ShowFrame();
	}

	public void PlayDefault()
	{
		if (defaultAnimation != null)
		{
			Play(defaultAnimation.name);
		}
	}

	/// Stops and rewinds the current clip to its first frame.
	public void Stop()
	{
		_isPlaying = false;
		_isPaused = false;
		if (_current != null)
		{
			_current.time = 0f;
			ShowFrame();
		}
	}

	public void Pause()
	{
		_isPaused = true;
	}

	public void Resume()
	{
		_isPaused = false;
	}

	/// Shows frame aFrame of that clip, which becomes the current one; playing or paused stays as it was.
	public void SetFrame(string aName, int aFrame)
	{
		exSpriteAnimState state = GetAnimation(aName);
		if (state == null)
		{
			return;
		}
		_current = state;
		state.time = state.FrameStartTime(aFrame);
		ShowFrame();
	}

	private bool IsCurrent(string aName)
	{
		return _current != null && (string.IsNullOrEmpty(aName) || _current.name == aName);
	}

	private void Update()
	{
		if (!_isPlaying || _isPaused || _current == null)
		{
			return;
		}
		exSpriteAnimState state = _current;
		float from = state.time;
		state.time += Time.deltaTime * state.speed;
		bool isFirstStep = _isFirstStep;
		_isFirstStep = false;

		if (!state.clip.loop && (state.speed >= 0f ? state.time >= state.length : state.time <= 0f))
		{
			_isPlaying = false;
		}
		ShowFrame();
		SendEvents(state, from, state.time, isFirstStep);
	}

	// Sends each event whose time lies between aFrom and aTo (every lap of a looping clip).
	private void SendEvents(exSpriteAnimState aState, float aFrom, float aTo, bool aIncludeFrom)
	{
		float low = Mathf.Min(aFrom, aTo);
		float high = Mathf.Max(aFrom, aTo);
		foreach (exSpriteAnimationClip.EventInfo info in aState.clip.eventInfos.ToArray())
		{
			float eventTime = info.time;
			if (aState.clip.loop && aState.length > 0f)
			{
				eventTime += Mathf.Floor(low / aState.length) * aState.length;
			}
			for (; eventTime <= high; eventTime += aState.length)
			{
				if (eventTime > low || (aIncludeFrom && eventTime == low))
				{
					SendMessage(info.methodName, SendMessageOptions.DontRequireReceiver);
					if (_current != aState)
					{
						return;
					}
				}
				if (!aState.clip.loop || aState.length <= 0f)
				{
					break;
				}
			}
		}
	}

	private void ShowFrame()
	{
		exSprite sprite = GetComponent<exSprite>();
		if (sprite != null && _current.clip.frameInfos.Count > 0)
		{
			sprite.SetSprite(sprite.atlas, _current.clip.frameInfos[_current.FrameIndex].index, false);
		}
	}
}
