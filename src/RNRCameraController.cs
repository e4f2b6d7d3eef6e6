using UnityEngine;

/// <summary>
/// The game camera: eases after its target (the player by default), stays inside its bounds and
/// on its path, shakes, zooms, and carries the light colour and the world particle of the area.
/// </summary>
[RequireComponent(typeof(Camera))]
public class RNRCameraController : MonoBehaviour
{
	#region Public Member Variables
	/// <summary>
	/// How fast the camera closes on its target; the share of the gap closed per second.
	/// </summary>
	public float			Speed				= 5.0f;
	/// <summary>
	/// From the camera to the point it aims at; the camera sits at the target's XY minus this and
	/// keeps its own z.
	/// </summary>
	public Vector3			TargetOffset		= new Vector3( 0.0f, 0.0f, 10.0f );
	/// <summary>
	/// Limits the view: each switched-on side keeps the screen edge inside it. Null for none.
	/// </summary>
	public RNRCameraBounds	CameraBounds		= null;
	/// <summary>
	/// A rail of points the camera centre keeps to (the nearest point on it). Empty for none.
	/// </summary>
	public Transform[]		Path				= new Transform[0];
	public float			ZoomSpeed			= 2.0f;
	/// <summary>
	/// World units of shake per unit of intensity, and how fast a shake dies away.
	/// </summary>
	public float			ShakeScale			= 0.01f;
	public float			ShakeDamping		= 5.0f;
	/// <summary>
	/// Screen-wide sprite whose colour lights the area.
	/// </summary>
	public exSprite			LightMask			= null;
	#endregion
	
	#region Private Member Variables
	private Camera			_camera				= null;
	private Transform		_target				= null;
	private Vector3			_shakeOffset		= Vector3.zero;
	private float			_shakeIntensity		= 0.0f;
	private float			_defaultZoom		= 0.0f;
	private float			_desiredZoom		= 0.0f;
	private GameObject		_worldParticle		= null;
	private Plane[]			_frustrumPlanes		= null;
	#endregion
	
	#region Public Properties
	public Camera		Camera
	{
		get
		{
			if( _camera == null )
			{ _camera = GetComponent< Camera >(); }
			return( _camera );
		}
	}
	public Transform	Target
	{
		get { return( _target ); }
	}
	/// <summary>
	/// The view's size in world units, from the orthographic size and the aspect ratio.
	/// </summary>
	public float		CameraHeight
	{
		get { return( Camera.orthographicSize * 2.0f ); }
	}
	public float		CameraWidth
	{
		get { return( CameraHeight * Camera.aspect ); }
	}
	/// <summary>
	/// Worked out anew after every camera move.
	/// </summary>
	public Plane[]		FrustrumPlanes
	{
		get
		{
			if( _frustrumPlanes == null )
			{ _frustrumPlanes = GeometryUtility.CalculateFrustumPlanes( Camera ); }
			return( _frustrumPlanes );
		}
	}
	#endregion
	
	#region Unity Interface Functions
	private void Awake()
	{
		_defaultZoom = Camera.orthographicSize;
		_desiredZoom = _defaultZoom;
	}
	
	/// <summary>
	/// After everything else has moved, so the camera sees where its target ended the frame.
	/// </summary>
	private void LateUpdate()
	{
		// With no target, or one destroyed, the camera goes back to the player.
		if( _target == null )
		{
			FollowPlayer();
		}
		
		// Last frame's shake is taken off first, so it never builds up in the position.
		Vector3 position = transform.position - _shakeOffset;
		if( _target != null )
		{
			position = Vector3.Lerp( position, GetDesiredPosition( _target, position.z ), Mathf.Clamp01( Speed * Time.deltaTime ) );
		}
		
		if( !Mathf.Approximately( Camera.orthographicSize, _desiredZoom ) )
		{
			Camera.orthographicSize = Mathf.Lerp( Camera.orthographicSize, _desiredZoom, Mathf.Clamp01( ZoomSpeed * Time.deltaTime ) );
		}
		
		_shakeOffset = Vector3.zero;
		if( _shakeIntensity > 0.0f )
		{
			_shakeOffset = (Vector3)( Random.insideUnitCircle * _shakeIntensity * ShakeScale );
			_shakeIntensity = Mathf.Lerp( _shakeIntensity, 0.0f, Mathf.Clamp01( ShakeDamping * Time.deltaTime ) );
			if( _shakeIntensity < 0.01f )
			{
				_shakeIntensity = 0.0f;
			}
		}
		
		transform.position = position + _shakeOffset;
		_frustrumPlanes = null;
	}
	#endregion
	
	#region Following
	public void	SetTarget( Transform aTarget )
	{
		_target = aTarget;
	}
	
	public void	FollowPlayer()
	{
		if( GlobalData.Player != null )
		{
			SetTarget( GlobalData.Player.VisualCenter );
		}
	}
	
