/*
 * Bounces the actor around for BehaviorLength seconds from a random heading, reflecting off
 * colliders on BounceLayers. Meanwhile it flashes the sprite through StrobeColors at a fixed
 * interval. When time is up it returns control to RNRRuinAttackSelectBehavior. Before that, the
 * setup method picks three distinct start points for the boss and clones.
 */
using System.Collections.Generic;
using UnityEngine;

public class RNRRuinBounceBehavior : RNRActivateBehavior {
	#region Editor Variables
	
	public float Speed = 75.0f;
	public float BehaviorLength = 10.0f;
	public float BounceRadius = 1.0f;
	public LayerMask BounceLayers;
	
	public Transform[] StartPoints = new Transform[0];
	
	public Color[] StrobeColors = new Color[0];
	public float StrobeSpeed = 5.0f;
	public float StrobeInterval = 0.5f;
	public RNRSpriteEffects SpriteEffects;
	
	#endregion
	
	#region Member Variables
	
	private float _timer = 0.0f;
	
	private Vector3 _direction = Vector3.zero;
	
	private int _strobeIndex = 0;
	private int _strobeCount = 0;
	
	#endregion
	
	#region Member Functions
	
	/// <summary>
	/// Uses the same draw as the blade setup: three distinct StartPoints go into slots 0–2, so at
	/// least three points are needed.
	/// </summary>
	public void SetupBounceAttack(ref Vector3[] aStartPositions) {
		List<Transform> possiblePositions = new List<Transform>();
		possiblePositions.AddRange(StartPoints);
		for(int index = 0; index < 3; ++index) {
			int positionIndex = Random.Range(0, possiblePositions.Count);
			aStartPositions[index] = possiblePositions[positionIndex].position;
			possiblePositions.RemoveAt(positionIndex);
		}
	}
	
	#endregion
	
	#region Base AIBehavior Overrides
	
	protected override void Start() {
		base.Start();
		
		BehaviorStarted += BeginBounceAttack;
		BehaviorExited += EndBounceAttack;
	}
	
	#endregion
	
	#region Notification Handlers
	
	private void BeginBounceAttack(RNRAIBehavior aBehavior) {
		// A random point inside the unit circle, so both heading and vector length vary per
		// activation.
		_direction = Random.insideUnitCircle;
		Handler.Actor.SetSpeed(Speed);
		_timer = 0.0f;
		
		// The colour cycle starts at a random entry, so StrobeColors must not be empty.
		_strobeIndex = Random.Range(0, StrobeColors.Length);
		_strobeCount = 0;
	}
	
	private void EndBounceAttack(RNRAIBehavior aBehavior) {
	}
	
	#endregion
	
	#region RNRActivateBehavior Overrides
	
	public override bool Perform() {
		if(_timer > BehaviorLength) {
			Handler.ActivateBehavior<RNRRuinAttackSelectBehavior>();
			return false;
		}
		
		RaycastHit hit;
		// A 3D raycast along the current move vector, up to BounceRadius ahead. On a hit, the
		// heading is mirrored about the surface normal and the motor is reset.
		if(Physics.Raycast(Handler.Actor.VisualCenter.position, Handler.Actor.MoveVector, out hit, BounceRadius, BounceLayers.value)) {
			_direction = Vector3.Reflect(_direction, hit.normal);
			Handler.Actor.ResetMotor();
		}
		
		// Flashes whenever the timer passes StrobeInterval times the flashes done. With 0.5, that
		// is the first frame with a positive timer, then past 0.5, past 1.0 and so on.
		if(_timer > StrobeInterval * _strobeCount) {
			StrobeNextColor();
		}
		
		Handler.Actor.Move(_direction);
		_timer += Time.deltaTime;
		
		return false;
	}
	
	private void StrobeNextColor() {
		SpriteEffects.FlashColors(Color.white, StrobeColors[_strobeIndex], StrobeSpeed);
		// Wraps around; with three colours, index 2 goes back to 0.
		_strobeIndex = (_strobeIndex + 1) % StrobeColors.Length;
		_strobeCount++;
	}
	
	public override void DebugDraw() {
		base.DebugDraw();
		for(int index = 0; index < StartPoints.Length; ++index) {
			Transform startPoint = StartPoints[index];
			if(startPoint != null) {
				Gizmos.DrawCube(startPoint.position, Vector3.one * 0.2f);
			}
		}
	}
	
	#endregion
}
