/*
 * Every animation state plays the clip for the actor's cardinal facing whenever it is entered.
 */
using UnityEngine;

public class RNR_MON_Fury_Warrior_Anim_Controller : RNRAnimationController 
{
	public override void Start()
	{
		base.Start();
		foreach(RNRAnimationState state in AnimationStates)
			state.Enter += SetAnimationByCardinalFacingDirection;
	}
}
