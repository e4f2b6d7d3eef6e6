/*
 * Fires two lasers straight down and sweeps them apart by rotating them in opposite directions
 * around the z axis at RotateSpeed degrees per second. The sweep runs only while the left laser
 * reports active. After AttackLength seconds the behavior waits for both lasers to report off and
 * then completes. Leaving the behavior by any route ends both lasers' fire.
 */
using UnityEngine;

public class RNRGuardianFanLaserAttack : RNRActivateBehavior
{
    #region Vars
    private float _attackTimer;
    public float AttackLength = 5;
    public float RotateSpeed = 10;

    public RNRLaser FanLaserLeft;
    public RNRLaser FanLaserRight;
    #endregion

    protected override void Start()
    {
        base.Start();

        BehaviorStarted += BeginAttack;
        // BehaviorExited ends both lasers even when the attack is left before it completes.
        BehaviorExited += InterruptAttack;
    }

    private void BeginAttack(RNRAIBehavior aBehavior)
    {
        // Fire both lasers.
        FanLaserLeft.Fire(Vector3.down);
        FanLaserRight.Fire(Vector3.down);

        _attackTimer = 0;
    }

    private void InterruptAttack(RNRAIBehavior aBehavior)
    {
        FanLaserLeft.EndFire();
        FanLaserRight.EndFire();
    }

    public override bool Perform()
    {
        // If you've attacked for long enough, exit.
        if (_attackTimer > AttackLength)
        {
            // If the lasers are still powering up,
            //  turn them off.
            if (FanLaserRight.IsPoweringUp)
            {
                FanLaserLeft.EndFire();
                FanLaserRight.EndFire();
            }

            // Completion needs both lasers off, which can come some frames after AttackLength has
            // passed.
            if (FanLaserRight.IsLaserOn == false &&
                FanLaserLeft.IsLaserOn == false)
            {
                return true;
            }
        }

        if (FanLaserLeft.IsLaserActive)
        {
            // Rotation is scaled by frame time, so RotateSpeed is in degrees per second.
            FanLaserLeft.transform.Rotate(Vector3.forward * -RotateSpeed * Time.deltaTime);
            FanLaserRight.transform.Rotate(Vector3.forward * RotateSpeed * Time.deltaTime);
        }

        _attackTimer += Time.deltaTime;

        return false;
    }
}
