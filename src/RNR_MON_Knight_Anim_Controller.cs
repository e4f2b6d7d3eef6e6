/*
 * Walk and Melee play the facing clip on entry, and any damage taken switches on a chase behavior
 * found on this object or its children. The facing update is extended: after the base update it
 * picks the death clip for the new cardinal direction. It then writes that clip into the assigned
 * health component.
 */
using UnityEngine;

public class RNR_MON_Knight_Anim_Controller : RNRAnimationController 
{
	public RNRHealthComponent Health;
	public string NorthDeathAnim = string.Empty;
	public string EastDeathAnim = string.Empty;
	public string SouthDeathAnim = string.Empty;
	
	public override void Start() 
	{
		base.Start();
		
		RNRAnimationState walkState = GetAnimationState("Walk");
		walkState.Enter += SetAnimationByCardinalFacingDirection;
		
		RNRAnimationState meleeState = GetAnimationState("Melee");
		meleeState.Enter += SetAnimationByCardinalFacingDirection;
		
		actor.GetComponent<RNRHealthComponent>().DamageTaken += BeginChase;
	}

	private void BeginChase(RNRDamageInfo aDamageInfo)
	{
		// Runs on every hit, so SetChaseActive is called again each time damage is taken.
		GetComponentInChildren<RNRChasePlayerBehavior>().SetChaseActive();
		
	}
	
	protected override void UpdateAnimationFacingDirection()
	{
		base.UpdateAnimationFacingDirection();
		
		// Health is the inspector field, separate from the component whose DamageTaken is used; if
		// unassigned, no death clip is set.
		if(Health == null)
			return;
		
		string newDeathAnim = string.Empty;
		bool isFlipOnDeath = false;
		// East and West share the east death clip; only East sets the flip flag, so that case is
		// mirrored on death.
		switch (actor.CardinalFacingDirection)
		{
			case EventsDelegatesAndEnums.CardinalDirection.East :
				newDeathAnim = EastDeathAnim;
				isFlipOnDeath = true;
				break;
			case EventsDelegatesAndEnums.CardinalDirection.North :
				newDeathAnim = NorthDeathAnim;
				break;
			case EventsDelegatesAndEnums.CardinalDirection.West :
				newDeathAnim = EastDeathAnim;
				break;
			case EventsDelegatesAndEnums.CardinalDirection.South :
				newDeathAnim = SouthDeathAnim;
				break;
		}
		Health.DeathAnim = newDeathAnim;
		Health.IsFlipSpriteOnDeath = isFlipOnDeath;
	}
}
