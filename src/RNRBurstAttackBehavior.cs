/*
 * Fires one ring of shrapnel and then either chases or completes. On start, it picks either a
 * first-run animation and length or the normal ones, resets the motor and enables the collider.
 * Perform fires the burst once after BurstDelay. When the length has passed, it forces the chase
 * behavior if IsDemon is set, or completes otherwise. ResetFirstRun re-arms the first-run path.
 */
using UnityEngine;

public class RNRBurstAttackBehavior : RNRDistanceActivateBehavior
{
    public GameObject ShrapnelPrefab;
    public string AnimStateName = "Burst";
    public string FirstRunAnimState = string.Empty;
    public float BurstDelay = 0.1f;
    public float BehaviorLength = 1.5f;
    public float BehaviorLengthFirst = 0.9f;
    public int ShrapnelCount = 8;
    public bool IsActivatable = true;
    public bool IsRandomDirection = false;
    public bool IsDemon = true;

    public RNRChasePlayerBehavior ChaseBehavior = null;
    public RNRExplosive Explosive = null;

    private float _burstTimer = 0.0f;
    private bool _burstFired = false;
    /// <summary>
    /// Cleared only when a FirstRunAnimState exists; otherwise it stays true and the normal path is
    /// always used.
    /// </summary>
    private bool _isFirstRun = true;
    private float _length = 0.0f;

    protected override void Start()
    {
        base.Start();
        BehaviorStarted += new EventsDelegatesAndEnums.BehaviorEventHandler(BeginBurstBehavior);
    }

    public void ResetFirstRun()
    {
        _isFirstRun = true;
    }

    private void BeginBurstBehavior(RNRAIBehavior aBehavior)
    {
        // The first run also makes the actor targetable and uses BehaviorLengthFirst.
        if (_isFirstRun == true
            && FirstRunAnimState != string.Empty)
        {
            Handler.Actor.SetAnimationState(FirstRunAnimState);
            _isFirstRun = false;
            _length = BehaviorLengthFirst;
            Handler.Actor.MakeTargetable(true);

        }
        else
        {
            Handler.Actor.SetAnimationState(AnimStateName);
            _length = BehaviorLength;
        }

        _burstTimer = 0.0f;
        _burstFired = false;
        Handler.Actor.ResetMotor();

        if (Handler.collider.enabled == false)
            Handler.collider.enabled = true;
    }

    public override bool Perform()
    {
        // With IsDemon, no true is returned here. The chase is forced, and the code falls through
        // to keep counting.
        if (_burstTimer > _length)
        {
            if (IsDemon)
                Handler.ForceActivateBehavior<RNRChasePlayerBehavior>();
            else
                return true;
        }

        // _burstFired limits the burst to once per run.
        if (_burstFired == false && _burstTimer > BurstDelay)
            BurstAttack();

        _burstTimer += Time.deltaTime;
        return false;
    }

    public void BurstAttack()
    {
        // Fire in a 360 direction.
        float aAngleStartDegrees = 0.0f;

        // If there is more than 1 shrapnel piece, then divide 360 by the count to
        // get the angle between each piece.
        float aAngleDelta = ShrapnelCount > 1 ? 360.0f / ShrapnelCount : 360.0f;


        for (int i = 0; i < ShrapnelCount; i++)
        {
            // Evenly spaced, 8 pieces give 0, 45, …, 315 degrees; with IsRandomDirection, each
            // angle is random instead.
            float aCurrentAngle = IsRandomDirection ? Random.Range(0.0f, 360.0f) : aAngleStartDegrees + (i * aAngleDelta);
            GameObject aObject = (GameObject)Instantiate(ShrapnelPrefab, _transform.position, RNRHelper.GetZRotation(UnityHelper.AngleToXYVector(aCurrentAngle)));
        }

        // If we have an explosive set, then trigger it!
        if (Explosive != null)
            Explosive.TriggerExplosion();


        // With ShrapnelCount 0 no pieces spawn, but the explosive still fires and this flag is
        // still set.
        _burstFired = true;
    }

    public override void DistanceActivate()
    {
        Handler.ActivateBehavior<RNRBurstAttackBehavior>();
    }
}
