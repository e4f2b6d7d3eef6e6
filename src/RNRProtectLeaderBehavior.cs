using System;
using UnityEngine;

/// <summary>
/// Behavior executed by a monster that is tasked to protect a leader
/// </summary>
public class RNRProtectLeaderBehavior : RNRDistanceActivateBehavior 
{	
	//private variables
	private float _timer;
	private Vector3 _protectPoint = Vector3.zero;

	//Properties
    /// <summary>
    /// How far from the player the leader needs to be for the monster to stop the protect behavior
    /// </summary>
    public float DeactivateDistance = 500f;
    /// <summary>
    /// Farthest distance away from the leader the monster wants to go to protect the leader
    /// </summary>
    public float MaxProtectDistance = 1.5f;
    /// <summary>
    /// Closest distance away from the leader the monster wants to go to protect the leader
    /// </summary>
    public float MinProtectDistance = 0.75f;
    /// <summary>
    /// How close the monster gets to the protect point for it to be considered reached
    /// </summary>
    public float ReachedDistance = 0.08f;
    /// <summary>
    /// How often the monster will recalculate the protect point during the behavior
    /// </summary>
    public float RecalculateInterval = 2f;
    /// <summary>
    /// Whether to purge movement from the motor when the monster protects or not
    /// </summary>
    public bool IsResetMotorOnComplete = false;
    /// <summary>
    /// How fast the monster will move while protecting
    /// </summary>
    public float Speed = 50f;    
    /// <summary>
    /// Reference to the leader of the monster
    /// </summary>
    public RNRAILeader Leader;
	
	//Methods
    protected override void Start()
    {
        base.Start();

        // Picks the nearest leader at start and subscribes to its damage and death events.
        SearchForLeader();

        BehaviorStarted += MoveToProtectionPoint;
    }
    private void MoveToProtectionPoint(RNRAIBehavior aBehavior)
    {
        Handler.Actor.SetSpeed(Speed);
        Handler.Actor.ResetMotor();

        Vector3 facingPlayer = (GlobalData.Player.VisualCenter.position - Leader.VisualCenter.position).normalized;

        // The guard point sits between the leader and the player, at a random distance in the
        // min-to-max range.
        _protectPoint = Leader.VisualCenter.position + facingPlayer * UnityEngine.Random.Range(MinProtectDistance, MaxProtectDistance);

        _timer = 0f;
    }
    public override bool Perform()
    {
        // Ends when the leader or player is gone, or when they are further apart than
        // DeactivateDistance.
        if (Leader == null || GlobalData.Player == null || Vector3.Distance(GlobalData.Player.VisualCenter.position, Leader.VisualCenter.position) > DeactivateDistance)
        {
            return true;
        }

        if (_timer > RecalculateInterval)
        {
            // Periodically re-aims the guard point as the player moves. This also resets the
            // timer.
            MoveToProtectionPoint(this);
        }

        if (Vector3.Distance(Handler.Actor.VisualCenter.position, _protectPoint) > ReachedDistance)
        {
            Handler.Actor.Move(Handler.Actor.GetBestMoveDirection(_protectPoint));
        }
        else if (IsResetMotorOnComplete && Handler.Actor.MoveVector != Vector3.zero)
        {
            Handler.Actor.ResetMotor();
        }

        _timer += Time.deltaTime;
        return false;
    }
    private void FixedUpdate()
    {
        if (Leader != null && GlobalData.Player != null)
        {
            // Checked every physics step; requests activation whenever the player is near the
            // leader.
            if (Vector3.Distance(GlobalData.Player.VisualCenter.position, Leader.VisualCenter.position) < ActivateDistance)
            {
                Handler.ActivateBehavior<RNRProtectLeaderBehavior>();
            }
        }
        else
        {
            SearchForLeader();
        }
    }
    /// <summary>
    /// Finds the closest leader to the monster and subscribes to several messages and events to
    /// properly handle the protection behavior
    /// </summary>
    private void SearchForLeader()
    {
        // Unsubscribes from the previous leader first, so handlers are not added twice.
        if (Leader != null && Leader.Health != null)
        {
            Leader.Health.DamageTaken -= ProtectLeaderOnDamage;
            Leader.Health.Killed -= UnsubscribeProtectionOnDeath;
        }

        if (RNRAILeader.Leaders.Count > 0)
        {
            Leader = UnityHelper.GetClosestObject<RNRAILeader>(transform.position, RNRAILeader.Leaders.ToArray(), false, new string[] { });

            if (Leader != null)
            {
                Leader.Health.DamageTaken += ProtectLeaderOnDamage;
                Leader.Health.Killed += UnsubscribeProtectionOnDeath;
            }
        }
    }
    private void ProtectLeaderOnDamage(RNRDamageInfo aDamageInfo)
    {
        Handler.ActivateBehavior<RNRProtectLeaderBehavior>();                                                  
    }
    private void UnsubscribeProtectionOnDeath()
    {
        Leader.Health.DamageTaken -= ProtectLeaderOnDamage;
        Leader.Health.Killed -= UnsubscribeProtectionOnDeath;
    }
}
