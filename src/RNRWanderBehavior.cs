/*
 * Moves the actor toward a random point in a wander zone for a random time, turning away when the
 * rigidbody's sweep finds something ahead.
 */
using UnityEngine;

public class RNRWanderBehavior : RNRPatternBehavior
{
	public RNRWanderZone WanderZone;
	
	public float Speed = 25.0f;
	public float TargetReachedDistance = 5.0f;
	
	public string AnimationState = "Walk";
	
	public float LengthMin = 1.0f;
	public float LengthMax = 5.0f;
	
	public float RetreatAngle = 15.0f;
	
	private float _length;
	private float _timer;
	
	private Rigidbody _rigidBody;
	
	private Vector3 _target = Vector3.zero;
	private Vector3 _moveDirection = Vector3.zero;
	
	private RNRWanderZone _desiredWanderZone;
	
	protected override void Start ()
	{
		base.Start();
		_rigidBody = Handler.rigidbody;
		// Subscribed after base.Start, so the direction is chosen after sounds and squash
		// animation have started.
		BehaviorStarted += GetWanderDirection;
	}
	
	public void SetDesiredZone(RNRWanderZone aWanderZone)
	{
		// The zone stays in use for every later start until it is cleared with null.
		_desiredWanderZone = aWanderZone;
	}
	
	private void GetWanderDirection(RNRAIBehavior aBehavior)
	{
		if (_desiredWanderZone != null)
		{
			WanderZone = _desiredWanderZone;					//Check if this wander behavior wants to goto a specific zone
		}
		else
		{
			WanderZone = RNRWanderZone.GetClosestVisibleZone(_transform.position, 					//Otherwise, use the closest visible one
																Handler.Actor.PathFinder.PathfindingMask,
																Handler.gameObject);
		}
		
		_target = WanderZone.GetRandomPoint();
		
		_moveDirection = _target - _transform.position;
		// The move is flattened to the x-y plane before normalising.
		_moveDirection.z = 0;
		_moveDirection = _moveDirection.normalized;
		
		_length = Random.Range(LengthMin, LengthMax);
		_timer = 0;
		
		Handler.Actor.SetSpeed(Speed);
		if (AnimationState != string.Empty)
		{
			Handler.Actor.SetAnimationState(AnimationState);
		}
	}
	
	public override bool Perform ()
	{
		// Ends when the random duration runs out, the target is within TargetReachedDistance in x
		// and y only, or the actor is dead.
		if (_timer > _length || Vector2.Distance(transform.position, _target) <= TargetReachedDistance || Handler.Actor.HealthComponent.HitPoints <= 0)
		{
			return true;
		}
		
		Handler.Actor.Move(_moveDirection);
		_timer += Time.deltaTime;
		
		return false;
	}
	
	void FixedUpdate()
	{
		RaycastHit rayHit;
		if (Handler.CurrentBehavior == this)
		{
			if (_rigidBody.SweepTest(_moveDirection, out rayHit, Handler.Actor.Radius))
			{
				// Replaces the direction with one from GetFuzzyDirection around its reverse, using
				// RetreatAngle.
				_moveDirection = Handler.Actor.GetFuzzyDirection(-_moveDirection, RetreatAngle);
			}
		}
	}
}
