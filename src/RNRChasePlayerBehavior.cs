/*
 * Drives an actor toward the player along a path once it is activated. Activation comes from the
 * distance check, from taking damage, or from still being flagged as chasing while another
 * behavior runs. Every instance adds itself to a static list, so DisableAllLOSChecks can turn off
 * the sight-line requirement on all of them at once. Start hooks BeginChase to the
 * behavior-started event. Perform then runs each frame until the player is gone, too far away, or
 * unseen with no path left.
 */
using UnityEngine;
using System.Collections.Generic;

public class RNRChasePlayerBehavior : RNRDistanceActivateBehavior
{
	#region Private Fields

	/// <summary>
	/// Shared by every instance. Entries are added in Awake (or in Start if missing) and removed in
	/// OnDestroy, so the static loop only reaches registered chasers.
	/// </summary>
	private static List<RNRChasePlayerBehavior> _chaseBehaviors =
		new List<RNRChasePlayerBehavior>();
	private float _moveCalculateTimer;
	private bool _isChaseActive;
	private PathFinder _pathFinder;

	#endregion

	#region Public Fields

	public float DeactivateDistance = 700.0f;
	public float MoveCalculateInterval = 0.5f;
	public float ChaseSpeed = 50.0f;
	public bool IsRelentless;
	public bool IsStepwiseMove;
	public List<int> MovementFrames = new List<int>();
	public string AnimState = "Walk";
	public float PathReachedDistance = 0.1f;

	#endregion

	public static void DisableAllLOSChecks()
	{
		for (int i = 0; i < _chaseBehaviors.Count; i++)
		{
			_chaseBehaviors[i].IsRequireLOS = false;
		}
	}

	#region Accessors/Mutators

	public bool IsChaseActive
	{
		get
		{
			return _isChaseActive;
		}
	}

	#endregion

	#region AI Logic Methods

	protected override void Awake()
	{
		base.Awake();
		_chaseBehaviors.Add(this);
	}

	protected override void Start()
	{
		// Prevents a duplicate entry when Awake has already added this instance.
		if (!_chaseBehaviors.Contains(this))
		{
			_chaseBehaviors.Add(this);
		}
		base.Start();
		_pathFinder = Handler.GetComponent<PathFinder>();
		BehaviorStarted += BeginChase;
		UpdatePlayerLOS();
		// Being hit starts the chase even when the player is outside the activation range.
		Handler.Actor.HealthComponent.DamageTaken += ActivateChaseBehavior;
	}

	private void ActivateChaseBehavior(RNRDamageInfo aDamageInfo)
	{
		// Skipped while already chasing, so damage taken mid-chase does not restart the behavior.
		if (Handler.CurrentBehavior != this)
		{
			if (GlobalData.Player != null)
			{
				Handler.ActivateBehavior<RNRChasePlayerBehavior>();
			}
		}
	}

	private void BeginChase(RNRAIBehavior aBehavior)
	{
		if (GlobalData.Player == null)
		{
			return;
		}

		Handler.Actor.PathFinder.SetMoveTarget(GlobalData.Player.VisualCenter);
		_moveCalculateTimer = 0.0f;

		Handler.Actor.SetSpeed(ChaseSpeed);
		_isChaseActive = true;

		if (AnimState != string.Empty)
		{
			Handler.Actor.SetAnimationState(AnimState);
		}
	}

	public override bool Perform()
	{
		if (GlobalData.Player == null)
		{
			return true;
		}

		// Ends the chase in two cases: the actor is not relentless and is farther than
		// DeactivateDistance (700 by default), or sight is required, the player is not visible and
		// the path finder holds no path. Clearing _isChaseActive here stops Update from requesting
		// the chase again.
		if (
			(!IsRelentless &&
			Vector2.Distance(Handler.Actor.VisualCenter.position, GlobalData.Player.VisualCenter.position) > DeactivateDistance)
			||
			(
				IsRequireLOS &&
				!HasLOSToPlayer && _pathFinder.Path.Count == 0
			)
			)
		{
			_isChaseActive = false;
			return true;
		}

		// With stepwise movement, the actor moves only on animation frames listed in
		// MovementFrames and its motor is reset on every other frame. The result is motion in
		// steps tied to the sprite animation.
		if (!IsStepwiseMove ||
			(IsStepwiseMove && MovementFrames.Contains(Handler.Actor.SpriteAnimation.GetCurFrameIndex())))
		{
			Handler.Actor.PathMove(GlobalData.Player.VisualCenter.position, ChaseSpeed);
			_moveCalculateTimer += Time.deltaTime;
		}
		else
		{
			Handler.Actor.ResetMotor();
		}

		return false;
	}

	protected override void Update()
	{
		base.Update();
		// Keeps requesting the chase while it is still flagged active but another behavior has
		// become current.
		if(IsReady && _isChaseActive && Handler.CurrentBehavior != this)
		{
			DistanceActivate();
		}
	}

	public override void DistanceActivate()
	{
		Handler.ActivateBehavior<RNRChasePlayerBehavior>();
	}

	public void SetChaseActive()
	{
		_isChaseActive = true;
	}

	public void SetChaseInactive()
	{
		_isChaseActive = false;
	}

	#endregion

	#region Debug Methods

	public override void DebugDraw()
	{
		base.DebugDraw();

		// The deactivation radius is only drawn when it applies, which is when the actor is not
		// relentless.
		if (IsRelentless)
		{
			return;
		}

		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere(transform.position, DeactivateDistance);
	}

	private void OnDisable()
	{
		_isChaseActive = false;

		// The handler is reset on disable unless the actor's name contains "Demon".
		if (!Handler.Actor.name.Contains("Demon"))
		{
			Handler.Reset();
		}
	}

	private void OnDestroy()
	{
		_chaseBehaviors.Remove(this);
	}

	#endregion
}
