/*
 * Animation controller for an alternate Ruin boss. It hooks facing-based clips onto its Walk,
 * Meditate and Shoot states, a north clip onto Big Cast In, and a ghosting effect that runs only
 * while Meditate is current. When the actor's health reports Killed, it returns the boss camera to
 * the player, hides the leg sprite and kills both claws. The states looked up in Start and the
 * referenced components are used without null checks, so all must be present.
 */
using UnityEngine;

public class RNR_BOSS_Ruin_Anim_Controller_Alternate : RNRAnimationController {
	//-------------------------------------------------------------------------
    #region Instance Fields
    //-------------------------------------------------------------------------
	public RNRGhosting GhostingEffect = null;

	// Sprite Components (Hacky because Ruin is something special)
	public exSprite LegSprite = null;
	public RNRRuinClaw ClawLeft = null;
	public RNRRuinClaw ClawRight = null;
	#endregion
	//-------------------------------------------------------------------------
	#region MonoBehavior Methods
    //-------------------------------------------------------------------------
    //INITIALIZATION
    public override void Start()
    {
		base.Start();

        RNRAnimationState walkState = GetAnimationState("Walk");
        walkState.Enter += SetAnimationByComplexFacingDirection;

        RNRAnimationState meditateState = GetAnimationState("Meditate");
        meditateState.Enter += SetAnimationByComplexFacingDirection;
        meditateState.Enter += EnableGhostingEffect;
        meditateState.Exit += DisableGhostingEffect;

        // Despite the variable name, this looks up the Shoot state.
        RNRAnimationState shootInState = GetAnimationState("Shoot");
        shootInState.Enter += SetAnimationByComplexFacingDirection;

        RNRAnimationState bigCastInState = GetAnimationState("Big Cast In");
        // Big Cast In always plays its north clip instead of following the actor's facing.
        bigCastInState.Enter += PlayNorthAnim;

        actor.HealthComponent.Killed += SetupDeathState;
	}
	//------------------------------------------------------------------------
    protected override void UpdateAnimationFacingDirection()
	{
		// Adds nothing to the base behavior; unlike RNR_BOSS_Ruin_Anim_Controller, Meditate is not
		// skipped here.
		base.UpdateAnimationFacingDirection();
	}
	//-------------------------------------------------------------------------
    private void PlayNorthAnim(RNRAnimationState aState)
	{
		// Reads the clip from CurrentState rather than aState, so the state must already be
		// current when Enter fires.
		Sprite.spanim.Play(CurrentState.NorthAnimation);
	}
	//-------------------------------------------------------------------------
    private void EnableGhostingEffect(RNRAnimationState aState)
	{
		// Paired with DisableGhostingEffect on Meditate's Exit, so ghosting lasts as long as that
		// state is current.
		GhostingEffect.BeginGhosting();
	}
    //-------------------------------------------------------------------------
    private void DisableGhostingEffect(RNRAnimationState aState)
	{
		GhostingEffect.EndGhosting();
	}
	//-------------------------------------------------------------------------
    private void SetupDeathState()
	{
        // Runs on Killed: hands the camera back to the player, then shuts down the leg sprite and
        // both claws. LegSprite, ClawLeft and ClawRight must all be set.
        RNRBossCamera.Instance.ReturnToPlayer();

		LegSprite.enabled = false;
		ClawLeft.KillClaw();
		ClawRight.KillClaw();
	}
	//-------------------------------------------------------------------------
    #endregion
	//-------------------------------------------------------------------------
}
