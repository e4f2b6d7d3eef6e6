/*
 * Makes an actor roll away from the player. A roll starts when the player comes within
 * ActivateDistance, when a nearby player bullet is aimed at the actor, or when it takes Light
 * damage while running a non-idle behavior. DodgeAttack stores a random value and a flag so that
 * BeginDodge uses a perpendicular direction; otherwise the roll goes straight away from the
 * player. While rolling, the lightning interactable cannot attach. After DodgeLength seconds the
 * actor is forced into chase or spear attack.
 */
using UnityEngine;
using System.Collections.Generic;

public class RNRDodgeBehavior : RNRActivateBehavior
{
	#region Public Fields

	public float Speed = 50.0f;
	public float DodgeLength = 1.5f;
    public float ActivateDistance=3f;
	public RNRLightningInteractable LightningInteractable;
	public List<string> AttackTags = new List<string>();

	public LayerMask ProjectileLayers;
	public float ProjectileDodgeDistance = 2.5f;
	public float DodgeAngleTolerance = 100.0f;
	public RNRSpearAttackBehavior SpearBehavior;

	#endregion

	#region Private Fields

	private bool _wasAttacked = false;
	private float _dodgeAngle = 0.0f;
	private float _timer;
	private Vector2 _dodgeDirection = Vector2.zero;

	#endregion

	#region Setup Methods

	protected override void Start()
	{
		base.Start();
		BehaviorStarted += BeginDodge;
		BehaviorExited += EndDodge;
		Handler.Actor.HealthComponent.DamageTaken += DodgeOnElectricDamage;
		// If the actor dies without having rolled, the NINJA_KITTY_DEMISE achievement is given.
		Handler.Actor.HealthComponent.Killed += DetermineRollAchievement;

	}
	/// <summary>
	/// Incremented in BeginDodge and read when the actor is killed.
	/// </summary>
	int _timesRolled = 0;

	private void DetermineRollAchievement()
	{
		if (_timesRolled == 0)
		{
			RNRAchievementHandler.GiveAchievement(EventsDelegatesAndEnums.RNRAchievement.NINJA_KITTY_DEMISE);
		}
	}

	#endregion

	#region AI Logic Methods

	private void DodgeOnElectricDamage(RNRDamageInfo aDamageInfo)
	{
		if (aDamageInfo.DamageType == EventsDelegatesAndEnums.DamageType.Light)
		{
			// Ignored when already dodging or when the current behavior is idle.
			if(Handler.CurrentBehavior!= this &&
				Handler.CurrentBehavior.GetType()!=typeof(RNRIdleBehavior))
			{ 
				DodgeAttack(aDamageInfo.Damager);
			}
		}
	}

	private void BeginDodge(RNRAIBehavior aBehavior)
	{
		_timer = 0.0f;
		if (_wasAttacked)
		{
			// Uses the random value set by DodgeAttack to pick a direction perpendicular to the
			// line toward the player.
			_dodgeDirection = RNRHelper.GetPerpendicularLine(transform.position, GlobalData.Player.VisualCenter.position, _dodgeAngle);
		}
		else
		{
			_dodgeDirection = transform.position - GlobalData.Player.VisualCenter.position;
		}

		Handler.Actor.SetSpeed(Speed);
		Handler.Actor.ForceSetFacingDirection(_dodgeDirection);
		Handler.Actor.SetAnimationState("Roll");
		LightningInteractable.IsAttachable = false;
		// Resetting the flag means the next proximity-triggered roll goes straight away from the
		// player unless DodgeAttack sets it again.
		_wasAttacked = false;
		_timesRolled++;
	}

	private void EndDodge(RNRAIBehavior aBehavior)
	{
		LightningInteractable.IsAttachable = true;
	}

	public void DodgeAttack(Transform aAttackOrigin)
	{
		_dodgeAngle = Random.Range(-1.0f, 1.0f);
		_wasAttacked = true;
		Handler.ActivateBehavior<RNRDodgeBehavior>();
	}

