using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base of everything that moves and fights. Ties together the motor, health, animation
/// controller, AI handler and path finder on its object, and keeps the facing and move directions.
/// Needs an RNRHealthComponent on the same object; the other components are optional.
/// </summary>
public class RNRActor : MonoBehaviour
{
	#region Static Members
	/// <summary>
	/// Every actor from Awake to OnDestroy, inactive and dead ones included.
	/// </summary>
	public static List<RNRActor> Actors = new List<RNRActor>();
	public static event EventsDelegatesAndEnums.ActorEventHandler ActorRemoved;
	#endregion
	
	#region Public Member Variables
	public Transform			VisualCenter			= null;
	public float				Radius					= 0.5f;
	public exSpriteAnimation	SpriteAnimation			= null;
	#endregion
	
	#region Private Member Variables
	private RNRActorMotor				_motor				= null;
	private RNRHealthComponent			_healthComponent	= null;
	private RNRAnimationController		_animController		= null;
	private RNRAIBehaviorHandler		_aiHandler			= null;
	private RNRPhysicsHandler			_physics			= null;
	private PathFinder					_pathFinder			= null;
	private RNRSoundFX					_soundFX			= null;
	private RNRSquashStretchAnimator	_squashStretch		= null;
	
	private EventsDelegatesAndEnums.ComplexDirection	_complexFacing	= EventsDelegatesAndEnums.ComplexDirection.South;
	private EventsDelegatesAndEnums.CardinalDirection	_cardinalFacing	= EventsDelegatesAndEnums.CardinalDirection.South;
	private EventsDelegatesAndEnums.ComplexDirection	_complexMove	= EventsDelegatesAndEnums.ComplexDirection.South;
	
	/// <summary>
	/// A forced or desired facing holds against movement for the frame it is set in and the next,
	/// so callers that renew it every frame keep it whatever order the updates run in.
	/// </summary>
	private int					_forceHoldFrames		= 0;
	private int					_desiredHoldFrames		= 0;
	#endregion
	
	#region Events
	public event EventsDelegatesAndEnums.NotifyHandler	CardinalFacingDirectionChanged	= null;
	public event EventsDelegatesAndEnums.NotifyHandler	ComplexFacingDirectionChanged	= null;
	#endregion
	
	#region Component Properties
	// Looked up on first use, so the order components are added in does not matter.
	public RNRActorMotor				Motor			{ get { return( Find( ref _motor ) ); } }
	public RNRHealthComponent			HealthComponent	{ get { return( Find( ref _healthComponent ) ); } }
	public RNRPhysicsHandler			Physics			{ get { return( Find( ref _physics ) ); } }
	public PathFinder					PathFinder		{ get { return( Find( ref _pathFinder ) ); } }
	private RNRAnimationController		AnimController	{ get { return( Find( ref _animController ) ); } }
	private RNRAIBehaviorHandler		AIHandler		{ get { return( Find( ref _aiHandler ) ); } }
	private RNRSoundFX					SoundFX			{ get { return( Find( ref _soundFX ) ); } }
	private RNRSquashStretchAnimator	SquashStretch	{ get { return( Find( ref _squashStretch ) ); } }
	
	private T Find< T >( ref T aCached ) where T : Component
	{
		if( aCached == null )
		{ aCached = GetComponent< T >(); }
		return( aCached );
	}
	#endregion
	
	#region Health Properties
	public int		HitPoints
	{
		get { return( HealthComponent.HitPoints ); }
	}
	public int		MaxHP
	{
		get { return( HealthComponent.MaxHP ); }
	}
	public float	HealthRatio
	{
		get { return( HealthComponent.HealthRatio ); }
	}
	public bool		IsAlive
	{
		get { return( HealthComponent.IsAlive ); }
	}
	public bool		IsFrozen
	{
		get { return( HealthComponent.IsFrozen ); }
	}
	public bool		IsStunned
	{
		get
		{
			RNRFreezeEffect freezeEffect = GetComponent< RNRFreezeEffect >();
			return( freezeEffect != null && freezeEffect.IsStunned );
		}
	}
	#endregion
	
	#region Movement Properties
	public Vector3	MoveVector
	{
		get { return( Motor != null ? Motor.MoveVector : Vector3.zero ); }
	}
	public bool		IsBoosting
	{
		get { return( Motor != null && Motor.IsBoosting ); }
	}
	public float	Acceleration
	{
		get { return( Motor != null ? Motor.Acceleration : 0.0f ); }
	}
	public EventsDelegatesAndEnums.ComplexDirection		ComplexFacingDirection
	{
		get { return( _complexFacing ); }
	}
	public EventsDelegatesAndEnums.CardinalDirection	CardinalFacingDirection
	{
		get { return( _cardinalFacing ); }
	}
	/// <summary>
	/// Direction of the last non-zero Move request.
	/// </summary>
	public EventsDelegatesAndEnums.ComplexDirection		ComplexMoveDirection
	{
		get { return( _complexMove ); }
	}
	#endregion
	
