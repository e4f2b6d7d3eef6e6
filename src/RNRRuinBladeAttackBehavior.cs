/*
 * Chases the player with a black blade and swings it twice before handing control back to attack
 * selection. Perform walks toward the player and, within SwingDistance, requests the first swing.
 * Each SwingComplete event counts a swing and either requests another toward the player or, after
 * the second, hides the blade and reactivates RNRRuinAttackSelectBehavior.
 */
using System.Collections.Generic;
using UnityEngine;

public class RNRRuinBladeAttackBehavior : RNRActivateBehavior {
	#region Editor Variables
	
	public float Speed = 75.0f;
	public float SwingDistance = 0.75f;
	
	public RNRBlackBlade Blade;
	
	public Transform[] StartPoints = new Transform[0];
	
	#endregion
	
	#region Member Variables
	
	private bool _swingStarted;
	private int _swingCount;
	
	#endregion
	
	#region Member Functions
	
	/// <summary>
	/// Writes three distinct StartPoints positions into slots 0–2, drawing without replacement, so
	/// StartPoints needs at least three entries.
	/// </summary>
	public void SetupBladeAttack(ref Vector3[] aStartPositions) {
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
		
		Blade.gameObject.SetActive(false);
		Blade.SwingComplete += SelectNextBehavior;
		// The blade object is destroyed when the owner dies.
		Handler.GetComponent<RNRHealthComponent>().Killed += DestroyBlade;
		
		BehaviorStarted += BeginBehavior;
		BehaviorExited += EndBehavior;
	}
	
	#endregion
	
	#region Notification Handlers
	
	private void DestroyBlade() {
		Destroy(Blade.gameObject);
	}
	
	private void BeginBehavior(RNRAIBehavior aBehavior) {
		Handler.Actor.SetSpeed(Speed);
		// Reset on each activation, so a new run chases again and counts swings from zero.
		_swingStarted = false;
		Handler.Actor.SetAnimationState("Walk");
		
		_swingCount = 0;
	}
	
	private void EndBehavior(RNRAIBehavior aBehavior) {
		Blade.Reset();
	}
	
	private void SelectNextBehavior() {
		++_swingCount;
		if(_swingCount == 2) {
			Blade.gameObject.SetActive(false);
			Handler.ActivateBehavior<RNRRuinAttackSelectBehavior>();
			return;
		}
		
		Blade.RequestSwing(GlobalData.Player.VisualCenter.position - transform.position);
		// Residual motion stops between swings, since Perform no longer moves once a swing has
		// started.
		Handler.Actor.ResetMotor();
	}
	
	#endregion
	
	#region RNRActivateBehavior Overrides
	
	public override bool Perform() {
		if(_swingStarted) {
			return false;
		}
		
		// Converting to Vector2 drops z, so SwingDistance is a planar range.
		Vector2 direction = GlobalData.Player.VisualCenter.position - transform.position;
		if(direction.magnitude < SwingDistance) {
			Blade.RequestSwing(direction);
			_swingStarted = true;
		}
		
		Handler.Actor.Move(direction);
		
		return false;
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
