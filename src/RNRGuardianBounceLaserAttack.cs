/*
 * Fires a random number of bouncing lasers, from MinLaserCount to MaxLaserCount inclusive, one
 * every ShotInterval seconds from Origin. Each shot is aimed within ShotAngle degrees around
 * Origin's right direction. Each shot is a new GameObject carrying an RNRBouncingLaserHandler,
 * given the travelling laser prefab and the bounce limit. The behavior completes once every shot
 * is fired and EndDelay has passed after the last scheduled shot slot.
 */
using UnityEngine;

public class RNRGuardianBounceLaserAttack : RNRActivateBehavior
{
    #region vars
    private int _shots;
    private int _lasersToFire;
    private float _timer;

    public float StartOffset = 0.25f;

    public Transform Origin;
    public GameObject TravellingLaserPrefab;

    public int Bounces = -1;
    public float BounceLength = 10;

    public int MinLaserCount = 1;
    public int MaxLaserCount = 3;

    public float ShotInterval = 1;
    public float EndDelay = 1;

    public float ShotAngle = 30;
    #endregion

    protected override void Start()
    {
        base.Start();

        BehaviorStarted += BeginLaserFire;
    }

    private void BeginLaserFire(RNRAIBehavior aBehavior)
    {
        _shots = 0;
        _timer = 0;

        if (MinLaserCount == MaxLaserCount)
        {
            _lasersToFire = MaxLaserCount;
        }
        else
        {
            // Random.Range with int arguments excludes the upper bound, which is why 1 is added so
            // MaxLaserCount can be drawn.
            _lasersToFire = Random.Range(MinLaserCount, MaxLaserCount + 1);
        }
    }

    public override bool Perform()
    {
        // Exit after you've fired the number of lasers specified and have waited the required duration.
        if (_shots >= _lasersToFire &&
            _timer > (_lasersToFire * ShotInterval + EndDelay))
        {
            return true;
        }

        // Fire a laser if lasers remain and enough time has passed.
        if (_shots < _lasersToFire &&
            _timer > _shots * ShotInterval)
        {
            Handler.Actor.ResetMotor();

            Vector3 origin = Origin.position;
            // Origin.right is turned into an angle, jittered by up to half of ShotAngle either way
            // (±15 degrees for 30), and turned back into a direction.
            Vector3 axis = UnityHelper.AngleToXYVector(UnityHelper.Vector2ToAngle(Origin.right) + Random.Range(-ShotAngle / 2, ShotAngle / 2));

            // Instantiate new laser handler
            GameObject newLaser = new GameObject("Bounce Laser Handler" + _shots.ToString(), typeof(RNRBouncingLaserHandler));
            // The handler starts StartOffset units along the shot direction from Origin and is
            // rotated to face that direction.
            newLaser.transform.position = origin + (axis * StartOffset);
            newLaser.transform.rotation = RNRHelper.GetZRotation(axis);
            RNRBouncingLaserHandler newLaserHandler = newLaser.GetComponent<RNRBouncingLaserHandler>();
            newLaserHandler.TravellingLaserPrefab = TravellingLaserPrefab;
            newLaserHandler.MaxBounces = Bounces;

            _shots++;
        }

        _timer += Time.deltaTime;

        return false;
    }
}