	#region Other Properties
	/// <summary>
	/// Null when the object has no animation controller.
	/// </summary>
	public RNRAnimationState	CurrentAnimationState
	{
		get { return( AnimController != null ? AnimController.CurrentState : null ); }
	}
	public RNRAIBehavior		CurrentBehavior
	{
		get { return( AIHandler != null ? AIHandler.CurrentBehavior : null ); }
	}
	/// <summary>
	/// Null when the object has no layer element or it has no layer yet.
	/// </summary>
	public RNRLayer				CurrentLayer
	{
		get
		{
			RNRLayerElement layerElement = GetComponent< RNRLayerElement >();
			return( layerElement != null ? layerElement.Layer : null );
		}
	}
	/// <summary>
	/// Only an actor with an RNRTargetable can be targeted; the targetable removes itself on death.
	/// </summary>
	public bool					IsTargetable
	{
		get
		{
			RNRTargetable targetable = GetComponent< RNRTargetable >();
			return( targetable != null && targetable.IsTargetable );
		}
	}
	/// <summary>
	/// The targetable's point, or the visual center when there is none.
	/// </summary>
	public Transform			TargetPoint
	{
		get
		{
			RNRTargetable targetable = GetComponent< RNRTargetable >();
			if( targetable != null && targetable.TargetPoint != null )
			{
				return( targetable.TargetPoint );
			}
			return( VisualCenter );
		}
	}
	#endregion
	
	#region Unity Interface Functions
	private void Awake()
	{
		Actors.Add( this );
		
		if( VisualCenter == null )
		{
			VisualCenter = transform;
		}
		if( SpriteAnimation == null )
		{
			SpriteAnimation = GetComponentInChildren< exSpriteAnimation >();
		}
	}
	
	private void LateUpdate()
	{
		if( _forceHoldFrames > 0 )
		{
			_forceHoldFrames--;
		}
		if( _desiredHoldFrames > 0 )
		{
			_desiredHoldFrames--;
		}
	}
	
	private void OnDestroy()
	{
		Actors.Remove( this );
		
		if( ActorRemoved != null )
		{
			ActorRemoved( this );
		}
	}
	#endregion
	
	#region Facing
	/// <summary>
	/// Faces aDirection at once and holds it against movement and desired facings for a frame.
	/// </summary>
	public void	ForceSetFacingDirection( Vector3 aDirection )
	{
		if( aDirection.x == 0.0f && aDirection.y == 0.0f )
		{
			return;
		}
		
		_forceHoldFrames = 2;
		SetFacing( aDirection );
	}
	
	public void	ForceSetFacingDirection( EventsDelegatesAndEnums.CardinalDirection aDirection )
	{
		ForceSetFacingDirection( RNRHelper.CardinalDirectionToXYVector( aDirection ) );
	}
	
	/// <summary>
	/// Faces aDirection over the move direction while it is renewed every frame (a target, the
	/// twin stick); a zero vector lets movement decide again. Ignored while a forced facing holds.
	/// </summary>
	public void	SetDesiredFacingDirection( Vector3 aDirection )
	{
		if( aDirection.x == 0.0f && aDirection.y == 0.0f )
		{
			_desiredHoldFrames = 0;
			return;
		}
		if( _forceHoldFrames > 0 )
		{
			return;
		}
		
		_desiredHoldFrames = 2;
		SetFacing( aDirection );
	}
	
	public void	SetDesiredFacingDirection( EventsDelegatesAndEnums.ComplexDirection aDirection )
	{
		SetDesiredFacingDirection( RNRHelper.ComplexDirectionToXYVector( aDirection ) );
	}
	
	private void SetFacing( Vector3 aDirection )
	{
		EventsDelegatesAndEnums.ComplexDirection complex = RNRHelper.Vector3ToComplexDirection( aDirection );
		EventsDelegatesAndEnums.CardinalDirection cardinal = RNRHelper.Vector3ToCardinalDirection( aDirection );
		bool isComplexChanged = complex != _complexFacing;
		bool isCardinalChanged = cardinal != _cardinalFacing;
		
		// Both are stored before either event fires, so listeners read a consistent facing.
		_complexFacing = complex;
		_cardinalFacing = cardinal;
		
		if( isCardinalChanged && CardinalFacingDirectionChanged != null )
		{
			CardinalFacingDirectionChanged();
		}
		if( isComplexChanged )
		{
			OnComplexFacingDirectionChanged();
		}
	}
	
	public void	OnComplexFacingDirectionChanged()
	{
		if( ComplexFacingDirectionChanged != null )
		{
			ComplexFacingDirectionChanged();
		}
	}
	#endregion
	
	#region Movement
	/// <summary>
	/// Passes the request to the motor, which needs it again every tick. Facing follows a non-zero
	/// request unless a forced or desired facing holds or the motor is disabled (frozen, stunned).
	/// </summary>
	public void	Move( Vector3 aDirection )
	{
		if( Motor != null )
		{
			Motor.Move( aDirection );
		}
		if( aDirection.x == 0.0f && aDirection.y == 0.0f )
		{
			return;
		}
		
		_complexMove = RNRHelper.Vector3ToComplexDirection( aDirection );
		
		if( _forceHoldFrames == 0 && _desiredHoldFrames == 0 && ( Motor == null || Motor.enabled ) )
		{
			SetFacing( aDirection );
		}
	}
	
