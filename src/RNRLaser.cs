/*
 * Controls a beam that widens over a warm-up period, stops at the first surface in front of it,
 * and only turns its damaging collider on once fully powered. Fire and EndFire just set a power
 * direction. Update moves _fireTimer up or down with that direction, sizes the sprite and collider
 * through DetermineLength and ResizeLaser, and toggles the damaging state through ActivateLaser
 * and DeactivateLaser. In auto-fire mode FixedUpdate calls DetermineLOS, which powers the beam up
 * or down depending on whether the player stands inside a band across the beam's origin.
 */
using UnityEngine;
using System.Linq;

public class RNRLaser : MonoBehaviour 
{
	public exSprite BeamSprite;
	public float MinLength = 0.1f;
	public float MaxLength = 50.0f;
	public float MaxWidth = 0.5f;
	public float WarmUpLength = 1.0f;
	public float ScanWidth = 1.5f;
	public float ContactOffset = 50.0f;
	public Transform ContactParticle;
	public RNRContactDamage Damage;
	public bool IsAutoFire = false;
	public LayerMask StopLayers;
	public AudioSource LaserAudio;
	
	private BoxCollider _boxCollider;
	private float _fireTimer = 0.0f;
	
	/// <summary>
	/// True only while the collider is on, which ActivateLaser enables once the beam reaches full
	/// width.
	/// </summary>
	public bool IsLaserActive
	{
		get
		{
			return _boxCollider.enabled;
		}
	}
	
	public bool IsLaserOn
	{
		get
		{
			return BeamSprite.enabled;
		}
	}

	public Vector3 UpperScanLimit
	{
		get
		{
			return transform.position + transform.up * ScanWidth;
		}
	}

	public Vector3 LowerScanLimit
	{
		get
		{
			return transform.position - transform.up * ScanWidth;
		}
	}

	/// <summary>
	/// Positive after Fire until EndFire; Update sets the direction back to zero once the beam has
	/// fully powered down.
	/// </summary>
	public bool IsPoweringUp
	{
		get
		{
			return _powerDirection > 0;
		}
	}
	
	private int _powerDirection = 0;
	private Transform _transform;
	
	void Start () 
	{
		_boxCollider = GetComponent<BoxCollider>();
		_transform = transform;
		// ResizeLaser with zero width hides the sprite, so the beam starts off and without an
		// active collider until Fire is called.
		DeactivateLaser();
		ResizeLaser(0, 1);
	}
	
	public void Fire(Vector3 aDirection)
	{
		_transform.rotation = RNRHelper.GetZRotation(aDirection);
		Fire();
	}
	
	[RNRMessengable]
	public void Fire()
	{
		_powerDirection = 1;
	}
	
	[RNRMessengable]
	public void EndFire()
	{
		_powerDirection = -1;
	}
	
	private void Update()
	{
		float length = DetermineLength();
			
		// Width scales with warm-up progress: with WarmUpLength 1 and MaxWidth 0.5, half a second
		// of powering up gives a width of 0.25.
		ResizeLaser((_fireTimer / WarmUpLength) * MaxWidth, length);
		
		// Once the beam is fully powered down, the direction is cleared and the rest of this frame
		// is skipped.
		if(_fireTimer <= 0.0f && _powerDirection < 0) 
		{
			_powerDirection = 0;
			return;
		}
		
		if(_fireTimer >= WarmUpLength)
		{
			ActivateLaser();
		}
		else if(_fireTimer <= WarmUpLength)
		{
			DeactivateLaser();
		}		
		
		if(IsLaserActive && LaserAudio != null)
		{
			// Places the sound along the beam at the player's distance, capped at the beam length.
			float laserLength = Mathf.Min(Vector2.Distance(GlobalData.Player.VisualCenter.position, _transform.position), length);
			LaserAudio.transform.position = _transform.position + _transform.right * laserLength;
			LaserAudio.volume = RNRSaveDataHandler.GetSFXVolume();
		}	
		
		// The timer is clamped to 0..WarmUpLength, so a direction of zero holds the current width.
		_fireTimer = Mathf.Clamp(_fireTimer + Time.deltaTime * _powerDirection, 0, WarmUpLength);
	}
	
