using UnityEngine;

/// <summary>
/// A squash and stretch asset, found by its name: x and y scale factors over the clip, sampled at
/// normalized time 0 to 1 and applied to the animated transform's starting scale.
/// </summary>
public class RNRSquashStretchAnimClip : ScriptableObject
{
	public float Length = 0.25f;
	public AnimationCurve ScaleX = new AnimationCurve(new Keyframe(0,1), new Keyframe(1,1));
	public AnimationCurve ScaleY = new AnimationCurve(new Keyframe(0,1), new Keyframe(1,1));
}
