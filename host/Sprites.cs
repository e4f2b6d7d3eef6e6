// Blank sprites with named animation clips: the scripts play clips by name, so an object gets a clip
// of each name its scripts play, made of blank frames (nothing is drawn).
using UnityEngine;

public static class Sprites
{
	private const float FrameLength = 0.1f;

	/// <summary>
	/// A sprite under aParent with an animation holding a looping clip of each of aClips.
	/// </summary>
	public static exSprite Animated(string aName, GameObject aParent, params string[] aClips)
	{
		exSprite sprite = Build.Add<exSprite>(aName, aParent);
		exSpriteAnimation animation = sprite.gameObject.AddComponent<exSpriteAnimation>();
		animation.playAutomatically = false;
		foreach (string clip in aClips)
			AddClip(animation, clip, true);
		return sprite;
	}

	/// <summary>
	/// A clip of aFrames blank frames, FrameLength seconds each; one that does not loop stops on its
	/// last frame, so its length times the state that plays it.
	/// </summary>
	public static exSpriteAnimationClip AddClip(exSpriteAnimation aAnimation, string aName, bool aIsLoop, int aFrames = 4)
	{
		exSpriteAnimationClip clip = new exSpriteAnimationClip { name = aName, loop = aIsLoop };
		for (int i = 0; i < aFrames; i++)
			clip.frameInfos.Add(new exSpriteAnimationClip.FrameInfo { index = i, length = FrameLength });
		aAnimation.animations.Add(clip);
		return clip;
	}

	/// <summary>
	/// A clip of aSprite that plays once over aFrames frames, sending each event's method (to the
	/// scripts on the sprite's object and its parents) at its time.
	/// </summary>
	public static exSpriteAnimationClip Once(exSprite aSprite, string aName, int aFrames, params (float, string)[] aEvents)
	{
		exSpriteAnimationClip clip = AddClip(aSprite.spanim, aName, false, aFrames);
		foreach ((float time, string method) in aEvents)
			clip.eventInfos.Add(new exSpriteAnimationClip.EventInfo { time = time, methodName = method });
		return clip;
	}
}
