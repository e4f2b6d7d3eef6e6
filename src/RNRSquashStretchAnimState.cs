using UnityEngine;

/// <summary>
/// One playing RNRSquashStretchAnimClip: remembers the scale it started from and restores it on
/// reset or when the clip ends.
/// </summary>
public class RNRSquashStretchAnimState
{
	private RNRSquashStretchAnimClip _clip;
	private Vector3 _startScale;
	private float _time;

	public void Initialize(RNRSquashStretchAnimClip aClip, Transform aTarget)
	{
		_clip = aClip;
		_startScale = aTarget.localScale;
		_time = 0.0f;
	}

	public void Reset(Transform aTarget)
	{
		aTarget.localScale = _startScale;
	}

	/// <summary>
	/// Returns true once the clip has finished, with the starting scale restored.
	/// </summary>
	public bool UpdateSquashAndStretch(Transform aTarget, float aDeltaTime)
	{
		_time += aDeltaTime;
		if (_time >= _clip.Length)
		{
			Reset(aTarget);
			return true;
		}

		float t = _time / _clip.Length;
		aTarget.localScale = new Vector3(_startScale.x * _clip.ScaleX.Evaluate(t), _startScale.y * _clip.ScaleY.Evaluate(t), _startScale.z);
		return false;
	}
}
