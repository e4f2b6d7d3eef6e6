/// <summary>
/// Keeps a clone ghosted, undamageable and meditating while the boss picks its next attack. Its
/// Perform moves nothing, so positioning comes from RNRRuinAttackSelectBehavior calling Move on the
/// clone. Leaving the behavior ends the ghosting and restores damage.
/// </summary>
public class RNRRuinCloneMovementBehavior : RNRActivateBehavior {
	#region Editor Variables
	
	public RNRGhosting Ghosting;
	public float Speed = 75.0f;
	
	#endregion
	
	#region Base AIBehavior Overrides

	protected override void Start() {
		base.Start();
		
		BehaviorStarted += ActivateMovementBehavior;
		BehaviorExited += EndMovementBehavior;
	}
	
	#endregion
	
	#region Notification Handlers
	
	private void ActivateMovementBehavior(RNRAIBehavior aBehavior) {
		Ghosting.BeginGhosting();
		Handler.Actor.HealthComponent.CanBeDamaged = false;
		Handler.Actor.SetSpeed(Speed);
		Handler.Actor.SetAnimationState("Meditate");
	}
	
	private void EndMovementBehavior(RNRAIBehavior aBehavior) {
		Ghosting.EndGhosting();
		Handler.Actor.HealthComponent.CanBeDamaged = true;
	}
	
	#endregion
	
	#region RNRActivateBehavior Overrides
	
	public override bool Perform() {
		return false;
	}
	
	#endregion
}
