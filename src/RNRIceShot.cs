/*
 * Runs an ice shot that damages objects along its right axis with a centre capsule cast and two
 * thinner side casts angled by SideAngleOffset, all growing in length until GrowLength. At Start
 * it plays its animation, sets sprite depth by whether it sits above the player's visual centre,
 * damages what already overlaps it, and subscribes to charge mana once. FixedUpdate interrupts it
 * while the player jumps down or uses a spell in slot B, ends it after LifeTime, and while
 * parented holds its local position and the player's facing until DetachDelay, when it detaches
 * and clears the player's reference to it.
 */
using System.Collections.Generic;
using UnityEngine;

public class RNRIceShot : MonoBehaviour 
{
	public exSprite Sprite;
	public RNRContactDamage ContactDamage; 
	public float    DetachDelay    = 0.5f;
	public float    LifeTime       = 0.63f;
	public float    GrowLength     = 1.5f;
	public float    Depth          = 1.0f;
	public float    RadiusCenter   = 1.0f;
	public float    RadiusSide     = 0.1f; 
	public float    SideAngleOffset = 30.0f; 
	public float    CenterLengthStart = 0.1f;
	public float    CenterLengthEnd   = 1.0f;
	public float    SideLengthStart = 0.01f;
	public float    SideLengthEnd   = 0.1f;
	public float	ZOffsetAbove = 0.01f;
	public float    ZOffsetBelow = 0.01f;
	public LayerMask ContactLayers;
	public int      ManaCost  = 1;
	
	public AudioClip ShootSFX; 
	
	private float   _timer; 
	
	// Private vars
	private string  _animName        = string.Empty; 
	private Vector3 _localPosition   = Vector3.zero;
	private bool    _manaSpent;
	private bool    _isCheckContacts = true;
	private RNRSoundFX _soundFX;
	
	public float    LengthCenter
	{
		get
		{
			// Linear growth clamped at the end value: start 0.1, end 1.0, GrowLength 1.5 and timer
			// 0.75 give 0.1 + 0.9 * 0.5 = 0.55.
			return CenterLengthStart + (CenterLengthEnd - CenterLengthStart)*Mathf.Min(_timer/GrowLength, 1.0f); 
		}
	}
	
	public float    LengthSide
	{
		get
		{
			return SideLengthStart + (SideLengthEnd - SideLengthStart)*Mathf.Min(_timer/GrowLength, 1.0f); 
		}
	}
	
	public string   AnimName
	{
		get{ return _animName; }
		set{ _animName = value; }
	}
	
	private void Start()
	{
		_soundFX = GetComponent<RNRSoundFX>(); 
		
		Sprite.spanim.Play(_animName); 
		
		// The sprite's z offset depends on whether the shot is above or below the player's visual
		// centre in y.
		Sprite.transform.localPosition = new Vector3(0.0f, 0.0f,
			(transform.position.y > GlobalData.Player.VisualCenter.position.y) ? ZOffsetAbove : ZOffsetBelow); 
		
		_localPosition = transform.localPosition; 
		
		_timer = 0.0f; 
		
		ContactDamage.DamageApplied += SpendPlayerMana;
		
		// Capsule casts don't report colliders already overlapping at their start, so objects
		// touching the shot at spawn are damaged here directly.
		Collider[] cols  = Physics.OverlapSphere(transform.position, RadiusCenter, (int)ContactLayers); 
		
		for(int i = 0; i < cols.Length; i++)
		{
			ContactDamage.DamageObject(cols[i].gameObject); 	
		}
		
		cols = Physics.OverlapSphere(transform.position, RadiusSide, (int)ContactLayers);
		
		for(int i = 0; i < cols.Length; i++)
		{
			ContactDamage.DamageObject(cols[i].gameObject); 	
		}
		
		if(ShootSFX != null)
		{
			_soundFX.PlaySFX(ShootSFX); 
		}
	}
	