	public override bool Perform()
	{
		// Once DodgeLength has passed, control is forced to another behavior. The roll still moves
		// one more step this frame.
		if (_timer > DodgeLength)
		{
			float distanceToPlayer = Vector2.Distance(GlobalData.Player.VisualCenter.position, transform.position);
			// Chases if the player is beyond the spear behavior's DeactivateDistance; otherwise it
			// switches to the spear attack.
			if (distanceToPlayer > SpearBehavior.DeactivateDistance)
			{
				Handler.ForceActivateBehavior<RNRChasePlayerBehavior>();
			}
			else
			{
				Handler.ForceActivateBehavior<RNRSpearAttackBehavior>();
			}
		}

		_timer += Time.deltaTime;
		Handler.Actor.Move(_dodgeDirection);
		return false;
	}



	protected override void Update()
	{
		//Distance
		if (IsReady)
		{
			float distanceToPlayer = Vector2.Distance(GlobalData.Player.VisualCenter.position, transform.position);
			// The proximity trigger runs before the cooldown update and before the guard below, so
			// it applies whatever behavior is current.
			if (distanceToPlayer < ActivateDistance)
			{
				Handler.ActivateBehavior<RNRDodgeBehavior>();
			}
		}

		UpdateCooldown();
	

		// Projectile dodging applies only when ready, when some other non-idle behavior is
		// current, and when hit points are not zero.
		if (!IsReady || Handler.CurrentBehavior == null || Handler.CurrentBehavior == this ||
			Handler.CurrentBehavior.GetType() == typeof(RNRIdleBehavior) ||
			Handler.Actor.HealthComponent.HitPoints == 0)
		{
			return;
		}

		for (int i = 0; i < RNRProjectile.Projectiles.Count; i++)
		{
			RNRProjectile proConel = RNRProjectile.Projectiles[i];
			if (proConel == null)
			{
				continue;
			}

			if (!proConel.IsPlayerBullet)
			{
				continue;
			}

			Vector2 projectileToMe = _transform.position - proConel.RNRTransform.position;

			// Example: a bullet 2 units away with ProjectileDodgeDistance 2.5 is tested. It
			// triggers a dodge if the angle between its right axis and the vector to this actor is
			// under DodgeAngleTolerance (100 by default).
			if (projectileToMe.magnitude < ProjectileDodgeDistance)
			{
				float angleDifference =
					RNRHelper.AngleDifferenceBetweenXYVectors(proConel.RNRTransform.right, projectileToMe);

				if (angleDifference < DodgeAngleTolerance)
				{
					DodgeAttack(proConel.RNRTransform);
					// At most one dodge is started per frame.
					break;
				}
			}
		}
	}



	/// <summary>
	/// Repeats the projectile test at the physics rate, using a fixed 90-degree limit instead of
	/// DodgeAngleTolerance.
	/// </summary>
	private void FixedUpdate()
	{
		if (!IsReady || Handler.CurrentBehavior == null || Handler.CurrentBehavior == this ||
			Handler.CurrentBehavior.GetType() == typeof(RNRIdleBehavior) ||
			Handler.Actor.HealthComponent.HitPoints == 0)
		{
			return;
		}

		for (int i = 0; i < RNRProjectile.Projectiles.Count; i++)
		{
			RNRProjectile proConel = RNRProjectile.Projectiles[i];
			if (proConel == null)
			{
				return;
			}

			if (!proConel.IsPlayerBullet)
			{
				break;
			}

			Vector2 projectileToMe = _transform.position - proConel.RNRTransform.position;

			if (projectileToMe.magnitude < ProjectileDodgeDistance)
			{
				float angleDifference =
					RNRHelper.AngleDifferenceBetweenXYVectors(proConel.RNRTransform.right, projectileToMe);

				if (angleDifference < 90.0f)
				{
					DodgeAttack(proConel.RNRTransform);
					break;
				}
			}

		}
	}

	#endregion
}
