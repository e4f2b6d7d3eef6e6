using UnityEngine;

/// <summary>
/// Every listed state plays its west clip on entry, so the sprite uses a single facing throughout.
/// Reform additionally checks on each update and moves to Flap once IsPlaying with an empty name
/// returns false. Start is private and does not call base.Start; it only looks up the actor before
/// wiring the states.
/// </summary>
public class RNR_MON_Phoenix_Anim_Controller : RNRAnimationController 
{
	private void Start()
	{
		actor = GetComponent<RNRActor>();
		
		RNRAnimationState idleState = GetAnimationState("Idle");
		idleState.Enter += PlayWestAnimation;
		
		RNRAnimationState liftoffState = GetAnimationState("Liftoff");
		liftoffState.Enter += PlayWestAnimation;
		
		RNRAnimationState flapState = GetAnimationState("Flap");
		flapState.Enter += PlayWestAnimation;
		
		RNRAnimationState explodeState = GetAnimationState("Explode");
		explodeState.Enter += PlayWestAnimation;
		
		RNRAnimationState fireballState = GetAnimationState("Fireball");
		fireballState.Enter += PlayWestAnimation;
		
		RNRAnimationState reformState = GetAnimationState("Reform");
		reformState.Enter += BeginReformState;
		reformState.Update += UpdateReformState;
		
		RNRAnimationState deathState = GetAnimationState("Death");
		deathState.Enter += PlayWestAnimation;
	}

	private void PlayWestAnimation(RNRAnimationState aState)
	{
		Sprite.spanim.Play(CurrentState.WestAnimation);
	}
	
	private void BeginReformState(RNRAnimationState aState)
	{
		Sprite.spanim.Play(CurrentState.WestAnimation);
	}
	
	private void UpdateReformState(RNRAnimationState aState)
	{
		// Checked on every update of Reform, so the switch to Flap comes on the first update after
		// the condition holds.
		if(!Sprite.spanim.IsPlaying(string.Empty)) SetCurrentState("Flap");
	}
}
