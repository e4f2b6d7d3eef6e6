/*
 * Teleports the actor to a random point in the wander zone nearest the player. It is triggered by
 * damage taken while another behavior runs, or by the player coming within ActivateDistance during
 * the "Cast" animation. After "Cast Out" plays for TeleportDelay seconds, MoveActor picks a spot,
 * pushes it clear of the player and, if it lands close enough, hands over to the bullet hell
 * attack.
 */
using UnityEngine;

public class RNRTeleportBehavior : RNRDistanceActivateBehavior {

	private float _teleportTimer;
	private bool _hasTeleported;
	private int _damageTaken;

	public int MaxDamage = 5;
	public float TeleportDelay = 1.25f;

	public float MinTeleportDistance = 6f;
	public float MaxTeleportDistance = 10f;

	public RNRBulletHellAttackBehavior BulletHellAttack;
	public RNRPlayArea RestrictArea;

	#region Unity Functions
	protected override void Start() {
		base.Start();
		BehaviorStarted += BeginTeleport;
		Handler.Actor.HealthComponent.DamageTaken += UpdateDamageTaken;
		_damageTaken = 0;
	}

	#endregion

	private void UpdateDamageTaken(RNRDamageInfo aDamageInfo) {
		// Damage only counts while another behavior is current. Example: with MaxDamage 5 and hits
		// of 2, the third hit (total 6) activates the teleport.
		if (Handler.CurrentBehavior != this) {
			_damageTaken += aDamageInfo.GetDamageAmount(Handler.Actor.HealthComponent);
			if (_damageTaken >= MaxDamage) {
				Handler.ActivateBehavior<RNRTeleportBehavior>();
			}
		}
	}

	private void BeginTeleport(RNRAIBehavior aBehavior) {
		_teleportTimer = 0f;
		_damageTaken = 0;
		Handler.Actor.SetAnimationState("Cast Out");
		_hasTeleported = false;
	}

	public override bool Perform() {
		if (_teleportTimer > TeleportDelay && !_hasTeleported) {
			return MoveActor();
		}
		_teleportTimer += Time.deltaTime;
		return false;
	}

	private bool MoveActor() {
		// Find closest area and find a random position.
		RNRWanderZone wanderZone = UnityHelper.GetClosestObjectVector2<RNRWanderZone>(GlobalData.Player.VisualCenter.position);
		Vector3 newPosition = wanderZone.GetRandomPoint();
		Vector2 diff = (Vector2)(GlobalData.Player.VisualCenter.position - newPosition);

		// If the picked point overlaps the player, the actor is placed 1.25 times the summed radii
		// from the player, on the side away from the picked point.
		if (diff.magnitude < GlobalData.Player.Radius + Handler.Actor.Radius) {
			diff = diff.normalized;
			newPosition = GlobalData.Player.VisualCenter.position + new Vector3(diff.x, diff.y) * (Handler.Actor.Radius + GlobalData.Player.Radius) * 1.25f;


		}
		// With a restricted area that isn't the active play area, the behavior completes without
		// moving, and _hasTeleported stays false.
		if (RestrictArea != null && RNRPlayArea.ActivePlayArea != RestrictArea) {
			return true;
		}
		else {
			Handler.transform.position = newPosition;
		}

		_hasTeleported = true;
		_damageTaken = 0;

		// diff still holds the distance to the picked point from before any push.
		if (diff.magnitude < BulletHellAttack.DeactivateDistance) {
			Handler.ForceActivateBehavior<RNRBulletHellAttackBehavior>();
			return false;
		}

		return true;
	}

	protected override void Update() {
		if (GlobalData.Player == null) {
			return;
		}

		// This check uses only the 2D distance on x and y.
		float distanceToPlayer = Vector2.Distance(GlobalData.Player.VisualCenter.position, transform.position);
		if (distanceToPlayer < ActivateDistance && Handler.Actor.CurrentAnimationState.Name == "Cast") {
			Handler.ActivateBehavior<RNRTeleportBehavior>();
		}
	}

	public override void DebugDraw() {
		base.DebugDraw();
		Gizmos.color = Color.magenta;
		// The min and max teleport distances are drawn as wire spheres around the actor.
		Gizmos.DrawWireSphere(transform.position, MinTeleportDistance);
		Gizmos.color = Color.blue;
		Gizmos.DrawWireSphere(transform.position, MaxTeleportDistance);
	}
}
