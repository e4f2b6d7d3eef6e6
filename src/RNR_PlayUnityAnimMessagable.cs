/*
 * When messaged, plays the Animation clip named AnimationName on this object; Start caches the
 * component.
 */
using UnityEngine;

public class RNR_PlayUnityAnimMessagable : MonoBehaviour 
{
    public string AnimationName  = string.Empty;
    private Animation currentAnimation;

	void Start()
	{
		currentAnimation = GetComponent<Animation>();
	}
	[RNRMessengableAttribute]
	public void PlayAnimation()
    {
		currentAnimation.Play(AnimationName);
	}
}