	private void ActivateLaser()
	{
		// The enabled check makes each call act only on an actual off-to-on change, so sound and
		// particles start once per activation.
		if(_boxCollider.enabled) return;
		
		ContactParticle.gameObject.SetActive(true);
		_boxCollider.enabled = true;

		Damage.ClearDamagedObjects();

		if(LaserAudio != null)
		{
			LaserAudio.Play();
			LaserAudio.volume = RNRSaveDataHandler.GetSFXVolume();
		}
	}
	
	private void DeactivateLaser()
	{
		if(!_boxCollider.enabled) return;
		
		_boxCollider.enabled = false;
		ContactParticle.gameObject.SetActive(false);
		Damage.ClearDamagedObjects();
		
		if(LaserAudio != null)
		{
			LaserAudio.Stop();			
		}
	}
	
	private void FixedUpdate()
	{
		if(IsAutoFire)
		{
			DetermineLOS();
		}
	}
	
	private void DetermineLOS()
	{
		// Each value is +1 when the player is on the positive transform.up side of a scan limit
		// and -1 otherwise; the player is in the band when below the upper limit and above the
		// lower one.
		float upperDot = Vector3.Dot(GlobalData.Player.VisualCenter.position - UpperScanLimit, transform.up) > 0 ? 1 : -1;
		float lowerDot = Vector3.Dot(GlobalData.Player.VisualCenter.position - LowerScanLimit, transform.up) > 0 ? 1 : -1;
		//determine if the player is in between the upper and lower dot procuts
		if(upperDot < 0 && lowerDot > 0)
		{	
			Vector3 dirToPlayer = GlobalData.Player.VisualCenter.position - _transform.position;
			
			RaycastHit hit;		
			bool fireLaser = false;
			
			// A hit on anything not tagged Shield neither fires nor ends fire, so the beam keeps
			// its current power direction.
			if(Physics.Raycast(_transform.position, dirToPlayer, out hit, MaxLength, StopLayers.value ))
			{
				if(hit.transform.tag == "Shield")
				{
					fireLaser = true;
				}
			}
			else
			{
				fireLaser = true;
			}
			
			if(fireLaser)
			{
				Fire();
			}
		}
		else
		{
			EndFire();
		}
	}
	
	private float DetermineLength()
	{
		float length = MaxLength;
		RaycastHit hit;
		
		// With no hit the beam stays at MaxLength and the contact particle's rotation is reset.
		if(Physics.Raycast(_transform.position, _transform.right, out hit, MaxLength, StopLayers.value))
		{
			length = (hit.point - _transform.position).magnitude;
			ContactParticle.transform.rotation = RNRHelper.GetZRotation(-hit.normal);
		}
		else
		{
			ContactParticle.transform.rotation = Quaternion.identity;
		}
		return length;
	}
	
	private void ResizeLaser(float aWidth, float aLength)
	{
		// A zero width or length hides the sprite without touching the collider or the contact
		// particle.
		if(aWidth == 0 || aLength == 0)
		{
			if(BeamSprite.enabled) 
			{
				BeamSprite.enabled = false;
			}
			
			return;
		}
				
		float length = aLength / BeamSprite.width * 1.0f / BeamSprite.transform.localScale.x;
		float width = aWidth / BeamSprite.height * 1.0f / BeamSprite.transform.localScale.y;
		BeamSprite.scale = new Vector2(length, width);
		_boxCollider.size = new Vector3(aLength, aWidth, 5);

		// Centering the collider at half the length makes it span from the laser's origin out
		// along its local x axis.
		_boxCollider.center = new Vector3(aLength / 2, 0, 0);
		ContactParticle.position = _transform.position + _transform.right * aLength - Vector3.forward * ContactOffset;
		
		if(!BeamSprite.enabled) 
		{
			BeamSprite.enabled = true;
		}
		else 
		{
			BeamSprite.Commit();
		}
	}
	
	private void OnDrawGizmos()
	{
		if(IsAutoFire)
		{			
			Gizmos.DrawSphere(UpperScanLimit, 0.1f);
			Gizmos.DrawSphere(LowerScanLimit, 0.1f);			
		}
	}
}
