/*
 * Runs a timed tornado phase. On start, the actor gets the tornado speed and acceleration and an
 * optional bullet launcher begins. While the "Tornado" animation plays, the actor moves in a
 * random direction that is re-rolled at random intervals. After TornadoLength it winds down
 * through "Tornado Out", or it ends early through "Explode" on non-ice damage. Completion restores
 * the earlier acceleration and ends the launcher. It activates itself whenever the base reports
 * IsReady.
 */
using UnityEngine;

public class RNRTornadoBehavior : RNRActivateBehavior {

	#region Private Variables
	private float _tornadoTimer;
	private float _previousAcceleration;
	private float _turnInterval;
	private float _turnTimer;
	private Vector3 _moveDireciton = Vector3.zero;
	#endregion

	#region Settings
	public float Speed = 50f;
	public float Acceleration = .5f;
	public float MinTurnInterval = .5f;
	public float MaxTurnInterval = 1.5f;
	public float TornadoLength = 5f;
	public float EndDelayExplode = .9f;
	public float EndDelayNormal = .9f;
	#endregion

	#region Bullethell
	public RNRBulletHellLauncher Launcher;
	#endregion

	protected override void Start() {
		base.Start();
		BehaviorStarted += BeginTornado;
		BehaviorCompleted += EndTornado;
		// This handler stays subscribed whether or not the tornado is the current behavior.
		Handler.Actor.HealthComponent.DamageTaken += DetermineTornadoEnd;
		RNRFreezeEffect freeze = Handler.GetComponent<RNRFreezeEffect>();
		ResetCooldown();
	}

	private void PauseLauncher() {
		if (Launcher != null) {
			Launcher.PauseLaunch();
		}
	}

	private void ResumeLauncher() {
		if (Launcher != null) {
			Launcher.ResumeLaunch();
		}
	}

	private void BeginTornado(RNRAIBehavior aBehavior) {
		SelectNewDirection();
		Handler.Actor.SetAnimationState("Tornado In");
		Handler.Actor.SetSpeed(Speed);
		// The acceleration in effect before the tornado is saved so EndTornado can restore it.
		_previousAcceleration = Handler.Actor.Acceleration;
		Handler.Actor.SetAcceleration(Acceleration);
		if (Launcher != null) {
			Launcher.BeginLaunch();
		}
		_tornadoTimer = 0f;
	}

	private void EndTornado(RNRAIBehavior aBehavior) {
		Handler.Actor.SetAcceleration(_previousAcceleration);
		if (Launcher != null) {
			Launcher.EndLaunch();
		}
	}

	private void DetermineTornadoEnd(RNRDamageInfo aDamageInfo) {
		// Every damage event, ice included, heals the actor back to MaxHP.
		Handler.Actor.HealDamage(Handler.Actor.MaxHP);
		if (Handler.Actor.CurrentAnimationState.Name != "Explode" && aDamageInfo.DamageType != EventsDelegatesAndEnums.DamageType.Ice) {
			Handler.Actor.SetAnimationState("Explode");
			Handler.Actor.ResetMotor();
			if (Handler.CurrentBehavior == this) {
				// Jumping the timer to TornadoLength sends Perform into the wind-down. Example:
				// with TornadoLength 5 and EndDelayExplode 0.9, it completes once the timer passes
				// 5.9.
				_tornadoTimer = TornadoLength;
			}
		}
	}

	public override bool Perform() {
		// If the animation is neither "Tornado Out" nor "Explode" (for example, still "Tornado
		// In"), the behavior keeps waiting.
		if (_tornadoTimer > TornadoLength) {
			if (Handler.Actor.CurrentAnimationState.Name == "Tornado") {
				Handler.Actor.SetAnimationState("Tornado Out");
			}
			
			// Wait for animation to complete before continuing.
			if ((Handler.Actor.CurrentAnimationState.Name == "Tornado Out" && _tornadoTimer > TornadoLength + EndDelayNormal) ||
				 Handler.Actor.CurrentAnimationState.Name == "Explode" && _tornadoTimer > TornadoLength + EndDelayExplode) {
				return true;
			}
		}

		// Movement runs only during "Tornado", so the actor stands still through "Tornado In".
		if (Handler.Actor.CurrentAnimationState.Name == "Tornado") {
			if (_turnTimer > _turnInterval) {
				SelectNewDirection();
			}
			Handler.Actor.Move(_moveDireciton);
			_turnTimer += Time.deltaTime;
		}
		
		_tornadoTimer += Time.deltaTime;
		return false;
	}

	private void SelectNewDirection() {
		// A normalized point from the unit circle gives a direction in the XY plane. The next turn
		// comes after a random wait between the min and max intervals.
		_moveDireciton = Random.insideUnitCircle.normalized;
		_turnInterval = Random.Range(MinTurnInterval, MaxTurnInterval);
		_turnTimer = 0f;
	}

	protected override void Update() {
		base.Update();
		if (IsReady) {
			Handler.ActivateBehavior<RNRTornadoBehavior>();
		}
	}
}
