/*
 * Holds the boss in place meditating, spawns clones once after SpawnDelay seconds, and returns to
 * attack selection after BehaviorLength seconds.
 */
using UnityEngine;

public class RNRRuinCloneAttackBehavior : RNRActivateBehavior {
	
	public RNRCloneHandler CloneHandler;
	
	public float SpawnDelay = 1.5f;
	public float BehaviorLength = 5.0f;
	
	public Transform StartPoint;
	
	#region Member Variables
	
	private float _timer = 0.0f;
	private bool _spawnComplete = false;
	
	#endregion
	
	public void SetupCloneAttack(ref Vector3[] aStartPositions) {
		// Only the boss's slot is set; this attack is offered only while no clones are active.
		aStartPositions[0] = StartPoint.position;
	}
	
	protected override void Start() {
		base.Start();
		
		BehaviorStarted += BeginCloneSpawn;
	}
	
	private void BeginCloneSpawn(RNRAIBehavior aBehavior) {
		Handler.Actor.ResetMotor();
		_spawnComplete = false;
    	_timer = 0.0f;
		
		Handler.Actor.SetAnimationState("Meditate");
	}
	
	public override bool Perform() {
		if(_timer > BehaviorLength) {
			Handler.ActivateBehavior<RNRRuinAttackSelectBehavior>();
		}
		
		// With the defaults, clones appear just after 1.5 s and control returns just after 5 s.
		if(!_spawnComplete && _timer > SpawnDelay) {
			CloneHandler.SpawnClones();
			_spawnComplete = true;
		}
		
		_timer += Time.deltaTime;
		
		return false;
	}
}
