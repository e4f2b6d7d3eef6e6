/*
 * Plays named squash-and-stretch clips on a parent transform and runs at most one state at a time.
 * Update advances that state with scaled or unscaled time and drops it once it reports it has
 * finished.
 */
using UnityEngine;

public class RNRSquashStretchAnimator : MonoBehaviour
{
	public Transform SquashStretchParent;
	
	public string PlayOnStartAnim = string.Empty;
	
	public bool IsUseTimescale = true;
	
	public RNRSquashStretchAnimClip[] SquashStretchClips = new RNRSquashStretchAnimClip[]{};
	
	private RNRSquashStretchAnimState _animState;

	public bool IsPlaying { get { return _animState != null; } }
	// Use this for initialization
	void Start () 
	{
		// An empty name plays nothing at start.
		if (PlayOnStartAnim != string.Empty)
			PlaySquashStretch(PlayOnStartAnim);
	}
	
	void Update()
	{
		if (_animState != null && _animState.UpdateSquashAndStretch(
			SquashStretchParent, 
			IsUseTimescale ? Time.deltaTime : GameTimer.DeltaTimeUnscaled))
				_animState = null;
	}
	
	public void PlaySquashStretch(string aClipName)
	{
		PlaySquashStretch(aClipName, false);
	}
	
	public void Stop()
	{
		//Reset to clean condition
		if (_animState != null)
			_animState.Reset(SquashStretchParent);
		
		_animState = null;
	}
	
	public void PlaySquashStretch(string aClipName, bool aIsOverride)
	{
		if (_animState != null)
		{
			// Without override, a clip that is already running wins and the request is ignored.
			if (!aIsOverride) return;
			else
			{
				//Reset to clean condition
				_animState.Reset(SquashStretchParent);
			}
		}
		
		// The state is cleared before the search, so an unknown name leaves nothing playing and
		// IsPlaying false.
		_animState = null;
		
		foreach (RNRSquashStretchAnimClip clip in SquashStretchClips)
		{
			if (clip != null && clip.name == aClipName)
			{ 
				_animState = new RNRSquashStretchAnimState();
				_animState.Initialize(clip, SquashStretchParent);
				break;
			}
		}
	}
	
	public float GetAnimLength(string aAnimName)
	{
		foreach (RNRSquashStretchAnimClip clip in SquashStretchClips)
		{
			if (clip.name == aAnimName) return clip.Length;
		}
		
		// Unknown names report a length of zero.
		return 0.0f;
	}
}
