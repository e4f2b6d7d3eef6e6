/*
 * Walks the actor from node to node along a patrol route, one node per run. Setup uses the
 * assigned route or the nearest registered one, and sets the index one before the nearest node so
 * that the first BeginPatrol's increment lands on it. A start advances the index only when the
 * previous run completed, so an exited run retargets the same node. Perform completes near the
 * node, or after enough time inside the actor's radius, and otherwise path-moves, optionally only
 * on chosen animation frames. Disabling flags the route for setup again, and enabling redoes it.
 */
using System.Collections.Generic;
using UnityEngine;

public class RNRPatrolBehavior : RNRPatternBehavior
{
    public RNRPatrolRoute PatrolRoute;

    public float PatrolSpeed = 30f;
    public float NodeReachedDistance = 5f;
    public string WalkAnimState = "Walk";
    public string DesiredRouteName = string.Empty;

    public bool IsResetMotorOnEnd;
    
    /// <summary>
    /// Stays -1 until SetupPatrolRoute has run.
    /// </summary>
    private int _currentNodeIndex = -1;

    public float MaxTimeWithinRadius = 3;
    
    /// <summary>
    /// Starts true so the first BeginPatrol advances from the setup index onto the nearest node.
    /// </summary>
    private bool _behaviorCompleted = true;
    private bool _isRouteSetupNeeded = true;
    
    public Transform _moveTarget;

    private float _timeWithinRadius;

    public bool IsStepwiseMove = false;
    public List<int> MovementFrames = new List<int>();

    protected override void Start()
    {
        base.Start();

        SetupPatrolRoute();

        BehaviorStarted += BeginPatrol;
        BehaviorCompleted += (RNRAIBehavior aBehavior) =>
        {
            if (IsResetMotorOnEnd)
            {
                Handler.Actor.ResetMotor();
            }

            _behaviorCompleted = true;
        };

        BehaviorExited += (RNRAIBehavior aBehavior) =>
        {
            // An interrupted run leaves the index unchanged, so the next start heads for the same
            // node.
            _behaviorCompleted = false;
        };
    }

    private void OnEnable()
    {
        if (_isRouteSetupNeeded)
        {
            SetupPatrolRoute();
        }

        // Re-enabled while this is still the current behavior, the patrol restarts toward the next
        // node.
        if (Handler.CurrentBehavior == this)
        {
            _behaviorCompleted = true;
            BeginPatrol(null);
        }
    }

    private void OnDisable()
    {
        // If we reach this point in a normal enemy's lifetimes then we have respawned, in this case the route needs to be setup again.
        _isRouteSetupNeeded = true;
    }

    private void SetupPatrolRoute()
    {
        // This prevents the route setup from being used more than once.
        if (!_isRouteSetupNeeded)
        {
            return;
        }

        // Find the closest patrol route to patrol with
        if (PatrolRoute == null && RNRPatrolRoute.PatrolRoutes.Count > 0)
        {
            PatrolRoute = UnityHelper.GetClosestObject<RNRPatrolRoute>(transform.position, RNRPatrolRoute.PatrolRoutes.ToArray());
        }

        // With no route at all, the flag stays raised, so the next OnEnable tries again.
        if (PatrolRoute == null)
        {
            return;
        }

        // Find which node is closest to the patroller specifically -
        float closestDist = float.PositiveInfinity;
        int closestNodeIndex = 0;

        // Distances use Vector2, so z is ignored when finding the nearest node.
        for (int i = 0; i < PatrolRoute.Points.Length; i++)
        {
            Transform point = PatrolRoute.Points[i];
			float dist = Vector2.Distance(point.position, Handler.Actor.VisualCenter.position);

            if (dist < closestDist)
            {
                closestDist = dist;
                closestNodeIndex = i;
            }
        }

        // Set the index to follow
        _currentNodeIndex = closestNodeIndex - 1;
        // Example: nearest node 0 gives -1, which wraps to Length - 1, and BeginPatrol then
        // computes (Length - 1 + 1) % Length = 0.
        if (_currentNodeIndex < 0)
        {
            _currentNodeIndex = PatrolRoute.Length - 1;
        }

        _isRouteSetupNeeded = false;
    }

    private void BeginPatrol(RNRAIBehavior aBehavior)
    {
        Handler.Actor.SetSpeed(PatrolSpeed);

        if (_behaviorCompleted)
        {
            // Wraps around the route, so with a Length of 4, index 3 goes to 0.
            _currentNodeIndex = (_currentNodeIndex + 1) % PatrolRoute.Length;
        }

        _moveTarget = PatrolRoute.GetNode(_currentNodeIndex);
		Handler.Actor.PathFinder.SetMoveTarget(_moveTarget.position);
        _timeWithinRadius = 0;

        if (WalkAnimState != string.Empty)
        {
            Handler.Actor.SetAnimationState(WalkAnimState);
        }
    }

	/// <summary>
	/// Re-sends the current node's position to the pathfinder, for example after the node's
	/// transform has moved, and does nothing before any target is set.
	/// </summary>
	public void UpdateMoveTargetPosition()
	{
		if (_moveTarget != null)
		{
			Handler.Actor.PathFinder.SetMoveTarget(_moveTarget.position);
		}
	}

    public override bool Perform()
    {
        float dist = Vector2.Distance(_moveTarget.position, Handler.Actor.VisualCenter.position);
        // Time inside the radius accumulates without resetting when the actor leaves it; only
        // BeginPatrol zeroes it, so a stuck actor still finishes after MaxTimeWithinRadius
        // seconds.
        if (dist <= Handler.Actor.Radius)
        {
            _timeWithinRadius += Time.deltaTime;
        }
        if (dist <= NodeReachedDistance || _timeWithinRadius >= MaxTimeWithinRadius)
        {
            return true;
        }

        // In stepwise mode, the actor moves only while the sprite shows one of the listed frame
        // indices.
        if (!IsStepwiseMove || (IsStepwiseMove && MovementFrames.Contains(Handler.Actor.SpriteAnimation.GetCurFrameIndex())))
        {
            Handler.Actor.PathMove(_moveTarget.position, PatrolSpeed);
        }

        return false;
    }
}
