using UnityEngine;

/// <summary>
/// Idle pauses the current clip, while Walk, Attack and Roll play the facing clip on entry. Facing
/// changes during Roll are ignored, so the clip chosen on entering Roll keeps playing.
/// </summary>
public class RNR_MON_Leopard_Warrior_Anim_Controller : RNRAnimationController 
{
	public override void Start()
	{
		base.Start();
		
		RNRAnimationState idleState = GetAnimationState("Idle");
		idleState.Enter += PauseAnimation;
		
		RNRAnimationState walkState = GetAnimationState("Walk");
		walkState.Enter += SetAnimationByCardinalFacingDirection;
		
		RNRAnimationState attackState = GetAnimationState("Attack");
		attackState.Enter += SetAnimationByCardinalFacingDirection;
		
		RNRAnimationState rollState = GetAnimationState("Roll");
		rollState.Enter += SetAnimationByCardinalFacingDirection;
	}
	
	protected override void UpdateAnimationFacingDirection() 
	{
		if(CurrentState.Name != "Roll")
		{
			base.UpdateAnimationFacingDirection();
		}
	}
}
