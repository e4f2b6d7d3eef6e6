/*
 * Delegate signatures for sprite animation callbacks: a frame index change, an animation name
 * change and an RNRAnimationState change.
 */
using UnityEngine;


namespace EventsDelegatesAndEnums
{
	public delegate void FrameChanged( int aPreviousFrame, int aNextFrame );
	public delegate void AnimationChanged( string aPreviousAnim, string aNextAnim );
	public delegate void AnimationStateChange( RNRAnimationState aState );
}
