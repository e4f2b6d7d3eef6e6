/*
 * Adds a priority and an optional cooldown to a behaviour; the cooldown restarts whenever the
 * behaviour completes or exits.
 */
using UnityEngine;

public class RNRActivateBehavior : RNRAIBehavior
{
	public bool HasCooldown;
	
	public int Priority = 1;
	
	public float MaxCooldown = 5.0f;
	public float MinCooldown = 1.0f;
	private float _cooldown;
	private float _cooldownTimer;
	
	public bool IsReady
	{
		get
		{
			return (HasCooldown ? _cooldownTimer >= _cooldown : true);
		}
	}
	
	protected override void Start ()
	{
		base.Start();
		BehaviorCompleted += ResetCooldown;
		BehaviorExited += ResetCooldown;
		// _cooldown is still zero here, so IsReady is true until the first run ends.
		_cooldownTimer = MaxCooldown;
	}
	
	public void ResetCooldown()
	{
		ResetCooldown(null);
	}
	
	private void ResetCooldown(RNRAIBehavior aBehavior)
	{
		_cooldown = Random.Range(MinCooldown, MaxCooldown);
		_cooldownTimer = 0;
	}
	
	protected virtual void Update()
	{
		UpdateCooldown();
	}
	
	public void UpdateCooldown()
	{
		if (HasCooldown)
		{
			// Counts only while another behaviour is current; e.g. a cooldown of 3.2 needs 3.2
			// seconds spent elsewhere.
			if (_cooldownTimer < _cooldown && Handler != null && Handler.CurrentBehavior != this)
			{
				_cooldownTimer += Time.deltaTime;
			}
		}
	}
}
