/*
 * While the player stays within ActivateDistance, the actor idles and this behavior keeps running.
 * Perform completes it once the player moves farther away. At start, a box collider is sized into
 * a strip DetectorWidth wide and ActivateDistance long, extending below the actor.
 */
using UnityEngine;

public class RNRSpinDetectBehavior : RNRDistanceActivateBehavior {

	public BoxCollider Detector;
	public float RotateSpeed = 75f;
	public float DetectorWidth = 2f;

	protected override void Start() {
		base.Start();
		Detector.size = new Vector3(DetectorWidth, ActivateDistance, 100f);
		// Centering at minus half the length puts the box's top edge at the actor's origin. For
		// example, an ActivateDistance of 4 spans local y from 0 to -4.
		Detector.center = new Vector3(0f, -ActivateDistance / 2f, 0f);
		BehaviorStarted += BeginDetection;
	}

	private void BeginDetection(RNRAIBehavior aBehavior) {
		Handler.Actor.SetAnimationState("Idle");
	}

	public override void DistanceActivate() {
		Handler.ActivateBehavior<RNRSpinDetectBehavior>();
	}

	public override bool Perform() {
		if (Vector3.Distance(GlobalData.Player.VisualCenter.position, Handler.Actor.VisualCenter.position) > ActivateDistance) {
			return true;
		}
		return false;
	}
}
