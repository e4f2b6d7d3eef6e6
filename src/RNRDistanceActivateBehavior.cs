/*
 * Base class for behaviors that fire when the player comes close. Each frame Update checks
 * CanBehaviorRun. It then compares the offset to the player against ActivateDistance and the
 * Alignment rule, and calls the virtual DistanceActivate, which is empty here and filled in by
 * subclasses. The class also caches whether the actor has a clear sight line to the player.
 */
using UnityEngine;

public class RNRDistanceActivateBehavior : RNRActivateBehavior
{
	#region Public Fields

	public EventsDelegatesAndEnums.Alignment Alignment = EventsDelegatesAndEnums.Alignment.Free;

	public bool IsRequireLOS = false;

	public float ActivateDistance = 1.0f;
	public float VerticalActivate = 0.25f;
	public float HorizontalActivate = 0.25f;
	public float LOSCheckInterval = 1.5f;

	#endregion

	#region Private Fields

	/// <summary>
	/// Starts true, so a behavior that needs sight is not blocked before the first check.
	/// </summary>
	private bool _canSeePlayer = true;
	/// <summary>
	/// A negative value makes the first read of HasLOSToPlayer refresh the cache.
	/// </summary>
	private float _lastLOSTime = -1000;

	#endregion

	#region AI Logic Methods

	protected override void Start()
	{
		base.Start();
	}

	protected override void Update()
	{
		base.Update();

		if (!CanBehaviorRun)
		{
			return;
		}

		Vector2 distanceToPlayer =
			GlobalData.Player.VisualCenter.position - _transform.position;
		if (distanceToPlayer.magnitude < ActivateDistance)
		{
			switch (Alignment)
			{
				case EventsDelegatesAndEnums.Alignment.Free:
					DistanceActivate();
					break;
				// Cardinal accepts a player who is nearly level (|y| < HorizontalActivate) or
				// nearly in the same column (|x| < VerticalActivate). Example: with
				// ActivateDistance 1, an offset of (0.6, 0.1) has magnitude about 0.61 and passes
				// the y test, so it activates.
				case EventsDelegatesAndEnums.Alignment.Cardinal:
					if (Mathf.Abs(distanceToPlayer.y) < HorizontalActivate)
					{
						DistanceActivate();
					}
					else if (Mathf.Abs(distanceToPlayer.x) < VerticalActivate)
					{
						DistanceActivate();
					}
					break;
				case EventsDelegatesAndEnums.Alignment.Horizontal:
					if (Mathf.Abs(distanceToPlayer.y) < HorizontalActivate)
					{
						DistanceActivate();
					}
					break;
				case EventsDelegatesAndEnums.Alignment.Vertical:
					if (Mathf.Abs(distanceToPlayer.x) < VerticalActivate)
					{
						DistanceActivate();
					}
					break;
				default:
					break;
			}
		}
	}

	#endregion

	#region Accessors/Mutators

	public bool CanBehaviorRun
	{
		get
		{
			// The behavior cannot run when the actor is frozen, stunned, not ready or out of hit
			// points, or when there is no player. It is also blocked when the actor has a layer
			// that differs from the player's, or when sight is required and a line cast to the
			// player hits something in the handler's LOS mask.
			if (Handler.Actor.IsFrozen || Handler.Actor.IsStunned ||
				!IsReady || Handler.Actor.HitPoints <= 0 ||
				GlobalData.Player == null ||
				(Handler.Actor.CurrentLayer != null &&
				Handler.Actor.CurrentLayer != GlobalData.Player.CurrentLayer) ||
				(IsRequireLOS &&
				Physics.Linecast(_transform.position,
				GlobalData.Player.VisualCenter.position,
				Handler.LOSMask.value)))
			{
				return false;
			}

			return true;
		}
	}

	public bool HasLOSToPlayer
	{
		get
		{
			if (IsRequireLOS)
			{
				// Refreshes the cache when more than one second has passed since the last check,
				// or when no check has been made yet.
				if (Time.time - _lastLOSTime > 1.0f ||
								   _lastLOSTime < 0)
				{
					UpdatePlayerLOS();
				}

				return _canSeePlayer;
			}

			return true;
		}
	}

	#endregion

	public void UpdatePlayerLOS()
	{
		_canSeePlayer =
			Handler.Actor.HasClearSightLine(GlobalData.Player.VisualCenter);
		_lastLOSTime = Time.time;
	}

	public virtual void DistanceActivate()
	{

	}

	#region Debug Methods

	public override void DebugDraw()
	{
		base.DebugDraw();
	}

	#endregion
}
