/*
 * Wanders in a random direction and turns back, with some randomness, when a rigidbody sweep hits
 * something. Whenever the path finder reports a clear path to the player, it switches to moving
 * straight at the player. It ends when a chase loses its clear path, or when BehaviorLength passes
 * with no clear path. Update activates it when the behavior is ready, or when the player is within
 * AggroRadius along a clear path.
 */
using UnityEngine;

public class RNRDummyWanderBehavior : RNRActivateBehavior
{
	#region Public Fields

	public string AnimState = string.Empty;

	public float WanderSpeed = 10.0f;
	public float ChaseSpeed = 20.0f;
	public float BehaviorLength = 5.0f;
	public float AggroRadius = 5.0f;
	public float BackstepVariance = 30.0f;

	#endregion

	#region Private Fields

	private float _timer;
	private Vector3 _dummyMove = Vector3.zero;
	private bool _isChasingPlayer;

	#endregion

	#region Setup Methods

	protected override void Start()
	{
		base.Start();
		BehaviorStarted += BeginBehavior;
	}

	private void BeginBehavior(RNRAIBehavior aBehavior)
	{
		if (AnimState != string.Empty)
		{
			Handler.Actor.SetAnimationState(AnimState);
		}

		// A random unit direction in the XY plane.
		_dummyMove = Random.insideUnitCircle.normalized;
		_isChasingPlayer = false;
		_timer = 0.0f;
	}

	#endregion

	#region AI Logic Methods

	public override bool Perform()
	{
		bool isClearToPlayer =
			Handler.Actor.PathFinder.IsClearPath(transform.position,
			GlobalData.Player.VisualCenter.position);
		// Once chasing, losing the clear path ends the behavior at once. While wandering, it ends
		// only after the time limit and while no path is clear.
		if (
			(_isChasingPlayer && !isClearToPlayer) ||
			(!isClearToPlayer && _timer > BehaviorLength))
		{
			return true;
		}

		if (isClearToPlayer)
		{
			Handler.Actor.SetSpeed(ChaseSpeed);
			_isChasingPlayer = true;
			Handler.Actor.Move(GlobalData.Player.VisualCenter.position - transform.position);
		}
		else
		{
			RaycastHit aHit;
			// Sweeps one deltaTime of distance ahead. On a hit, the direction is reversed and
			// randomized by BackstepVariance.
			if (Handler.rigidbody.SweepTest(_dummyMove, out aHit, Time.deltaTime))
			{
				_dummyMove = Handler.Actor.PathFinder.GetFuzzyDirection(
					-_dummyMove, BackstepVariance);
			}
			Handler.Actor.SetSpeed(WanderSpeed);
			Handler.Actor.Move(_dummyMove);
		}
		_timer += Time.deltaTime;
		return false;
	}

	protected override void Update()
	{
		base.Update();

		// Activation checks are skipped while this behavior is running.
		if (Handler.CurrentBehavior == this)
		{
			return;
		}

		//Distance
		if (IsReady ||
			(Vector2.Distance(transform.position,
			GlobalData.Player.VisualCenter.position) < AggroRadius &&
			Handler.Actor.PathFinder.IsClearPath(
			transform.position,
			GlobalData.Player.VisualCenter.position)))
		{
			Handler.ActivateBehavior<RNRDummyWanderBehavior>();
		}
	}

	#endregion

	#region Debug Methods

	public override void DebugDraw()
	{
		base.DebugDraw();

		Gizmos.DrawWireSphere(transform.position, AggroRadius);
	}

	#endregion
}
