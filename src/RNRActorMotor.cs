using UnityEngine;

/// <summary>
/// Moves its object by adding velocity changes to a non-kinematic rigidbody each tick, from the
/// direction last passed to Move().
/// </summary>
public class RNRActorMotor : MonoBehaviour
{
	#region Private Member Variables
	private Rigidbody			_rigidBody				= null;
	private RNRSquashStretchAnimator _squashStretch		= null;
	private RNRHangoverHandler	_hangoverHandler			= null;
	#endregion
	
	#region Public Member Variables
	public float				Speed					= 4.0f;
	public float				Acceleration			= 0.5f;
	public bool					IsUseAcceleration		= true;
	public bool					IsUseDeceleration		= true;
	public bool					IsFixedUpdateMove		= true;
	public Transform			VisualCenter			= null;
	public string				StopSquashStretch		= string.Empty;
	#endregion
	
	#region Private Member Variables
	/// <summary>
	/// Direction requested since the last tick; cleared at the end of every ProcessMove, so Move()
	/// must be called again each tick to keep moving.
	/// </summary>
	private Vector3				_currentMove			= Vector3.zero;
	private Vector3				_previousMove			= Vector3.zero;
	private Vector3				_movement				= Vector3.zero;
	private float				_speedBoostTimer		= 0.0f;
	private float				_speedBoostMultiplier	= 1.0f;
	/// <summary>
	/// Multiplier on Speed set by ApplySlow; 1 means no slow.
	/// </summary>
	private float				_speedDamping			= 1.0f;
	#endregion
	
	#region Events
	public event EventsDelegatesAndEnums.NotifyHandler	SpeedBoostEnd		= null;
	public event EventsDelegatesAndEnums.NotifyHandler	Moved				= null;
	#endregion
	
	#region Public Properties
	public Vector3	MoveVector
	{
		get { return( _movement ); }
	}
	public bool		IsBoosting
	{
		get { return( _speedBoostTimer > 0.0f ); }
	}
	public Vector3	Movement
	{
		get { return( _movement ); }
	}
	public float	SpeedMultiplier
	{
		get
		{
			if( _speedBoostTimer > 0.0f )
			{
				return( _speedBoostMultiplier );
			}
			return( 1.0f );
		}
	}
	public float	SpeedBoostLength
	{
		get { return( Mathf.Max( _speedBoostTimer, 0.0f ) ); }
	}
	public float	SpeedDamping
	{
		get
		{
			if( CompareTag("Player") )
			{
			}
			return( _speedDamping );
		}
	}
	public float	MaximumSpeed
	{
		get
		{
			// Derived from the per-tick speed, so it changes with the boost, the slow and the
			// fixed timestep.
			return( Mathf.Sqrt( GetCurrentSpeed( false ) * Acceleration * Time.fixedDeltaTime ) );
		}
	}
	#endregion
	
	#region Unity Interface Functions
	// Use this for initialization
	private void Start ()
	{
		// Cache the components we need
		_rigidBody = rigidbody;
		_squashStretch = GetComponent< RNRSquashStretchAnimator >();
		_hangoverHandler = GetComponent< RNRHangoverHandler >();
		
		if( VisualCenter == null )
		{
			RNRActor actor = GetComponent< RNRActor >();
			if( actor != null )
			{
				VisualCenter = actor.VisualCenter;
			}
			else
			{
				VisualCenter = transform;
			}
		}
		
		// Because the rigidbody will NEVER be kinematic, block angular velocity.
		// Removing it allows the rigidbody to keep it's axis orientation.
		_rigidBody.constraints |= RigidbodyConstraints.FreezeRotationX;
		_rigidBody.constraints |= RigidbodyConstraints.FreezeRotationY;
		_rigidBody.constraints |= RigidbodyConstraints.FreezeRotationZ;
		// The motor moves through forces, so the body must stay non-kinematic and gravity stays
		// off.
		_rigidBody.isKinematic = false;
		_rigidBody.useGravity = false;
		
		// Initialize player data
		_currentMove = Vector3.zero;
		_previousMove = Vector3.zero;
		_movement = Vector3.zero;
		_speedDamping = 1.0f;
		_speedBoostMultiplier = 1.0f;
		_speedBoostTimer = 0.0f;
	}
	
	// Update is called once per frame
	private void Update ()
	{
		// Only one of Update and FixedUpdate moves the object, so a tick is never applied twice.
		if( IsFixedUpdateMove == false )
		{
			ProcessMove( Time.deltaTime );
		}
	}
	
	private void FixedUpdate()
	{
		if( IsFixedUpdateMove == true )
		{
			ProcessMove( Time.fixedDeltaTime );
		}
	}
	#endregion
	
