/*
 * Stages one randomly chosen mega attack. The boss walks to the attack's MoveTarget, while each
 * claw moves to its own target whenever it is free of a swipe or smash. Once the boss has arrived
 * it plays "Big Cast In". When both claws have also arrived and are idle, they cast and a timer
 * starts. The Spawn object is created once after SpawnDelay, and Perform returns true after
 * SpawnLength, the only place it does so.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

#region Definitions

/// <summary>
/// Serializable settings for one mega attack, set per entry of AttackInfos in the inspector: where
/// the boss and claws go, and what is spawned, where and when.
/// </summary>
[Serializable]
public class RNRRuinMegaAttackInfo {
	public string Name = string.Empty;
	public float SpawnDelay = 2.0f;
	public float SpawnLength = 5.0f;
	
	public Transform MoveTarget;
	public Transform ClawLeftTarget;
	public Transform ClawRightTarget;
	
	public GameObject Spawn;
	public Transform SpawnLocation;
}

#endregion

public class RNRRuinMegaAttackBehavior : RNRActivateBehavior {
	#region Editor Variables
	
	public RNRRuinClaw ClawLeft;
	public RNRRuinClaw ClawRight;
	
	public float MoveSpeed = 5.0f;
	public float ReachedDistance = 0.1f;
	
	public List<RNRRuinMegaAttackInfo> AttackInfos = new List<RNRRuinMegaAttackInfo>();
	#endregion
	#region Member Variables
	
	private RNRRuinMegaAttackInfo _attackInfo;
	
	private bool _castBegan;
	private bool _objectSpawned;
	private float _timer;
	
	#endregion
	
	#region RNRAIBehavior Overrides
	
	protected override void Start() {
		base.Start();
		
		BehaviorStarted += BeginMegaAttack;
	}
	
	private void BeginMegaAttack(RNRAIBehavior aBehavior) {
		Handler.Actor.SetSpeed(MoveSpeed);
		_castBegan = false;
		_objectSpawned = false;
		_timer = 0.0f;
		// AttackInfos must hold at least one entry; each entry is equally likely.
		_attackInfo = AttackInfos[UnityEngine.Random.Range(0, AttackInfos.Count)];
		ClawLeft.CancelSmash();
		ClawRight.CancelSmash();
	}
	
	public override bool Perform() {
		if(_castBegan) {
			// With SpawnDelay 2 and SpawnLength 5, the object appears on the first frame past 2 s
			// and the attack ends past 5 s. A SpawnLength at or below SpawnDelay ends the attack
			// before anything spawns.
			if(_timer > _attackInfo.SpawnLength) {
				return true;
			}

			if(!_objectSpawned && _timer > _attackInfo.SpawnDelay) {
				Instantiate(_attackInfo.Spawn, _attackInfo.SpawnLocation.position, _attackInfo.SpawnLocation.rotation);
				_objectSpawned = true;
			}

			_timer += Time.deltaTime;
		}
		else {
			bool atTarget = Vector2.Distance(_transform.position, _attackInfo.MoveTarget.position) < ReachedDistance;
			// Claws count as arrived only within ReachedDistance of their targets and only while
			// neither is smashing or swiping.
			bool clawsAtTarget = Vector2.Distance(ClawLeft.transform.position, _attackInfo.ClawLeftTarget.position) < ReachedDistance &&
				Vector2.Distance(ClawRight.transform.position, _attackInfo.ClawRightTarget.position) < ReachedDistance && 
				ClawLeft.IsSmashing == false && ClawLeft.IsSwiping == false && ClawRight.IsSmashing == false && ClawRight.IsSwiping == false;
			
			if(atTarget) {
				// The state is compared by name so it is set once rather than on every frame at
				// the target.
				if(Handler.Actor.CurrentAnimationState == null || Handler.Actor.CurrentAnimationState.Name != "Big Cast In") {
					Handler.Actor.SetAnimationState("Big Cast In");
				}
				
				if(clawsAtTarget) {
					_castBegan = true;
					ClawLeft.Cast();
					ClawRight.Cast();
					return false;
				}
			}
			
			// The boss keeps moving only while farther than ReachedDistance.
			if(Vector2.Distance(_transform.position, _attackInfo.MoveTarget.position) > ReachedDistance) {
				Handler.Actor.Move(_attackInfo.MoveTarget.position - _transform.position);
			}
			
			if(ClawLeft.IsSmashing == false && ClawLeft.IsSwiping == false) {
				// A busy claw keeps its current action; an idle one is aimed at its target, facing
				// along the target's right axis.
				ClawLeft.SetMoveTarget(_attackInfo.ClawLeftTarget.position, _attackInfo.ClawLeftTarget.right);
			}
			
			if(ClawRight.IsSmashing == false && ClawRight.IsSwiping == false) {
				ClawRight.SetMoveTarget(_attackInfo.ClawRightTarget.position, _attackInfo.ClawRightTarget.right);
			}
		}
		
		return false;
	}
	
	#endregion

    protected override void OnDrawGizmos()
    {
        base.OnDrawGizmos();
		
		// Two thin cubes crossing at right angles mark each target: red for the boss's MoveTarget,
		// green for both claw targets. Null entries and unset targets are skipped.
		Vector3 smallCubeSize = new Vector3(1f, 4f, 1f) * 0.1f;
		Vector3 bigCubeSize = new Vector3(4f, 1f, 1f) * 0.1f;
		
		Gizmos.color = Color.red;
		
		for(int index = 0; index < AttackInfos.Count; ++index)
		{
			RNRRuinMegaAttackInfo attackInfo = AttackInfos[index];
			if(attackInfo == null)
				continue;
			
			Gizmos.color = Color.red;
			if(attackInfo.MoveTarget != null)
			{
				Gizmos.DrawCube(attackInfo.MoveTarget.position, bigCubeSize);
				Gizmos.DrawCube(attackInfo.MoveTarget.position, smallCubeSize);
			}
			
			Gizmos.color = Color.green;
			if(attackInfo.ClawLeftTarget != null)
			{
				Gizmos.DrawCube(attackInfo.ClawLeftTarget.position, bigCubeSize);
				Gizmos.DrawCube(attackInfo.ClawLeftTarget.position, smallCubeSize);
			}
			
			if(attackInfo.ClawRightTarget != null)
			{
				Gizmos.DrawCube(attackInfo.ClawRightTarget.position, bigCubeSize);
				Gizmos.DrawCube(attackInfo.ClawRightTarget.position, smallCubeSize);
			}
		}
	}
}
