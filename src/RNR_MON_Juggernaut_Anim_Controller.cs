/*
 * Starts a monster in an Inactive state facing down, with its facing clip chosen but the sprite
 * animator switched off. Activate, Walk and Ranged play the facing clip on entry. Start does its
 * own setup instead of calling base.Start, and subscribes to facing changes so the clip follows
 * direction.
 */
using UnityEngine;

public class RNR_MON_Juggernaut_Anim_Controller : RNRAnimationController
{
	public override void Start()
	{
		actor = GetComponent<RNRActor>();
		motor = GetComponent<RNRActorMotor>();
		
		AssignStateController();
		
		actor.ComplexFacingDirectionChanged += UpdateAnimationFacingDirection;
		
		RNRAnimationState inactiveState = GetAnimationState("Inactive");
		inactiveState.Enter += SetInactiveState;
		
		RNRAnimationState activateState = GetAnimationState("Activate");
		activateState.Enter += SetAnimationByCardinalFacingDirection;
		
		RNRAnimationState walkState = GetAnimationState("Walk");
		walkState.Enter += SetAnimationByCardinalFacingDirection;
		
		RNRAnimationState rangedState = GetAnimationState("Ranged");
		rangedState.Enter += SetAnimationByCardinalFacingDirection;
		
		SetCurrentState("Inactive");
		actor.ForceSetFacingDirection(Vector3.down);
	}
	
	private void SetInactiveState(RNRAnimationState aState)
	{
		SetAnimationByCardinalFacingDirection(aState);
		// Picks the clip first, then turns off the animator so the sprite holds still while
		// inactive.
		Sprite.spanim.enabled = false;
	}
}
