/*
 * Fires when the player enters activation range. It plays a "Ground Pound" animation and triggers
 * the explosive after ExplosionDelay, choosing the particle by the vsync setting. The handler's
 * collider turns off after JumpColliderDeactivate while the explosive is armed. It comes back on
 * at the explosion, at completion and on exit. The behavior finishes after ExplosionDelay +
 * EndDelay, which is 2 seconds by default.
 */
using UnityEngine;

public class RNRGroundPoundBehavior : RNRDistanceActivateBehavior
{
	#region Public Fields

	public RNRExplosive Explosive;

	public GameObject CuddlyParticleVSync;
	public GameObject CuddlyParticleNormal;

	public float ExplosionDelay = 1.0f;
	public float EndDelay = 1.0f;
	public float JumpColliderDeactivate = 0.1f;
	public float JumpColliderReactivate = 0.7f;
	public float MinIntervalTime = 5.0f;

	#endregion

	#region Private Fields

	private float _timer;

	#endregion

	#region .Setup Methods

	protected override void Start()
	{
		base.Start();
		BehaviorStarted += BeginGroundPound;
		BehaviorExited += ReEnableCollider;
		BehaviorCompleted += ReEnableCollider;
	}

	private void BeginGroundPound(RNRAIBehavior aBehavior)
	{
		Handler.Actor.SetAnimationState("Ground Pound");
		_timer = 0.0f;
		// Explosive.enabled also marks "not yet exploded" for Perform.
		Explosive.enabled = true;
	}

	private void ReEnableCollider(RNRAIBehavior aBehavior)
	{
		Handler.collider.enabled = true;
	}

	#endregion

	#region AI Logic Methods

	public override void DistanceActivate()
	{
		Handler.ActivateBehavior<RNRGroundPoundBehavior>();
	}

	public override bool Perform()
	{
		if (_timer > ExplosionDelay + EndDelay)
		{
			Handler.collider.enabled = true;
			return true;
		}

		// Disabling the explosive after triggering it keeps the explosion to one per activation.
		if (_timer > ExplosionDelay && Explosive.enabled)
		{
			// A vSyncCount of 1 selects the VSync particle; any other value selects the normal
			// particle.
			if (QualitySettings.vSyncCount == 1)
			{
				Explosive.ExplosionParticle = CuddlyParticleVSync;
			}
			else
			{
				Explosive.ExplosionParticle = CuddlyParticleNormal;
			}
			Explosive.TriggerExplosion();
			Explosive.enabled = false;
			Handler.collider.enabled = true;
		}

		if (Handler.collider.enabled)
		{
			if (_timer > JumpColliderReactivate && !Explosive.enabled)
			{
				Handler.collider.enabled = true;
			}
			else if (_timer > JumpColliderDeactivate && Explosive.enabled)
			{
				Handler.collider.enabled = false;
			}
		}

		_timer += Time.deltaTime;
		return false;
	}

	#endregion
}