	/// <summary>
	/// Moves toward aTargetPosition along the path finder's route; aSpeed is what the caller set
	/// with SetSpeed.
	/// </summary>
	public void	PathMove( Vector3 aTargetPosition, float aSpeed )
	{
		PathFinder.PathMove( aTargetPosition, aSpeed );
	}
	
	/// <summary>
	/// The path finder's avoiding direction when there is one, else the straight XY direction; zero
	/// when dead.
	/// </summary>
	public Vector3	GetBestMoveDirection( Vector3 aTargetPosition )
	{
		if( PathFinder != null )
		{
			return( PathFinder.GetBestMoveDirection( aTargetPosition, GetCurrentSpeed() ) );
		}
		if( HitPoints <= 0 )
		{
			return( Vector3.zero );
		}
		
		return( (Vector3)RNRHelper.GetXYVectorBetweenPoints( VisualCenter.position, aTargetPosition ).normalized );
	}
	
	/// <summary>
	/// A random XY direction within aVariance degrees in all (half each side) of aForward.
	/// </summary>
	public Vector3	GetFuzzyDirection( Vector3 aForward, float aVariance )
	{
		return( RNRHelper.GetRandomDirection( aForward, aVariance ) );
	}
	
	public void	SetSpeed( float aSpeed )
	{
		if( Motor != null )
		{
			Motor.Speed = aSpeed;
		}
	}
	
	/// <summary>
	/// The motor's distance per tick, not per second; 0 without a motor.
	/// </summary>
	public float	GetCurrentSpeed()
	{
		return( Motor != null ? Motor.GetCurrentSpeed() : 0.0f );
	}
	
	public void	SetAcceleration( float aAcceleration )
	{
		if( Motor != null )
		{
			Motor.Acceleration = aAcceleration;
		}
	}
	
	/// <summary>
	/// Stops all motion the motor holds; slows and boosts stay.
	/// </summary>
	public void	ResetMotor()
	{
		if( Motor != null )
		{
			Motor.Reset();
		}
	}
	
	public void	EnableMotor( bool aIsEnabled )
	{
		if( Motor != null )
		{
			Motor.enabled = aIsEnabled;
		}
	}
	
	public void	ApplySlow( float aSlowPercentage )
	{
		if( Motor != null )
		{
			Motor.ApplySlow( aSlowPercentage );
		}
	}
	
	public void	RemoveSlow()
	{
		if( Motor != null )
		{
			Motor.RemoveSlow();
		}
	}
	#endregion
	
	#region Health, Animation and Behaviour
	public void	HealDamage( int aAmount )
	{
		HealthComponent.HealDamage( aAmount );
	}
	
	public void	SetAnimationState( string aStateName )
	{
		if( AnimController != null )
		{
			AnimController.SetCurrentState( aStateName );
		}
	}
	
	/// <summary>
	/// Re-enters the state even when it is already the current one.
	/// </summary>
	public void	ForceSetAnimationState( string aStateName )
	{
		if( AnimController != null )
		{
			AnimController.SetCurrentState( aStateName, true );
		}
	}
	
	public void	ForceActivateBehavior< T >() where T : RNRActivateBehavior
	{
		if( AIHandler != null )
		{
			AIHandler.ForceActivateBehavior< T >();
		}
	}
	
	public void	MakeTargetable( bool aIsTargetable )
	{
		RNRTargetable targetable = GetComponent< RNRTargetable >();
		if( targetable != null )
		{
			targetable.MakeTargetable( aIsTargetable );
		}
	}
	
	/// <summary>
	/// Through the path finder's mask when there is one, else the AI handler's line-of-sight mask
	/// (the caller is a behaviour of that handler).
	/// </summary>
	public bool	HasClearSightLine( Transform aTarget )
	{
		if( PathFinder != null )
		{
			return( PathFinder.HasClearSightLine( aTarget ) );
		}
		return( !UnityEngine.Physics.Linecast( VisualCenter.position, aTarget.position, AIHandler.LOSMask.value ) );
	}
	#endregion
	
	#region Effects
	public void	PlaySFX( AudioClip aClip )
	{
		if( SoundFX != null )
		{
			SoundFX.PlaySFX( aClip );
		}
	}
	
	public void	PlayChildSFX( AudioClip aClip )
	{
		if( SoundFX != null )
		{
			SoundFX.PlayChildSFX( aClip );
		}
	}
	
	public void	PlaySquashStretch( string aAnimName )
	{
		PlaySquashStretch( aAnimName, false );
	}
	
	public void	PlaySquashStretch( string aAnimName, bool aIsOverride )
	{
		if( SquashStretch != null )
		{
			SquashStretch.PlaySquashStretch( aAnimName, aIsOverride );
		}
	}
	#endregion
}
