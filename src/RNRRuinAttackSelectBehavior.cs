/*
 * Chooses and stages the boss's next attack. While active, the boss and every living clone are
 * ghosted, cannot be damaged and play "Meditate". One attack is drawn at random from those allowed
 * after the previous one, and that attack's setup method fills the shared start-position array.
 * Each frame, Perform walks every living actor toward its slot. Once all have arrived, the chosen
 * attack is activated on the boss, and for most attacks on the clones too. Leaving this behavior
 * ends the ghosting and makes Health damageable again.
 */
using System.Collections.Generic;
using UnityEngine;

public class RNRRuinAttackSelectBehavior : RNRActivateBehavior {
	#region Editor Variables
	
	public RNRGhosting GhostEffect;
	public RNRHealthComponent Health;
	public RNRCloneHandler CloneHandler;
	
	// Attacks
	public RNRRuinStrafeAttackBehavior StrafeAttack;
	public RNRRuinBladeAttackBehavior BladeAttack;
	public RNRRuinBounceBehavior BounceAttack;
	public RNRRuinMeteorAttackBehavior MeteorAttack;
	public RNRRuinSuperAttackBehavior SuperAttack;
	public RNRRuinCloneAttackBehavior CloneAttack;
	
	public float Speed = 8.0f;
	public float StartReachedDistance = 0.5f;
	
	#endregion
	
	#region Member Variables

	private string _lastBehavior = string.Empty;
	private string _nextBehavior = string.Empty;
	
	public Transform[] BladeStartTransforms = new Transform[0];
	
	/// <summary>
	/// Slot 0 is the boss's target and slot i is the target for CloneHandler.Clones[i-1]; Start
	/// resizes the array.
	/// </summary>
	private Vector3[] _startPositions = new Vector3[3];
	
	#endregion
	
	#region Base AIBehavior Overrides

	protected override void Start() {
		base.Start();
		
		// One slot for the boss plus one per clone. For example, SpawnCount 2 gives 3 slots, which
		// Perform pairs with Handler.Actor, Clones[0] and Clones[1].
		_startPositions = new Vector3[CloneHandler.SpawnCount + 1];
		BehaviorStarted += SelectAttack;
		BehaviorExited += EndAttackSelect;
		
		// The clones are cleared when the boss dies.
		Handler.Actor.HealthComponent.Killed += KillClones;
	}
	
	#endregion
	
	#region Notification Handlers
	
	private void KillClones() {
		CloneHandler.ClearClones();
	}
	
	private void SelectAttack(RNRAIBehavior aBehavior) {
		GhostEffect.BeginGhosting();
		Handler.Actor.SetSpeed(Speed);
		Health.CanBeDamaged = false;
		Handler.Actor.SetAnimationState("Meditate");
		// Only living clones are switched to the movement behavior, whose Perform moves nothing,
		// so this behavior's Perform steers them.
		for(int index = 0; index < CloneHandler.CloneCount; ++index) {
			RNRActor clone = CloneHandler.Clones[index];
			if(clone != null && clone.HitPoints > 0)
				CloneHandler.Clones[index].ForceActivateBehavior<RNRRuinCloneMovementBehavior>();
		}
		GetNextBehavior();
	}
	
	private void EndAttackSelect(RNRAIBehavior aBehavior) {
		GhostEffect.EndGhosting();
		Health.CanBeDamaged = true;
	}
	
	#endregion
	
	#region Member Functions
	
	private void GetNextBehavior() {
		// The previous pick is remembered before drawing so GetPotentialBehaviors can exclude it.
		// On the first call it is empty, so nothing is excluded.
		_lastBehavior = _nextBehavior;
		
		List<string> potentialBehaviors = GetPotentialBehaviors();
		// The integer overload of Random.Range excludes the upper bound, so every listed name is
		// equally likely.
		int index = Random.Range(0, potentialBehaviors.Count);
		_nextBehavior = potentialBehaviors[index];
		
		// Any name not matched below, in practice "Super Attack", falls through to the super
		// setup.
		if(_nextBehavior == "Blade Attack")
			BladeAttack.SetupBladeAttack(ref _startPositions);
		else if(_nextBehavior == "Bounce Attack")
			BounceAttack.SetupBounceAttack(ref _startPositions);
		else if(_nextBehavior == "Strafe Attack")
			StrafeAttack.SetupStrafeAttack(ref _startPositions);
		else if(_nextBehavior == "Meteor Attack")
			MeteorAttack.SetupMeteorAttack(ref _startPositions);
		else if(_nextBehavior == "Clone Attack")
			CloneAttack.SetupCloneAttack(ref _startPositions);
		else
			SuperAttack.SetupSuperAttack(ref _startPositions);
	}
	
