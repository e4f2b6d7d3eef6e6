/*
 * Moves a short beam segment along its local right from its start position to an end point, then
 * destroys itself. The segment shrinks at both ends so it never extends past either point. The end
 * comes from SetEndPoint if that is called before Start, otherwise from a raycast of up to
 * MaxDistance. After wall contact, or always for a throne laser, a detached ContactSpawn object is
 * placed at the end point. Wall triggers can also hand the beam once to a bounce handler found up
 * the hierarchy.
 */
using UnityEngine;

public class RNRTravellingLaser : MonoBehaviour 
{
	public exSprite BeamSprite;
	public float Width = 0.25f;
	public float Length = 2.5f;
	public float Depth = 3.0f;
	public float MaxDistance = 25.0f;
	public float Speed = 4.0f;
	public LayerMask ContactLayers;
	public GameObject ContactSpawn;
	public float ContactForwardOffset = 2.0f;
	public Vector3 End 
	{
		get
		{
			return _end;
		}
	}
	public bool IsMatchRotation = false;
	public bool IsThroneLaser = false;

	private Transform _transform;
	private BoxCollider _boxCollider;
	private Vector3 _start = Vector3.zero;
	private Vector3 _end = Vector3.zero;
	private float _totalLength = 0;
	private RNRBouncingLaserHandler _bounceHandler;
	private bool _hasSpawnedContact = false;
	private bool _hasBounced = false;
	private bool _hasContactedWall = false;
		
	void Start ()
	{
		_transform = transform;
		_boxCollider = GetComponent<BoxCollider>();
		_start = transform.position;	
		_bounceHandler = UnityHelper.GetComponentUpward<RNRBouncingLaserHandler>(transform);
		
		// A zero end means none was set, so the raycast picks it.
		if(_end == Vector3.zero)
		{
			RaycastHit hit;
			
			if(Physics.Raycast(_start, _transform.right, out hit, MaxDistance, ContactLayers.value))
			{
				_end = hit.point;
			}
			else
			{
				_end = _start + _transform.right * MaxDistance;
			}
		}
		
		BeamSprite.scale = new Vector2(0, Width / (BeamSprite.height * 0.01f));
		_boxCollider.size = new Vector3(0, Width, Depth);
		// Computed once here, so an end set after Start changes the shrink and contact point but
		// not when the laser is destroyed.
		_totalLength = Vector2.Distance(_start, _end);
		BeamSprite.enabled = false;
		ContactSpawn.SetActive(false);
	}
	
	void Update () 
	{
		// Destroys the laser and its contact object once it has travelled past the start-to-end
		// distance.
		if(Vector2.Distance(_start, _transform.position) > _totalLength)
		{	
			if(ContactSpawn != null)
			{
				Destroy(ContactSpawn);
			}
			Destroy(gameObject);
			return;
		}
		
		UpdateLaserSize();
		
		// This reads as: ContactSpawn exists, has not been spawned yet, and either a wall was
		// touched or this is a throne laser.
		if(ContactSpawn != null && !_hasSpawnedContact && _hasContactedWall || ContactSpawn != null && !_hasSpawnedContact && IsThroneLaser)
		{		
			if(Vector2.Distance(_transform.position, _end) < Length / 2.0f)
			{
				ContactSpawn.SetActive(true);				
				// Unparenting keeps the contact object in place while the laser moves on;
				// OnDestroy and the end-of-travel check remove it.
				ContactSpawn.transform.parent = null;
				ContactSpawn.transform.position = _end + Vector3.back * ContactForwardOffset;
				RaycastHit hit;

				if(Physics.Raycast(transform.position, transform.right, out hit, 10, ContactLayers.value))
				{
					ContactSpawn.transform.rotation = RNRHelper.GetZRotation(-hit.normal);
				}
				
				_hasSpawnedContact = true;
			}					
		}
		
		_transform.position += _transform.right * Speed * Time.deltaTime;
	}
	
	private void UpdateLaserSize()
	{
		float startDistance = Vector2.Distance(_transform.position, _start) * 2.0f;
		float endDistance = Vector2.Distance(_transform.position, _end) * 2.0f;
		// Doubling the distance keeps both ends of the centered segment between start and end.
		// With Length 2.5 and the laser 0.5 from its start, the segment is 1.0 long and its back
		// end sits on the start.
		float length = Mathf.Min(startDistance, endDistance, Length);		
		BeamSprite.scale = new Vector2(length / (BeamSprite.width * 0.01f), BeamSprite.scale.y);
		_boxCollider.size = new Vector3(length, Width, Depth);
		
		if(!BeamSprite.enabled)
		{
			BeamSprite.enabled = true;
		}
	}
	
	public void SetEndPoint(Vector3 aEnd)
	{
		_end = aEnd;
	}
	
	private void OnTriggerEnter(Collider aOther)
	{
		if(aOther.CompareTag("WorldBlock"))
		{
			if(_bounceHandler != null && !_hasBounced)
			{
				// Only a successful bounce sets _hasBounced, so later wall contacts keep trying
				// until one succeeds; the wall flag is set regardless.
				_hasBounced = _bounceHandler.BounceLaser(this, aOther);
			}
			_hasContactedWall = true;

		}
	}
	
	void OnDestroy()
	{
		if(ContactSpawn != null)
		{
			Destroy(ContactSpawn);
		}
	}
	
	
}
