using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Marks an object that the Lightning ability can chain to. While an arc is attached, every
/// DamageInterval it raises LightningEffect and then, if the object has health, deals the arc's
/// damage to it.
/// </summary>
public class RNRLightningInteractable : MonoBehaviour
{
	private static List<RNRLightningInteractable> _interactables = new List<RNRLightningInteractable>();

	public bool IsAttachable = true;
	public bool IsConductor = true;
	public float DamageInterval = 0.5f;

	private RNRHealthComponent _health;
	private RNRDamageInfo _damageInfo;
	private float _damageTimer;

	public event EventsDelegatesAndEnums.NotifyHandler LightningEffect;

	/// <summary>
	/// Every interactable that has woken and is not destroyed, active or not.
	/// </summary>
	public static List<RNRLightningInteractable> Interactables
	{
		get { return _interactables; }
	}

	public bool IsDamagable
	{
		get { return _health != null; }
	}

	public bool IsLightningAttached
	{
		get { return _damageInfo != null; }
	}

	/// <summary>
	/// Arcs end at the health component's centre when there is one, else at the object's origin.
	/// </summary>
	public Vector3 AttachPoint
	{
		get { return _health != null && _health.Center != null ? _health.Center.position : transform.position; }
	}

	private void Awake()
	{
		_health = GetComponent<RNRHealthComponent>();
		_interactables.Add(this);
	}

	private void OnDestroy()
	{
		_interactables.Remove(this);
	}

	private void OnDisable()
	{
		RemoveLightning();
	}

	/// <summary>
	/// The first tick comes on the next update, so an arc hits as soon as it connects.
	/// </summary>
	public void AttachLightning(RNRDamageInfo aDamageInfo)
	{
		_damageInfo = aDamageInfo;
		_damageTimer = DamageInterval;
	}

	public void RemoveLightning()
	{
		_damageInfo = null;
	}

	private void Update()
	{
		if (_damageInfo == null)
		{
			return;
		}

		_damageTimer += Time.deltaTime;
		if (_damageTimer < DamageInterval)
		{
			return;
		}

		_damageTimer = 0.0f;
		// Listeners run first, so damage they set on the arc applies to this tick.
		if (LightningEffect != null)
		{
			LightningEffect();
		}
		if (IsDamagable && _damageInfo != null)
		{
			_damageInfo.DamageObject(gameObject);
		}
	}
}
