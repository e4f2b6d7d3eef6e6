/*
 * Runs a strafe attack in which the boss, and every living clone, sweeps back and forth along a
 * line at one of four compass points while shooting at the player. SetupStrafeAttack shuffles the
 * four points and gives the first to this actor. Each following point goes to a clone through that
 * clone's own component, and all start positions are written out. When the behavior starts, it
 * sets the facing and plays "Shoot In". Perform waits for the "Shoot" state, then fires, moves and
 * advances the timer. After BehaviorLength it plays "Shoot Out" on everyone and returns to
 * RNRRuinAttackSelectBehavior once the boss is back in "Walk".
 */
using System.Collections.Generic;
using UnityEngine;

public class RNRRuinStrafeAttackBehavior : RNRActivateBehavior
{
    public RNRCloneHandler CloneHandler;
    public GameObject BulletPrefab;
    public bool IsRuin = true;

    public Transform TransformNorth;
    public Transform TransformEast;
    public Transform TransformSouth;
    public Transform TransformWest;

    public float Speed = 5;
    public float BehaviorLength = 10.0f;
    public float SpawnOffset = 0.5f;
    public float StrafeDistanceHorizontal = 5;
    public float StrafeDistanceVertical = 5;
    public float ShotInterval = 1;

    private Vector3 _moveDirection = Vector3.right;
    private Vector3 _facingDirection = Vector3.zero;
    private Vector3 _minPosition = Vector3.zero;
    private Vector3 _maxPosition = Vector3.zero;
    /// <summary>
    /// Set by ApplyStrafeTransform. It is true for the North and South points, which sweep along x.
    /// </summary>
    public bool _isHorizontalStrafe = false;
    private int _shotsFired = 0;
    private float _shotDelay;
    private float _behaviorTimer = 0;

    //--------------------------------
    // Overriden Methods
    //--------------------------------

    protected override void Start()
    {
        base.Start();

        BehaviorStarted += BeginStrafeAttack;
    }

    //--------------------------------
    // Private Methods
    //--------------------------------

    private void BeginStrafeAttack(RNRAIBehavior aBehavior)
    {
        _behaviorTimer = 0;
        _shotsFired = 0;
        // Offsets the shot schedule by a random delay between 0 and ShotInterval. With
        // ShotInterval 1 and a delay of 0.3, shots fire once the timer passes 0.3, 1.3, 2.3 and so
        // on.
        _shotDelay = UnityEngine.Random.Range(0, ShotInterval);

        if (_isHorizontalStrafe)
        {
            // A horizontal strafer faces down if it is above the player and up otherwise. A
            // vertical strafer faces left or right in the same way.
            _facingDirection = transform.position.y > GlobalData.Player.VisualCenter.position.y ? Vector3.down : Vector3.up;
        }
        else
        {
            _facingDirection = transform.position.x > GlobalData.Player.VisualCenter.position.x ? Vector3.left : Vector3.right;    
        }

        Handler.Actor.SetAnimationState("Shoot In");
        Handler.Actor.SetSpeed(Speed);
    }

    public override bool Perform()
    {
        // Only the Ruin leaves this way; otherwise the strafe continues past BehaviorLength. The
        // first frame still in "Shoot" plays "Shoot Out" and resets the motor for the boss and
        // each living clone. Later frames wait for "Walk" before switching behavior.
        if (IsRuin && _behaviorTimer > BehaviorLength)
        {
            if (Handler.Actor.CurrentAnimationState.Name == "Shoot")
            {
                Handler.Actor.SetAnimationState("Shoot Out");
                Handler.Actor.ResetMotor();

                for (var i = 0; i < CloneHandler.CloneCount; i++)
                {
                    var actor = CloneHandler.Clones[i];

                    if (actor == null || actor.HitPoints <= 0)
                        continue;

                    actor.SetAnimationState("Shoot Out");
                    actor.ResetMotor();
                }

                return false;
            }

            if (Handler.Actor.CurrentAnimationState.Name == "Walk")
            {
                Handler.ActivateBehavior<RNRRuinAttackSelectBehavior>();
            }

            return false;
        }

        // Nothing fires, moves or advances the timer until the animation reaches "Shoot", so
        // BehaviorLength counts only shooting time.
        if (Handler.Actor.CurrentAnimationState.Name != "Shoot")
        {
            return false;
        }

        if (_behaviorTimer - _shotDelay > ShotInterval * _shotsFired)
        {
            FireBullet();
        }

        UpdateMovement();
        Handler.Actor.SetDesiredFacingDirection(_facingDirection);
        _behaviorTimer += Time.deltaTime;

        return false;
    }