	private void SpendPlayerMana()
	{
		// Mana is charged at most once per shot, and only when an enemy or boss is among the
		// contained objects.
		if(_manaSpent) return; 
		
		for(int i = 0; i < ContactDamage.ContainedObjects.Count; i++)
		{
			GameObject go = ContactDamage.ContainedObjects[i]; 
			
			if(go.tag == "Enemy" || go.tag == "Boss")
			{
				GlobalData.Player.SpendMana(ManaCost); 
				_manaSpent = true; 
				return; 
			}
		}
	}
	
	private void FixedUpdate()
	{
		if((RNRJumpDownTrigger.ActiveTrigger != null && RNRJumpDownTrigger.ActiveTrigger.IsJumping) ||
		   (GlobalData.Player != null &&  GlobalData.Player.Inventory.IsSlotBUse && 
			GlobalData.Player.Inventory.SlotBItem is INVSpell) )
		{
			InterruptIceShot(); 
			return; 
		}
		
		if(_timer > LifeTime)
		{
			EndIceShot(); 
			return;
		}
		
		DetermineContact(); 
		
		// While attached to the player it keeps its spawn local position and turns the player to
		// face along the shot.
		if(transform.parent != null)
		{
			GlobalData.Player.SetDesiredFacingDirection(transform.right); 
			transform.localPosition = _localPosition; 
			
			if(_timer > DetachDelay)
			{
				transform.parent = null; 
				GlobalData.Player.IceShot = null; 
			}
		}
			
		_timer += Time.deltaTime; 
	}
	
	private void DetermineContact()
	{
		if(!_isCheckContacts) return; 
		
		// The capsule's two ends sit Depth/2 in front of and behind the shot along z, so the casts
		// cover a band of depth around it.
		Vector3 posC1 =  transform.position - Vector3.forward*Depth/2.0f; 
		Vector3 posC2 =  posC1 + Vector3.forward*Depth; 
		
		float angle = UnityHelper.Vector2ToAngle(transform.right); 
		
		List<RaycastHit> hits = new List<RaycastHit>(); 
		hits.AddRange(Physics.CapsuleCastAll(posC1, posC2, RadiusCenter, transform.right, LengthCenter, ContactLayers.value)); 
		hits.AddRange(Physics.CapsuleCastAll(posC1, posC2, RadiusSide, UnityHelper.AngleToXYVector(angle + SideAngleOffset), LengthSide, ContactLayers.value));
		hits.AddRange(Physics.CapsuleCastAll(posC1, posC2, RadiusSide, UnityHelper.AngleToXYVector(angle - SideAngleOffset), LengthSide, ContactLayers.value));

		for(int i = 0; i < hits.Count; i++)
		{
			RaycastHit hit = hits[i]; 
			
			ContactDamage.DamageObject(hit.transform.gameObject); 
		}
		
		// Casting stops for good once the shot has finished growing.
		if(_timer > GrowLength)
			_isCheckContacts = false; 
	}
	
	public void EndIceShot()
	{
		GlobalData.Player.SetAnimationState("Shoot Out");
		
		Destroy(gameObject);
	}
	
	/// <summary>
	/// Disabling first keeps FixedUpdate from running again before the deferred destroy takes
	/// effect, and skips the animation change EndIceShot makes.
	/// </summary>
	public void InterruptIceShot()
	{
		enabled = false; 
		
		Destroy(gameObject); 
	}
	
	private void OnDrawGizmos()
	{
		if(!Application.isPlaying)
			return; 
		
		// Draws the centre capsule's start and end spheres at the current grown length in play
		// mode.
		Vector3 posC1 = transform.position - Vector3.forward*Depth/2.0f; 
		Vector3 posC2 = posC1 + Vector3.forward*Depth; 
		
		Vector3 posIC1 = posC1 + transform.right * LengthCenter; 
		Vector3 posIC2 = posC2 + transform.right * LengthCenter; 
		
		Gizmos.DrawWireSphere(posC1, RadiusCenter); 
		Gizmos.DrawWireSphere(posC2, RadiusCenter); 
		Gizmos.DrawWireSphere(posIC1, RadiusCenter); 
		Gizmos.DrawWireSphere(posIC2, RadiusCenter); 
	}
}
