/*
 * Animation controller that, after the base setup, makes each state play its clip for the actor's
 * cardinal facing whenever that state is entered.
 */
using UnityEngine;

public class RNR_MON_Standard_Anim_Controller : RNRAnimationController 
{
	// Use this for initialization
	public override void Start () 
	{
        base.Start();

        for (int i = 0; i < AnimationStates.Length; ++i)
        {
            AnimationStates[i].Enter += new EventsDelegatesAndEnums.AnimationStateChange(SetAnimationByCardinalFacingDirection);
        }
	}
}
