/*
 * Drives the demon monster, which starts dormant until its Burst Begin state is entered. While
 * dormant it cannot be damaged, its burst behavior cannot activate, its collider is off and its
 * health bar is hidden. Death fires a burst attack, and every facing update also picks the death
 * animation and flip flag for the current cardinal direction.
 */
using UnityEngine;

public class RNR_MON_Demon_Anim_Controller : RNRAnimationController
{
	//-------------------------------------------------------------------------
    #region Instance Fields
    //-------------------------------------------------------------------------
	public RNRHealthComponent Health = null;
	public RNRBurstAttackBehavior BurstBehavior = null;
	
	// EXPLOSIONS
	public string NorthDeathAnim = string.Empty;
	public string EastDeathAnim = string.Empty;
	public string SouthDeathAnim = string.Empty;
	#endregion
	//-------------------------------------------------------------------------
	#region MonoBehavior Methods
    //-------------------------------------------------------------------------
    //INITIALIZATION
    public override void Start()
    {
		base.Start();
		
        RNRAnimationState walkState = GetAnimationState("Walk");
        // All four states must exist, because none of these lookups is null-checked.
        walkState.Enter += SetAnimationByCardinalFacingDirection;

        RNRAnimationState meleeState = GetAnimationState("Melee");
        meleeState.Enter += SetAnimationByCardinalFacingDirection;

        RNRAnimationState burstEndState = GetAnimationState("Burst");
        burstEndState.Enter += SetAnimationByCardinalFacingDirection;

        RNRAnimationState burstBeginState = GetAnimationState("Burst Begin");
        burstBeginState.Enter += SetAnimationByCardinalFacingDirection;
        // Entering Burst Begin is the only point in this class where the demon becomes active.
        burstBeginState.Enter += ActivateDemon;
		
		Health.CanBeDamaged = false;
		BurstBehavior.IsActivatable = false;
		actor.collider.enabled = false;
		
		// Dying fires one last burst through BurstBehavior.
		Health.Killed += FireBurstAttack;
		// Created up front so the bar exists now to be hidden and can be shown later in
		// ActivateDemon; both steps are skipped if HealthBar is still null.
		Health.SetupHealthBar();
		if(Health.HealthBar != null)
		{
			Health.HealthBar.gameObject.SetActive(false);
		}
	}
	//-------------------------------------------------------------------------
    private void FireBurstAttack()
	{
		BurstBehavior.BurstAttack();
	}
	//-------------------------------------------------------------------------
    private void ActivateDemon(RNRAnimationState aState)
	{
		Health.CanBeDamaged = true;
        if (Health.HealthBar != null)
        {
            Health.HealthBar.gameObject.SetActive(true);
        }

		BurstBehavior.IsActivatable = true;
		actor.collider.enabled = true;
	}
	//-------------------------------------------------------------------------
    protected override void UpdateAnimationFacingDirection()
	{
		// Keeps the death animation in step with facing, so Health has the matching clip whenever
		// the demon dies.
		base.UpdateAnimationFacingDirection();
		
		// Stays empty, with no flip, for any direction outside the four cases.
		string deathAnim = string.Empty;
		bool flipSprite = false;
		switch(actor.CardinalFacingDirection)
		{
			case EventsDelegatesAndEnums.CardinalDirection.East:
				deathAnim = EastDeathAnim;
				break;
			case EventsDelegatesAndEnums.CardinalDirection.North:
				deathAnim = NorthDeathAnim;
				break;
			// West has no clip of its own: it reuses the east death clip with the sprite flipped.
			case EventsDelegatesAndEnums.CardinalDirection.West:
				deathAnim = EastDeathAnim;
				flipSprite = true;
				break;
			case EventsDelegatesAndEnums.CardinalDirection.South:
				deathAnim = SouthDeathAnim;
				break;
		}
		
		Health.DeathAnim = deathAnim;
		Health.IsFlipSpriteOnDeath = flipSprite;
	}
	#endregion
	//-------------------------------------------------------------------------
}
