/*
 * On entry, Launch and Land always play the state's north clip, while Lurch and Jump follow the
 * actor's cardinal facing. Every pattern behavior in the assigned AI handler resets the sprite's
 * rotation to identity when it starts.
 */
using UnityEngine;

public class RNR_MON_Filth_Anim_Controller : RNRAnimationController
{
	public RNRAIBehaviorHandler AIHandler;
	
	public override void Start()
	{
		base.Start();	
		RNRAnimationState launchState = GetAnimationState("Launch");
		launchState.Enter += PlayNorthAnimation;
		
		RNRAnimationState landState = GetAnimationState("Land");
		landState.Enter += PlayNorthAnimation;
		
		RNRAnimationState lurchState = GetAnimationState("Lurch");
		lurchState.Enter += SetAnimationByCardinalFacingDirection;
		
		RNRAnimationState jumpState = GetAnimationState("Jump");
		jumpState.Enter += SetAnimationByCardinalFacingDirection;
		
		// AIHandler must be assigned before Start; behaviors added to the list later get no
		// rotation reset.
		for(int i = 0; i < AIHandler.PatternBehaviors.Count; i++)
			AIHandler.PatternBehaviors[i].BehaviorStarted += ZeroSpriteRotation;
	}
	
	private void ZeroSpriteRotation(RNRAIBehavior aBehavior)
	{
		Sprite.transform.rotation = Quaternion.identity;
	}
	
	private void PlayNorthAnimation(RNRAnimationState aState)
	{
		Sprite.spanim.Play(CurrentState.NorthAnimation);	
	}
}