	/// <summary>
	/// No attack may follow itself, Clone Attack needs zero active clones, and Super Attack also
	/// needs zero active clones and cannot follow Clone Attack. For example, a last pick of Strafe
	/// with one clone alive leaves Blade, Bounce and Meteor. The list never empties, because Blade
	/// and Bounce cannot both be excluded.
	/// </summary>
	private List<string> GetPotentialBehaviors() {
		List<string> behaviors = new List<string>();
		
		if(_lastBehavior != "Blade Attack")
			behaviors.Add("Blade Attack");
		
		if(_lastBehavior != "Bounce Attack")
			behaviors.Add("Bounce Attack");
		
		if(_lastBehavior != "Strafe Attack")
			behaviors.Add("Strafe Attack");
		
		if(_lastBehavior != "Clone Attack" && CloneHandler.ActiveClones == 0)
			behaviors.Add("Clone Attack");
		
		if(_lastBehavior != "Meteor Attack")
			behaviors.Add("Meteor Attack");
		
		if(_lastBehavior != "Super Attack" && _lastBehavior != "Clone Attack" && CloneHandler.ActiveClones == 0)
			behaviors.Add("Super Attack");
		
		return behaviors;
	}
	
	#endregion
	
	#region RNRActivateBehavior Overrides
	
	public override bool Perform() {
		int reachedDestinations = 0;
		int existingClones = 0;
		// Index 0 drives the boss and index i drives Clones[i-1]. Missing or dead actors are
		// skipped and not counted.
		for(int index = 0; index < _startPositions.Length; ++index) {
			RNRActor actor = index == 0 ? Handler.Actor : CloneHandler.Clones[index-1];
			if(actor == null || actor.HitPoints <= 0)
				continue;
			
			existingClones++;
			
			Vector3 startPosition = actor.VisualCenter.position;
			Vector3 target = _startPositions[index];
			
			// Vector2.Distance drops z, so only the planar gap counts.
			float distanceToTarget = Vector2.Distance(startPosition, target);
			if(distanceToTarget < StartReachedDistance) {
				++reachedDestinations;
			}
			
			// Move is called every frame, even after arriving, so actors keep correcting toward
			// their slot.
			actor.Move(target - startPosition);
		}
		
		// The attack starts only when every living actor has arrived; with no living clones, that
		// is just the boss.
		if(reachedDestinations == existingClones) {
			ActivateNextBehavior();
		}
		
		return false;
	}
	
	private void ActivateNextBehavior() {
		// Priority is -1 while the handover runs and is set to 5 afterwards, whatever it was
		// before.
		Priority = -1;
		
		if(_nextBehavior == "Blade Attack")
			ActivateBehaviorWithClones<RNRRuinBladeAttackBehavior>();
		else if(_nextBehavior == "Bounce Attack")
			ActivateBehaviorWithClones<RNRRuinBounceBehavior>();
		else if(_nextBehavior == "Meteor Attack")
			ActivateBehaviorWithClones<RNRRuinMeteorAttackBehavior>();
		else if(_nextBehavior == "Clone Attack")
			Handler.ActivateBehavior<RNRRuinCloneAttackBehavior>();
		else if(_nextBehavior == "Strafe Attack")
			ActivateBehaviorWithClones<RNRRuinStrafeAttackBehavior>();
		else
			Handler.ActivateBehavior<RNRRuinSuperAttackBehavior>();
		
		Priority = 5;
	}
	
	/// <summary>
	/// Activates T on the boss through the handler, then forces the same type on each living clone.
	/// </summary>
	private void ActivateBehaviorWithClones<T>() where T : RNRActivateBehavior {
		Handler.ActivateBehavior<T>();
		for(int index = 0; index < CloneHandler.CloneCount; ++index) {
			RNRActor actor = CloneHandler.Clones[index];
			if(actor != null && actor.HitPoints > 0)
				actor.ForceActivateBehavior<T>();
		}
	}
	
	#endregion
	
	#region Messages
	
	[RNRMessengable]
	public void ActivateFinalForm() {
		Handler.ActivateBehavior<RNRRuinAttackSelectBehavior>();
	}
	
	#endregion
}
