/*
 * Sets up the bunny monster's animation handlers, switches its lunge to a suck when it touches the
 * player, and grants an achievement on death if it was marked as a water elemental. Idle holds a
 * paused west frame and Hop follows the cardinal facing. The optional Hop Attack and Vampire Suck
 * states use the west clip, scaled by facing.
 */
using UnityEngine;

public class RNR_MON_Bunny_Anim_Controller : RNRAnimationController
{
	//-------------------------------------------------------------------------
    #region Instance Fields
    //-------------------------------------------------------------------------
    public RNRAIBehaviorHandler AIHandler = null;
    public RNRVampireJumpAttackBehavior LungeBehavior = null;
    //-------------------------------------------------------------------------
    private bool _wasWaterElemental = false;
    #endregion
    //-------------------------------------------------------------------------
    #region MonoBehavior Methods
    //-------------------------------------------------------------------------
    //INITIALIZATION
    public override void Start()
    {
        base.Start();

        RNRAnimationState idleState = GetAnimationState("Idle");
        // Idle plays the west clip and pauses it at once, so the bunny holds a still frame.
        idleState.Enter += SetIdleFrame;

		RNRAnimationState hopState = GetAnimationState("Hop");
		hopState.Enter += ForceSetAnimByCardinalFacingDirection;

        RNRAnimationState vampireState = GetAnimationState("Hop Attack");
        // These two states are optional; Idle and Hop are used without checks and must exist.
        if(vampireState != null)
        {
            vampireState.Enter += SetWestAnim;
        }

        RNRAnimationState suckState = GetAnimationState("Vampire Suck");
        if(suckState != null)
        {
            suckState.Enter += SetWestAnim;
        }

        // The handler unsubscribes itself, so the check runs once and a repeated Killed grants
        // nothing more.
        GetComponent<RNRHealthComponent>().Killed += DetermineWaterElementalAchievement;
    }

    //-------------------------------------------------------------------------
    private void DetermineWaterElementalAchievement()
    {
        if(_wasWaterElemental)
        {
            RNRAchievementHandler.GiveAchievement(EventsDelegatesAndEnums.RNRAchievement.RIVER_OF_TEARS);
        }

        GetComponent<RNRHealthComponent>().Killed -= DetermineWaterElementalAchievement;
    }
    //-------------------------------------------------------------------------
    private void SetWestAnim(RNRAnimationState aState)
    {
        // Only West uses the west scale; every other direction, north and south included, gets the
        // east scale with the same west clip.
        Sprite.scale = (actor.CardinalFacingDirection == EventsDelegatesAndEnums.CardinalDirection.West) ? _westScale : _eastScale;
        // Reads CurrentState rather than aState, so the state must already be current when Enter
        // fires.
        Sprite.spanim.Play(CurrentState.WestAnimation);
    }
    //-------------------------------------------------------------------------
    private void SetIdleFrame(RNRAnimationState aState)
	{
        Sprite.spanim.Play(aState.WestAnimation);
        Sprite.spanim.Pause();
	}
	//-------------------------------------------------------------------------
    private void OnCollisionEnter(Collision aCollision)
    {
        // Ignores collisions while frozen or when either behavior reference is unset.
        if (LungeBehavior == null || AIHandler == null || actor.IsFrozen)
        {
            return;
        }
        
        // Switches to the suck behavior only if the lunge is the running behavior when the player
        // is hit.
        if(aCollision.collider.CompareTag("Player") && AIHandler.CurrentBehavior == LungeBehavior)
        {
            AIHandler.ActivateBehavior<RNRVampireSuckBehavior>();
        }
    }
    //-------------------------------------------------------------------------
    public void SetWasWaterElemental()
    {
        // Called from outside this class; the flag is read only when the bunny dies.
        _wasWaterElemental = true;
    }
	#endregion
	//-------------------------------------------------------------------------
}
