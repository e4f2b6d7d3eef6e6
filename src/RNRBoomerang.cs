/*
 * Flies a thrown projectile away from the player, then back and forth through the player's visual
 * center until it comes near the player again and hides itself. Throw places and aims it, Update
 * steps it toward _targetPosition, and CalculateNextLeg retargets it through the player at a new
 * speed for each leg. Wall hits and KnockBackBoomerang also start a new leg. Its particle effect
 * and damage type follow the player's slot A item, refreshed on each throw and whenever slot A
 * changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class RNRBoomerang : MonoBehaviour
{
	public float ThrowDistance = 100;
	public float Speed1 = 50;
	public float Speed2 = 60;
	public float Speed3 = 70;
	public float SpeedReturn = 100;
	public float ReachedDistance = 0.25f;
	private Vector3 _targetPosition = Vector3.zero;
	public ParticleSystem ParticleFire;
	public ParticleSystem ParticleIce;
	public ParticleSystem ParticleShadow;
	public ParticleSystem ParticleLightning;
	public RNRContactDamage Damage;
	
	private Transform _transform;
	private bool _isInitialized;
	/// <summary>
	/// Zero on the outward leg; the end checks in Update and OnTriggerEnter only apply once it is
	/// above zero.
	/// </summary>
	private int _legCount;
	private float _currentSpeed;
	/// <summary>
	/// Colliders already damaged on the current leg; cleared at each new leg, so an enemy can be
	/// hit once per leg.
	/// </summary>
	private List<Collider> _affectedObjects = new List<Collider>();
	private RNRLayerElement _layerElement;
	
	public void Throw(Vector3 aDirection)
	{
		Initialize();
		
		// Starts at the edge of the player's radius along the throw direction, so the first leg
		// begins outside the player.
		Vector3 vStartPosition = GlobalData.Player.VisualCenter.position + aDirection.normalized * GlobalData.Player.Radius;
		transform.position = vStartPosition;
		
		GlobalData.Player.ForceSetFacingDirection(aDirection);
		GlobalData.Player.SetAnimationState("Slash Forward");
		
		_targetPosition = vStartPosition + aDirection.normalized * ThrowDistance;
		_legCount = 0;
		_currentSpeed = Speed1;
		
		gameObject.SetActive(true);
		
		UpdateParticleEffect();
		// The handler stays attached until UnsubscribeEvents or OnDestroy removes it, so it can
		// fire while the boomerang is inactive or destroyed, which ChangeParticleEffect checks
		// for.
		GlobalData.Player.Inventory.SlotASelected += ChangeParticleEffect;
		
		if(_layerElement == null)
		{
			_layerElement = GetComponent<RNRLayerElement>();
		}
		
		// Re-registers the element on the layer the player is on at throw time.
		RNRLayerManager.RemoveElementFromLayer(_layerElement);
		RNRLayerManager.AddToManager(_layerElement, GlobalData.Player.CurrentLayer);
	}
	
	private void ChangeParticleEffect(INVUsableItem aItem)
	{
		// Unity's overloaded null check is true for a destroyed component, so a stale subscription
		// does nothing.
		if(this != null && gameObject.activeSelf)
		{
			UpdateParticleEffect();
		}
	}
	
	public void Initialize()
	{
		if(_isInitialized)
		{
			return;
		}
		
		ParticleFire.Stop();
		ParticleIce.Stop();
		ParticleShadow.Stop();
		ParticleLightning.Stop();
		
		_transform = transform;
		
		_isInitialized = true;
	}
	
	private void Start()
	{
		Initialize();
	}
	
	/// <summary>
	/// The end check runs before any movement: after the outward leg, coming within ReachedDistance
	/// plus the player radius of the player hides the object, comparing x and y only. Otherwise it
	/// moves toward the target, or starts a new leg once within ReachedDistance of it, so a frame
	/// that reaches a target does not move.
	/// </summary>
	private void Update()
	{
		// Check for end
		if(_legCount > 0 &&
			Vector2.Distance((Vector2)GlobalData.Player.VisualCenter.position, (Vector2)transform.position) < ReachedDistance + GlobalData.Player.Radius)
		{
			gameObject.SetActive(false);
			return;
		}
		
		Vector3 vDirection = _targetPosition - transform.position;
		Vector3 vMovement = vDirection.normalized * _currentSpeed * Time.deltaTime;
		
		if(Vector2.Distance(transform.position, _targetPosition) < ReachedDistance)
		{
			CalculateNextLeg();
		}
		else
		{
			_transform.position += vMovement;
		}
	}
	
	private void UpdateParticleEffect()
	{
		// Turn off old one
		if(ParticleFire.isPlaying)
		{
			ParticleFire.Stop();
			ParticleFire.Clear();
		}
		if(ParticleIce.isPlaying)
		{
			ParticleIce.Stop();
			ParticleIce.Clear();
		}
		if(ParticleShadow.isPlaying)
		{
			ParticleShadow.Stop();
			ParticleShadow.Clear();
		}
		if(ParticleLightning.isPlaying)
		{
			ParticleLightning.Stop();
			ParticleLightning.Clear();
		}
		
		// Equip new one
		
		if(GlobalData.Player.Inventory.SlotAItem == null) { return; }
		
		// Any name other than the three listed gets the lightning effect and Light damage; an
		// empty slot leaves no effect playing and keeps the previous damage type.
		string vName = GlobalData.Player.Inventory.SlotAItem.Name;
		
		
		if(vName == "Fireball")
		{
			ParticleFire.Play();
			Damage.DamageInfo.DamageType = EventsDelegatesAndEnums.DamageType.Fire;
		}
		else if(vName == "Ice Shot")
		{
			ParticleIce.Play();
			Damage.DamageInfo.DamageType = EventsDelegatesAndEnums.DamageType.Ice;
		}
		else if(vName == "Black Blade")
		{
			ParticleShadow.Play();
			Damage.DamageInfo.DamageType = EventsDelegatesAndEnums.DamageType.Shadow;
		}
		else
		{
			ParticleLightning.Play();
			Damage.DamageInfo.DamageType = EventsDelegatesAndEnums.DamageType.Light;
		}
	}
	
	/// <summary>
	/// Leg 1 uses Speed2, leg 2 Speed3, and leg 3 and later SpeedReturn. The new target lies
	/// ThrowDistance past the player's center, on the side away from the boomerang, so the path
	/// crosses the player, where Update's end check stops it: boomerang at (100,0), player at (0,0)
	/// and ThrowDistance 100 give a target of (-100,0).
	/// </summary>
	private void CalculateNextLeg()
	{
		_legCount++;
		
		if(_legCount > 2)
		{
			_currentSpeed = SpeedReturn;
		}
		else if(_legCount > 1)
		{
			_currentSpeed = Speed3;
		}
		else
		{
			_currentSpeed = Speed2;
		}
		
		Vector3 vDirection = GlobalData.Player.VisualCenter.position - _transform.position;
		_targetPosition = GlobalData.Player.VisualCenter.position + vDirection.normalized * ThrowDistance;
		
		_affectedObjects.Clear();
	}
	
	/// <summary>
	/// Touching the player only ends the throw after the first leg; WorldBlock hits turn it back as
	/// if the target had been reached.
	/// </summary>
	private void OnTriggerEnter(Collider aOther)
	{
		if(aOther.CompareTag("Player") && _legCount > 0)
		{
			gameObject.SetActive(false);
		}
		else if(aOther.tag == "Enemy" || aOther.tag == "Boss")
		{
			AffectObject(aOther);
		}
		else if(aOther.tag == "WorldBlock")
		{
			CalculateNextLeg();
		}
	}
	
	private void AffectObject(Collider aOther)
	{
		if(_affectedObjects.Contains(aOther)) { return; }
		
		// apply damage
		Damage.DamageObject(aOther.gameObject);
		
		_affectedObjects.Add(aOther);
	}
	
	private void OnDestroy()
	{
		if(GlobalData.Player != null && GlobalData.Player.Inventory != null)
		{
			GlobalData.Player.Inventory.SlotASelected -= ChangeParticleEffect;
		}
	}
	
	public void UnsubscribeEvents()
	{
		GlobalData.Player.Inventory.SlotASelected -= ChangeParticleEffect;
	}
	
	public void KnockBackBoomerang(Vector3 aDirection)
	{
		CalculateNextLeg();
		// Replaces the target CalculateNextLeg just chose, sending the boomerang ThrowDistance
		// from the player's center along aDirection while keeping the new leg count and speed.
		_targetPosition = GlobalData.Player.VisualCenter.position + aDirection.normalized * ThrowDistance;
	}
}
