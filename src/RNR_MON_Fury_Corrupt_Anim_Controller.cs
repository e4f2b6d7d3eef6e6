/*
 * Gives the corrupted Fury monster a cardinal-facing animation on entering any of its states.
 */
using UnityEngine;

public class RNR_MON_Fury_Corrupt_Anim_Controller : RNRAnimationController
{
	//-------------------------------------------------------------------------
    #region Instance Fields
    //-------------------------------------------------------------------------
    #endregion
	//-------------------------------------------------------------------------
	#region MonoBehavior Methods
    //-------------------------------------------------------------------------
    //INITIALIZATION
    public override void Start()
    {
		base.Start();

		// Hooks every entry in AnimationStates with no per-state setup; a null entry would throw.
		for(int i = 0; i < AnimationStates.Length; i++)
		{
			AnimationStates[i].Enter += SetAnimationByCardinalFacingDirection;
		}
	}
	#endregion
	//-------------------------------------------------------------------------
}
