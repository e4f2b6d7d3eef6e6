/*
 * Fires one bullet from each eye in turn, spread evenly over BehaviorLength, and reports
 * completion one interval after the last shot. Update requests activation whenever the cooldown
 * reports ready, whatever behavior is current.
 */
using System;
using UnityEngine;

public class RNRTENTAEyeAttackBehavior : RNRActivateBehavior
{
    public RNR_BOSS_TENTA_Anim_Controller AnimController;
    public GameObject BulletPrefab;
    public Transform HeadOrigin;
    public float BehaviorLength = 1.5f;
    public float MinSpeedMod = 0.5f;
    public float MaxSpeedMod = 1.5f;

    private int _shotCount;
    private float _shotTimer;
    private float _shotInterval;

    protected override void Start()
    {
        base.Start();

        BehaviorStarted += BeginAttack;
        ResetCooldown();
    }

    private void BeginAttack(RNRAIBehavior aBehavior)
    {
        _shotCount = 0;
        // Example: 1.5 seconds over 6 eyes gives 0.25 seconds, so shots fire once the timer passes
        // 0, 0.25, 0.5 and so on.
        _shotInterval = BehaviorLength / AnimController.Eyes.Length;
        _shotTimer = 0;
    }

    public override bool Perform()
    {
        // _shotTimer is 0 on the first frame, so the first shot comes on the second frame.
        // Completion is only checked inside this slot, so it arrives at the slot after the last
        // eye.
        if (_shotTimer > _shotInterval * _shotCount) // Shoot!
        {
            if (_shotCount >= AnimController.Eyes.Length) // If we're done shooting, finish up.
            {
                return true;
            }

            FireBullet();

        }

        _shotTimer += Time.deltaTime;

        return false;    
    }

    protected override void Update()
    {
        base.Update();

        if (IsReady)
        {
            Handler.ActivateBehavior<RNRTENTAEyeAttackBehavior>();
        }
    }

    private void FireBullet()
    {
        // Aim is measured from HeadOrigin, but each bullet spawns at its eye, so all bullets
        // travel parallel. Each gets its own random speed multiplier.
        Quaternion bulletRotation = RNRHelper.GetZRotation(GlobalData.Player.VisualCenter.position - HeadOrigin.position);
        RNRTENTAEye eye = AnimController.Eyes[_shotCount];
        GameObject go = (GameObject)Instantiate(BulletPrefab, eye.transform.position, bulletRotation);
        RNRProjectile bullet = go.GetComponent<RNRProjectile>();
        bullet.ApplySpeedMod(UnityEngine.Random.Range(MinSpeedMod, MaxSpeedMod));
        eye.Spawner.PlaySpawnAnim();

        _shotCount++;
    }
}
