/*
 * Switches the assigned animator to its "Lightning" state on request.
 */
using UnityEngine;

public class RNRDragonKnightFollowHelper : MonoBehaviour 
{
    public RNRDragonKnightFollowPlayer FollowBehavior;
    public RNR_BOSS_Dragon_Knight_Anim_Controller Animator;

	public void SetLightningState () 
    {
        Animator.SetCurrentState("Lightning");
	}
}