	#region Private Helper Functions
	/// <summary>
	/// Order matters: the speed is scaled before blending with the previous move, and the move is
	/// saved as previous before the current request is cleared.
	/// </summary>
	private void	ProcessMove( float aDeltaTime )
	{
		// Cap the magnitude of the movement vector
		if( _currentMove.magnitude > 1.0f )
		{
			_currentMove = _currentMove.normalized;
		}
		
		// Adjust movement by speed
		_currentMove *= GetCurrentSpeed( true );
		
		// Acceleration		
		if( IsUseAcceleration == true )
		{
			// Blends toward the target. With Acceleration 0.5 and a step of 0.02 s, 1% of the gap
			// is closed per tick.
			_movement = _previousMove + ( ( _currentMove - _previousMove ) * ( Acceleration ) * ( aDeltaTime ) );
			
			// Drag - controlled by the rigidbody's drag value
			_movement -= ( _movement * _rigidBody.drag * aDeltaTime );
			// Snaps tiny leftover motion to zero once input has stopped, so the decay does not run
			// forever.
			if( _movement.magnitude < 0.01f && _currentMove == Vector3.zero )
			{
				_movement = Vector3.zero;
			}
		}
		else
		{
			_movement = _currentMove;
			
			// Null the velocity.
			// In cases like the shield lines, where they're rigidbodies
			// that HAVE to be moved via rigidbody.velocity.. We can't use the
			// momentum that's left over when no input is attached.
			if( IsUseDeceleration == false && _currentMove == Vector3.zero )
			{
				_rigidBody.velocity = Vector3.zero;
			}
		}
		
		// IF it's moving, use the rigidbody for movement.
		if( _movement != Vector3.zero )
		{
			_rigidBody.AddForce( _movement, ForceMode.VelocityChange );
			OnMoved();
		}
		
		// Squash Stretch
		if( _squashStretch != null && StopSquashStretch != string.Empty && _previousMove != Vector3.zero && _currentMove == Vector3.zero )
		{
			_squashStretch.PlaySquashStretch( StopSquashStretch );
		}
		
		// This is good for acceleration calculations, as well as deceleration
		// after directional input is stopped.
		// Save the move vector as the 'previous move'
		_previousMove = _movement;

		// Clear out the current move - nothing else Move() has been called this frame.
		_currentMove = Vector3.zero;
	}
	#endregion

	#region Public Helper Functions
	// Support function for objects that call motor->Move() more frequently
	// than we actually want to move them.
	public void	Move( Vector3 aDirection )
	{
		_currentMove = aDirection;
	}

	public float	GetCurrentSpeed()
	{
		return( GetCurrentSpeed( false ) );
	}
	
	/// <summary>
	/// Returns distance per tick, not per second. With Speed 4, damping 1, no boost and a step of
	/// 0.02 s, it returns 0.08.
	/// </summary>
	private float	GetCurrentSpeed( bool aIsMoveCall )
	{
		float baseMoveSpeed  = Speed * _speedDamping;
		float deltaTickTime = IsFixedUpdateMove ? Time.fixedDeltaTime : Time.deltaTime;
		
		// Speed boosting
		// Note: this is a percentage boost to move speed, not a direct
		// addition to it.
		if( _speedBoostTimer > 0.0f )
		{
			baseMoveSpeed *= _speedBoostMultiplier;
			
			if( aIsMoveCall == true )
			{
				// Record the counting down so we know when speed boosting is over.
				_speedBoostTimer -= deltaTickTime;
				
				// The timer goes below zero only on the tick it runs out, so the end event fires
				// once; a later boost can start it again.
				if( _speedBoostTimer < 0.0f )
				{
					OnSpeedBoostEnd();
				}
			}
		}
		
		return( baseMoveSpeed * deltaTickTime );
	}
	
	public void OnSpeedBoostEnd()
	{
		if( SpeedBoostEnd != null )
		{
			SpeedBoostEnd();
		}
		
		GlobalData.SpawnSlowDownParticle( VisualCenter );
	}
	
	/////////////////////
	// Public Functions
	public void	ApplySlow( float aSlowPercentage )
	{		
		// Replaces any earlier slow rather than stacking with it; 0.5 halves the speed.
		_speedDamping = aSlowPercentage;
		GlobalData.SpawnSlowDownParticle( VisualCenter );
		
		if( CompareTag("Player") )
		{
			GlobalData.UIManager.StatusEffectsUI.AddStatusIcon( "STATUS_SpeedDown" );
		}
	}
	
	public void	RemoveSlow()
	{
		// With no slow in place, this does nothing and shows no particle or icon change.
		if( Mathf.Approximately( 1.0f, _speedDamping ) == true )
		{
			return;
		}
		_speedDamping = 1.0f;
		
		GlobalData.SpawnSpeedUpParticle( VisualCenter );
		
		if( CompareTag("Player") )
		{
			GlobalData.UIManager.StatusEffectsUI.RemoveStatusIcon( "STATUS_SpeedDown" );
		}
	}
	
	public void	ApplySpeedBost( float aSeconds, float aMultiplier )
	{
		// Replaces a running boost, including its time left.
		_speedBoostTimer = aSeconds;
		_speedBoostMultiplier = aMultiplier;
		
		GlobalData.SpawnSpeedUpParticle( VisualCenter );
		
		// The icon is shown only for a real speed-up with time left, but the particle always
		// spawns.
		if( CompareTag("Player") && _speedBoostMultiplier > 1.0f && _speedBoostTimer > 0.0f )
		{
			GlobalData.UIManager.StatusEffectsUI.AddStatusIcon( "STATUS_SpeedUp" );
		}
	}
	
	////////////////////
	// Event Callbacks
	public void	OnMoved()
	{
		if( Moved != null )
		{
			Moved();
		}
	}
	#endregion
	
	/// <summary>
	/// Clears all stored motion and the rigidbody's velocity; the slow and boost stay as they are.
	/// </summary>
	public void	Reset()
	{
		_previousMove = Vector3.zero;
		_currentMove = Vector3.zero;
		_movement = Vector3.zero;
		
		if( _rigidBody != null )
		{
			_rigidBody.velocity = Vector3.zero;
		}
	}
}
