/*
 * Runs both side launchers for BehaviorLength seconds and then completes. EndAttack is subscribed
 * to both exit and completion, so the launchers stop however the attack ends.
 */
using UnityEngine;

public class RNRCrystalMechSplitAttack : RNRActivateBehavior
{
	public RNRBulletHellLauncher LeftLauncher;
	public RNRBulletHellLauncher RightLauncher;
	public string AnimState = string.Empty;
    public float BehaviorLength = 5f;

    private float _timer;

	protected override void Start ()
	{
		base.Start();
		BehaviorStarted += BeginAttack;
		BehaviorExited += EndAttack;
		BehaviorCompleted += EndAttack;
	}

	private void BeginAttack(RNRAIBehavior aBehavior)
	{
		if (AnimState != string.Empty)
			Handler.Actor.SetAnimationState(AnimState);
		LeftLauncher.BeginLaunch();
		RightLauncher.BeginLaunch();

		_timer = 0f;
	}

	private void EndAttack(RNRAIBehavior aBehavior)
	{
		LeftLauncher.EndLaunch();
        RightLauncher.EndLaunch();
    }

	public override bool Perform ()
	{
		if (_timer > BehaviorLength)
			return true;
		_timer += Time.deltaTime;

		return false;
	}
}
