/*
 * After base setup, Idle, Walk and Ranged each play the clip matching the actor's cardinal facing
 * whenever they are entered.
 */
using UnityEngine;

public class RNR_MON_Fury_Shaman_Anim_Controller : RNRAnimationController
{
	public override void Start()
	{
		base.Start();
		
		RNRAnimationState idleState = GetAnimationState("Idle");
		idleState.Enter += SetAnimationByCardinalFacingDirection;
	
		RNRAnimationState walkState = GetAnimationState("Walk");
		walkState.Enter += SetAnimationByCardinalFacingDirection;
		
		RNRAnimationState rangedState = GetAnimationState("Ranged");
		rangedState.Enter += SetAnimationByCardinalFacingDirection;
	}
	
	private void DetermineCurrentFacing()
	{
	}
}
