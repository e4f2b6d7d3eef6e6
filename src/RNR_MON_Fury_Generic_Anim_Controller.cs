/*
 * Every state plays the clip for the actor's cardinal facing on entry, and DetermineCurrentState
 * picks Idle with no movement, otherwise Walk.
 */
using UnityEngine;

public class RNR_MON_Fury_Generic_Anim_Controller : RNRAnimationController
{
	public override void Start()
	{
		base.Start();
		foreach(RNRAnimationState state in AnimationStates)
			state.Enter += SetAnimationByCardinalFacingDirection;
	}
	
	public override void DetermineCurrentState()
	{
		if(actor.MoveVector == Vector3.zero)
		{
			SetCurrentState("Idle");
		}
		else SetCurrentState("Walk");
	}
}
