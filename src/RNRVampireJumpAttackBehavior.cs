/*
 * Lunges the actor sideways at the player along a cubic Bezier curve lasting JumpLength seconds.
 * At start it faces left or right by the player's x and fixes the start point and an end point
 * ActivateDistance away. The two control tangents come from RightTangent and LeftTangent, with x
 * mirrored for a leftward jump. Each frame the end point bends toward the player by up to
 * MaxFollowDistance.
 */
using UnityEngine;

public class RNRVampireJumpAttackBehavior : RNRDistanceActivateBehavior {

	#region Private Variables
	private float _jumpTimer;
	private Vector3 _start = Vector3.zero;
	private Vector3 _end = Vector3.zero;
	private Vector3 _startTan = Vector3.zero;
	private Vector3 _endTan = Vector3.zero;
	private Vector3 _endInitial = Vector3.zero;
	#endregion

	#region Bezier Settings
	public float HopDelay = .2f;
	public Vector3 RightTangent = Vector3.zero;
	public Vector3 LeftTangent = Vector3.zero;
	#endregion

	#region Jump Settings
	public float JumpLength = .25f;
	public float MaxFollowDistance = 1f;
	#endregion

	#region Unity Functions
	protected override void Start() {
		base.Start();
		BehaviorStarted += BeginVampireLunge;
	}
	#endregion

	private void BeginVampireLunge(RNRAIBehavior aBehavior) {
		_jumpTimer = 0f;
		Vector3 facing = GlobalData.Player.VisualCenter.position.x > transform.position.x ? Vector3.right : Vector3.left;
		Handler.Actor.ForceSetFacingDirection(facing);
		_start = Handler.transform.position;
		_endInitial = _start + facing.normalized * ActivateDistance;

		// Bezier.
		if (facing == Vector3.right) {
			_startTan = transform.position - RightTangent;
			_endTan = transform.position - LeftTangent;
		}
		else {
			_startTan = transform.position - new Vector3(-RightTangent.x, RightTangent.y, RightTangent.z);
			_endTan = transform.position - new Vector3(-LeftTangent.x, LeftTangent.y, RightTangent.z);
		}

		Handler.Actor.SetAnimationState("Hop Attack");
	}

	public override bool Perform() {
		// The last position set is the point sampled just before the timer passed JumpLength.
		if (_jumpTimer > JumpLength) {
			return true;
		}

		Vector3 diff = GlobalData.Player.VisualCenter.position - _endInitial;
		if (diff.magnitude > MaxFollowDistance) {
			// Example: with the player 3 units from the initial end and MaxFollowDistance 1, the
			// end moves 1 unit toward the player.
			diff = diff.normalized * MaxFollowDistance;
		}
		_end = _endInitial + diff;

		// The curve parameter runs from 0 toward 1 as the timer approaches JumpLength.
		Handler.transform.position = UnityHelper.Bezier3(_start, _end, _startTan, _endTan, _jumpTimer / JumpLength);

		_jumpTimer += Time.deltaTime;
		return false;
	}

	public override void DebugDraw() {
		base.DebugDraw();
	}

	public override void DistanceActivate() {
		Handler.ActivateBehavior<RNRVampireJumpAttackBehavior>();
	}
}
