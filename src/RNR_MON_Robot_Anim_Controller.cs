using UnityEngine;

/// <summary>
/// Idle sets and pauses its clip, while Walk resumes the animator and then plays the facing clip;
/// handlers run in subscription order, so resume comes first.
/// </summary>
public class RNR_MON_Robot_Anim_Controller : RNRAnimationController 
{
	public override void Start()
	{
		base.Start();
		
		RNRAnimationState idleState = GetAnimationState("Idle");
		idleState.Enter += SetAndPauseAnimation;
		
		RNRAnimationState walkState = GetAnimationState("Walk");
		walkState.Enter += ResumeAnimation;
		walkState.Enter += SetAnimationByCardinalFacingDirection;
		
		RNRAnimationState deathState = GetAnimationState("Death");
		deathState.Enter += SpawnDeathParticle;
	}
	
	private void SpawnDeathParticle(RNRAnimationState aState)
	{
		
	}
}
