/*
 * Fires a laser when the player is in range and below the actor. An eye glow fades in at the start
 * and out at the end. Perform counts time only while the laser is active, ends the fire once
 * FireLength has passed during power-up, and completes when FireLength has passed and the laser is
 * off. Both exit and completion clear the laser's damaged-object list.
 */
using UnityEngine;

public class RNRLaserAttackBehavior : RNRDistanceActivateBehavior
{
	#region Public Fields

	public RNRSpriteFader EyeGlow;
	public RNRLaser Laser;
	public float FireLength = 3.0f;

	#endregion

	#region Private Fields

	private float _fireTimer;

	#endregion

	#region Setup Methods

	protected override void Start()
	{
		base.Start();

		if (EyeGlow != null)
		{
			// The glow starts fully transparent until a fire begins.
			EyeGlow.SetAlpha(0.0f);
		}

		BehaviorStarted += BeginLaserFire;
		BehaviorExited += EndLaserFire;
		BehaviorCompleted += EndLaserFire;
	}

	#endregion

	#region AI Logic Methods

	private void BeginLaserFire(RNRAIBehavior aBehavior)
	{
		Handler.Actor.ResetMotor();
		Laser.Fire();
		_fireTimer = 0.0f;

		if (EyeGlow != null)
		{
			EyeGlow.FadeSpriteIn();
		}
	}

	private void EndLaserFire(RNRAIBehavior aBehavior)
	{
		if (EyeGlow != null)
		{
			EyeGlow.FadeSpriteOut();
		}

		Laser.Damage.ClearDamagedObjects();
	}

	public override bool Perform()
	{
		if (Laser.IsLaserActive)
		{
			if (_fireTimer > FireLength
				&& Laser.IsPoweringUp)
			{
				Laser.EndFire();
			}
			_fireTimer += Time.deltaTime;
		}

		// Completion waits for the laser to switch off as well as for the timer.
		if (_fireTimer >= FireLength &&
			!Laser.IsLaserOn)
		{
			return true;
		}

		return false;
	}

	public override void DistanceActivate()
	{
		// Activates only when the player's y is lower than the actor's.
		if (GlobalData.Player.VisualCenter.position.y < transform.position.y)
		{
			Handler.ActivateBehavior<RNRLaserAttackBehavior>();
		}
	}

	#endregion
}
