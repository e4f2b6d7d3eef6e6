using UnityEngine;

/// <summary>
/// Walk and Bomb play the facing clip on entry; a dust cloud is hidden at start and shown with its
/// default clip when the actor is killed.
/// </summary>
public class RNR_MON_Turtle_Anim_Controller : RNRAnimationController
{
	public exSpriteAnimation DustCloud;
	
	public override void Start()
	{
		base.Start();	
		DustCloud.gameObject.SetActive(false);
		RNRAnimationState walkState = GetAnimationState("Walk");
		walkState.Enter += SetAnimationByCardinalFacingDirection;
		
		RNRAnimationState bombState = GetAnimationState("Bomb");
		bombState.Enter += SetAnimationByCardinalFacingDirection;
		
		actor.HealthComponent.Killed += EnableDustCloud;
	}
	
	private void EnableDustCloud()
	{
		DustCloud.gameObject.SetActive(true);
		DustCloud.PlayDefault();
	}
}