    private void UpdateMovement()
    {
        // Direction flips only after the actor has passed a bound, so it can overshoot by one
        // frame's movement. Between the bounds it keeps its current direction.
        if (_isHorizontalStrafe)
        {
            if (Handler.transform.position.x < _minPosition.x)
            {
                _moveDirection = Vector3.right;
            }
            else if (Handler.transform.position.x > _maxPosition.x)
            {
                _moveDirection = Vector3.left;
            }
        }
        else
        {
            if (Handler.transform.position.y < _minPosition.y)
            {
                _moveDirection = Vector3.up;
            }
            else if (Handler.transform.position.y > _maxPosition.y)
            {
                _moveDirection = Vector3.down;
            }    
        }

        Handler.Actor.Move(_moveDirection);
    }

    private void FireBullet()
    {
        // The bullet spawns SpawnOffset units from this transform toward the player's position,
        // aimed along the same line.
        Vector3 bulletDirection = GlobalData.Player.VisualCenter.position - transform.position;
        Instantiate(BulletPrefab, transform.position + bulletDirection.normalized * SpawnOffset, RNRHelper.GetZRotation(bulletDirection));
        _shotsFired++;
    }

    public void SetupStrafeAttack(ref Vector3[] aStartPositons)
    {
        List<Transform> startPoints = new List<Transform>();
        startPoints.Add(TransformNorth);
        startPoints.Add(TransformSouth);
        startPoints.Add(TransformEast);
        startPoints.Add(TransformWest);

        startPoints = UnityHelper.ShuffleList(startPoints);
        // This actor takes the first shuffled point and clone i takes point i + 1. With four
        // points, this relies on Clones having at most three entries. Dead or null clones still
        // use up their index, and their aStartPositons slot is left unchanged.
        Transform origin = startPoints[0];
        // North and South count as horizontal strafes; East and West count as vertical.
        ApplyStrafeTransform(origin, origin == TransformNorth || origin == TransformSouth);
        aStartPositons[0] = origin.position;

        for (int i = 0; i < CloneHandler.Clones.Length; ++i)
        {
            RNRActor clone = CloneHandler.Clones[i];

            if (clone == null || clone.HitPoints <= 0)
                continue;

            Transform cloneOrigin = startPoints[i + 1];
            clone.GetComponentInChildren<RNRRuinStrafeAttackBehavior>().ApplyStrafeTransform(cloneOrigin, cloneOrigin == TransformNorth || cloneOrigin == TransformSouth);
            aStartPositons[i + 1] = cloneOrigin.position;
        }
    }

    private void ApplyStrafeTransform(Transform aOrign, bool aIsHorizontalStrafe)
    {
        _isHorizontalStrafe = aIsHorizontalStrafe;
        float strafeDistance = _isHorizontalStrafe ? StrafeDistanceHorizontal : StrafeDistanceVertical;

        // Bounds lie along the origin's local right axis, but UpdateMovement compares only x for
        // horizontal strafes and only y for vertical ones. Example: an origin at (0, 4) with right
        // (1, 0) and a distance of 5 gives bounds (-2.5, 4) and (2.5, 4).
        _minPosition = aOrign.position - (aOrign.right * strafeDistance / 2);
        _maxPosition = aOrign.position + (aOrign.right * strafeDistance / 2);

        if (_isHorizontalStrafe)
        {
            // The starting sweep direction is chosen at random with equal odds.
            _moveDirection = UnityEngine.Random.value > 0.5f ? Vector3.right : Vector3.left;
        }
        else
        {
            _moveDirection = UnityEngine.Random.value > 0.5f ? Vector3.up : Vector3.down;    
        }
    }

    /// <summary>
    /// Compares two fresh random numbers in [0, 1], so the result for the same pair changes on
    /// every call.
    /// </summary>
    private static int RandomSort(Transform a, Transform b)
    {
        float valueA = UnityEngine.Random.Range(0, 1.0f);
        float valueB = UnityEngine.Random.Range(0, 1.0f);
        return valueA.CompareTo(valueB);
    }

    protected override void OnDrawGizmos()
    {
        if (IsRuin == false)
            return;

        // Draws the four strafe lines. North and South use the horizontal distance and East and
        // West the vertical one, matching ApplyStrafeTransform.
        if (TransformNorth != null)
            Gizmos.DrawLine(TransformNorth.position - TransformNorth.right * StrafeDistanceHorizontal / 2, TransformNorth.position + TransformNorth.right * StrafeDistanceHorizontal / 2);

        if (TransformEast != null)
            Gizmos.DrawLine(TransformEast.position - TransformEast.right * StrafeDistanceVertical / 2, TransformEast.position + TransformEast.right * StrafeDistanceVertical / 2);

        if (TransformSouth != null)
            Gizmos.DrawLine(TransformSouth.position - TransformSouth.right * StrafeDistanceHorizontal / 2, TransformSouth.position + TransformSouth.right * StrafeDistanceHorizontal / 2);

        if (TransformWest != null)
            Gizmos.DrawLine(TransformWest.position - TransformWest.right * StrafeDistanceVertical / 2, TransformWest.position + TransformWest.right * StrafeDistanceVertical / 2);
    }
}
