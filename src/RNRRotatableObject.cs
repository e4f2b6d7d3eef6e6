/*
 * Turns the object in 45-degree steps while the player keeps interacting. UpdateRotateHandling
 * waits RotatePressDelay, then calls IncrementRotation to set new start and target angles.
 * FixedUpdate interpolates the Z rotation between them over RotateInterval, and no further step
 * starts until that finishes.
 */
using UnityEngine;

public class RNRRotatableObject : RNRInteractableObject
{	
	public EventsDelegatesAndEnums.ComplexDirection StartDirection = EventsDelegatesAndEnums.ComplexDirection.North;
	
	public float RotatePressDelay = 0.25f;
	public float RotateInterval = 0.5f;
	public AudioClip TurnSound = null;
	
	private float _rotatePressTimer = 0.0f;
	private float _rotateTimer = 0.0f;
	private float _startRotateAngle = 0.0f;
	private float _desiredRotateAngle = 0.0f;
	private Transform _transform = null;
	
	protected override void Start()
	{
		base.Start();
		InteractionBegin += BeginRotateHandling;
		InteractionUpdate += UpdateRotateHandling;
		// Starting past RotateInterval keeps FixedUpdate idle until the first step.
		_rotateTimer = RotateInterval*2.0f;
		_transform = transform;
		dw = GetComponent<RNRSoundFX>();
		Vector3 typicalDirection = RNRHelper.ComplexDirectionToXYVector(StartDirection);
		_startRotateAngle = UnityHelper.Vector2ToAngle(typicalDirection);
		_desiredRotateAngle = _startRotateAngle;
		_transform.rotation = RNRHelper.GetZRotation(typicalDirection);
	}
	
	private void BeginRotateHandling()
	{
		_rotatePressTimer = 0.0f;
	}
	
	private void UpdateRotateHandling()
	{
		// Held input waits until the current turn animation has finished.
		if(_rotateTimer < RotateInterval)
		{
			return;
		}
		
		if(_rotatePressTimer > RotatePressDelay)
		{
			IncrementRotation();
		}
		else
		{
			_rotatePressTimer += Time.deltaTime;
		}
	}
	
	private void IncrementRotation()
	{
		_startRotateAngle = _desiredRotateAngle;
		_desiredRotateAngle += 45.0f;
		// Wrap-around: 315 going to 360 becomes start -45 and target 0, so the turn still moves
		// forward by 45 degrees instead of spinning back 315.
		if(_desiredRotateAngle >= 360.0f)
		{
			_desiredRotateAngle = 0.0f;
			_startRotateAngle = -45.0f;
		}
		_rotateTimer = 0.0f;
		_rotatePressTimer = 0.0f;
		if(TurnSound != null && dw != null)
		dw.PlaySFX(TurnSound);
	}
	
	private void FixedUpdate()
	{
		if(_rotateTimer < RotateInterval)
		{
			_rotateTimer += Time.deltaTime;
			// Clamped so the last physics step lands exactly on the target angle.
			float factor = Mathf.Min(1.0f, _rotateTimer/RotateInterval);
			float newAngle = _startRotateAngle + (_desiredRotateAngle - _startRotateAngle)*factor;
			_transform.rotation = RNRHelper.GetZRotation(UnityHelper.AngleToXYVector(newAngle));
		}
	}
}