	/// <summary>
	/// Jumps to aTarget at once (inside bounds and path) without changing what is followed.
	/// </summary>
	public void	SnapToTarget( Transform aTarget )
	{
		transform.position = GetDesiredPosition( aTarget, transform.position.z );
		_shakeOffset = Vector3.zero;
		_frustrumPlanes = null;
	}
	
	public void	SnapToPlayer()
	{
		FollowPlayer();
		if( _target != null )
		{
			SnapToTarget( _target );
		}
	}
	
	public void	RemoveBounds()
	{
		CameraBounds = null;
	}
	
	public void	RemovePath()
	{
		Path = new Transform[0];
	}
	
	private Vector3	GetDesiredPosition( Transform aTarget, float aZ )
	{
		Vector3 position = new Vector3( aTarget.position.x - TargetOffset.x, aTarget.position.y - TargetOffset.y, aZ );
		position = KeepOnPath( position );
		return( KeepInBounds( position ) );
	}
	
	private Vector3	KeepOnPath( Vector3 aPosition )
	{
		if( Path.Length == 0 )
		{
			return( aPosition );
		}
		
		Vector2 point = aPosition;
		Vector2 closest = Path[0].position;
		for( int i = 0; i < Path.Length - 1; i++ )
		{
			Vector2 start = Path[i].position;
			Vector2 segment = (Vector2)Path[i + 1].position - start;
			float length = segment.sqrMagnitude;
			float t = ( length > 0.0f ) ? Mathf.Clamp01( Vector2.Dot( point - start, segment ) / length ) : 0.0f;
			Vector2 candidate = start + segment * t;
			if( Vector2.Distance( point, candidate ) < Vector2.Distance( point, closest ) )
			{
				closest = candidate;
			}
		}
		return( new Vector3( closest.x, closest.y, aPosition.z ) );
	}
	
	/// <summary>
	/// A pair of opposite sides closer together than the view centres the view between them.
	/// </summary>
	private Vector3	KeepInBounds( Vector3 aPosition )
	{
		if( CameraBounds == null )
		{
			return( aPosition );
		}
		
		float halfWidth = CameraWidth / 2.0f;
		float halfHeight = CameraHeight / 2.0f;
		
		if( CameraBounds.IsEastBoundary && CameraBounds.IsWestBoundary && CameraBounds.Width < CameraWidth )
		{
			aPosition.x = ( CameraBounds.XMin + CameraBounds.XMax ) / 2.0f;
		}
		else
		{
			if( CameraBounds.IsEastBoundary )
			{ aPosition.x = Mathf.Min( aPosition.x, CameraBounds.XMax - halfWidth ); }
			if( CameraBounds.IsWestBoundary )
			{ aPosition.x = Mathf.Max( aPosition.x, CameraBounds.XMin + halfWidth ); }
		}
		
		if( CameraBounds.IsNorthBoundary && CameraBounds.IsSouthBoundary && CameraBounds.Height < CameraHeight )
		{
			aPosition.y = ( CameraBounds.YMin + CameraBounds.YMax ) / 2.0f;
		}
		else
		{
			if( CameraBounds.IsNorthBoundary )
			{ aPosition.y = Mathf.Min( aPosition.y, CameraBounds.YMax - halfHeight ); }
			if( CameraBounds.IsSouthBoundary )
			{ aPosition.y = Mathf.Max( aPosition.y, CameraBounds.YMin + halfHeight ); }
		}
		return( aPosition );
	}
	#endregion
	
	#region Effects
	/// <summary>
	/// A stronger shake replaces a weaker one still running; a weaker one is lost in it.
	/// </summary>
	public void	Shake( float aIntensity )
	{
		_shakeIntensity = Mathf.Max( _shakeIntensity, aIntensity );
	}
	
	/// <summary>
	/// Eases back to the zoom the camera started with.
	/// </summary>
	public void	SetDefaultZoom()
	{
		_desiredZoom = _defaultZoom;
	}
	
	public void	HardSetZoom( float aZoom )
	{
		_desiredZoom = aZoom;
		Camera.orthographicSize = aZoom;
		_frustrumPlanes = null;
	}
	
	public void	SetLightColor( Color aColor )
	{
		if( LightMask != null )
		{
			LightMask.color = aColor;
		}
	}
	
	/// <summary>
	/// Replaces the particle that rides with the camera; a null prefab just removes the old one.
	/// </summary>
	public void	SetWorldParticle( GameObject aParticlePrefab, Vector3 aOffset )
	{
		if( _worldParticle != null )
		{
			Destroy( _worldParticle );
			_worldParticle = null;
		}
		if( aParticlePrefab == null )
		{
			return;
		}
		
		_worldParticle = (GameObject)Instantiate( aParticlePrefab, transform.position + aOffset, aParticlePrefab.transform.rotation );
		_worldParticle.transform.parent = transform;
	}
	#endregion
}
