/*
 * Moves a rigidbody by setting its velocity for knockback-style impulses, raising TakeControl and
 * then ReleaseControl once the body has slowed down. Push, pull and direct forces all end in a
 * velocity assignment and OnTakeControl. FixedUpdate watches the speed and releases control below
 * a threshold taken from the last impulse. Requested additive forces are stored separately, then
 * smoothed and damped each physics step and applied as velocity changes until they fade out.
 */
using UnityEngine;

public class RNRPhysicsHandler : MonoBehaviour {

	public Transform Origin;
	public float KnockbackForce = 10.0f;
	public float ReleasePercent = 0.1f;
	/// <summary>
	/// ReleasePercent of the last impulse's magnitude: an impulse of 20 with ReleasePercent 0.1
	/// releases below 2.
	/// </summary>
	private float _releaseMagnitude;
	public bool IsBladeKnockback;
	public float PlayerKnockback;
	private bool _isInControl;
	private Rigidbody _rigidBody;
	
	public event EventsDelegatesAndEnums.NotifyHandler TakeControl;
	public event EventsDelegatesAndEnums.NotifyHandler ReleaseControl;
	private Vector3 _previousAdditive = Vector3.zero;
	private Vector3 _additiveForce = Vector3.zero;
	
	private void Start()
	{
		_rigidBody = rigidbody;
		
		if(Origin == null)
		{
			Origin = transform;
		}
		
		_isInControl = false;
	}
	
	public void OnTakeControl()
	{
		if(TakeControl != null)
		{
			TakeControl();
		}
		
		_isInControl = true;
	}
	
	public void OnReleaseControl()
	{
		if(ReleaseControl != null)
		{
			ReleaseControl();
		}
		
		_isInControl = false;
	}
	
	private void FixedUpdate()
	{
		if(_isInControl)
		{
			if(_rigidBody.velocity.magnitude < _releaseMagnitude || _rigidBody.velocity.magnitude < 0.01f)
			{
				OnReleaseControl();
			}
		}
		
		// Moves the stored force a Time.deltaTime fraction of the way from last step's value, then
		// damps it by the rigidbody drag. With previous 0, stored 10, delta 0.02 and drag 0, a
		// force of 0.2 is applied and becomes the next previous value; later ApplyAdditiveForce
		// calls add to this smoothed value.
		if(_additiveForce != Vector3.zero)
		{
			// lerp for smoothing
			_additiveForce = _previousAdditive + (_additiveForce - _previousAdditive) * Time.deltaTime;
			_additiveForce -= _additiveForce * rigidbody.drag * Time.deltaTime;
			_rigidBody.AddForce(_additiveForce, ForceMode.VelocityChange);
			// Stop additive force if under threshold magnitude
			if(_additiveForce.magnitude < 0.05f)
			{
				_additiveForce = Vector3.zero;
			}
			
			_previousAdditive = _additiveForce;
		}
	}
	
	// Works for request based applied force.
	public void ApplyAdditiveForce(Vector3 aForce)
	{
		if(!enabled) { return; }
		
		_additiveForce += aForce;
	}
	
	// These create impulse forces.
	public void ApplyPushForce(Vector3 aCenter, float aStrength)
	{
		// Push runs from aCenter toward Origin, away from the center; pull swaps the ends.
		CalculateImpulse(aCenter, Origin.position, aStrength);
	}
	
	public void ApplyPushForce(Vector3 aCenter, float aRadius, float aMinStrength, float aMaxStrength)
	{
		CalculateImpulse(aCenter, Origin.position, aRadius, aMinStrength, aMaxStrength, true);
	}
	
	public void ApplyPullForce(Vector3 aCenter, float aStrength)
	{
		CalculateImpulse(Origin.position, aCenter, aStrength);
	}
	
	public void ApplyPullForce(Vector3 aCenter, float aRadius, float aMinStrength, float aMaxStrength)
	{
		CalculateImpulse(Origin.position, aCenter, aRadius, aMinStrength, aMaxStrength, false);
	}
	
	/// <summary>
	/// Push strength grows with distance: radius 4, distance 1 and max 10 give 2.5, and the max is
	/// reached at or beyond the radius, while pull gives 7.5 for the same input. Either is raised
	/// to aMinStrength. The player is left alone while teleporting, in a hole, on a ladder or
	/// dying.
	/// </summary>
	private void CalculateImpulse(Vector3 aStart, Vector3 aEnd, float aRadius, float aMinStrength, float aMaxStrength, bool aIsPush)
	{
		if(!enabled) { return; }
		
		if(CompareTag("Player"))
		{
			if(GlobalData.Player.IsTeleporting || 
				GlobalData.Player.CurrentAnimationState.Name.Contains("Teleport") ||
				GlobalData.Player.IsInHole || GlobalData.Player.IsInLadder || GlobalData.Player.IsDying)
			{
				return;
			}
		}
		
		float vStrength;
		if(aIsPush)
		{
			vStrength = Mathf.Clamp01((aEnd - aStart).magnitude / aRadius) * aMaxStrength;
		}
		else
		{
			// Pull strength is the scaled inverse of the ratio, so it shrinks with distance.
			vStrength = (1.0f - Mathf.Clamp01((aEnd - aStart).magnitude / aRadius)) * aMaxStrength;
		}
		
		if(vStrength < aMinStrength)
		{
			vStrength = aMinStrength;
		}
		
		CalculateImpulse(aStart, aEnd, vStrength);
	}
	
	/// <summary>
	/// The direction is not normalized, so speed is strength times distance: strength 2.5 gives
	/// speed 2.5 at distance 1 and 5 at distance 2. This overload has no enabled or player checks,
	/// so the two-argument ApplyPushForce and ApplyPullForce skip them.
	/// </summary>
	private void CalculateImpulse(Vector3 aStart, Vector3 aEnd, float aStrength)
	{
		Vector3 vImpulse = (aEnd - aStart) * aStrength;
		_releaseMagnitude = vImpulse.magnitude * ReleasePercent;
		
		_rigidBody.velocity = vImpulse;
		
		OnTakeControl();
	}
	
	public void ApplyForce(Vector3 aDirection, float aForce)
	{
		if(!enabled) { return; }
		
		if(rigidbody.isKinematic)
		{
			return;
		}
		
		if(CompareTag("Player"))
		{
			if(GlobalData.Player.IsTeleporting || GlobalData.Player.CurrentAnimationState.Name.Contains("Teleport"))
			{
				return;
			}
		}
		
		Vector3 vImpulseForce = aDirection.normalized * aForce;
		// The release threshold never drops below 0.1, so even a weak push hands control back.
		_releaseMagnitude = Mathf.Max(0.1f,vImpulseForce.magnitude * ReleasePercent);
		
		if(_rigidBody == null)
		{
			_rigidBody = rigidbody;
		}
		
		if(_rigidBody != null)
		{
			_rigidBody.velocity = vImpulseForce;
		}
		
		OnTakeControl();
	}
}
