using UnityEngine;

/// <summary>
/// Handles the swooping movement of the phoenix
/// </summary>
public class RNRPhoenixSwoopBehavior : RNRActivateBehavior 
{	
	//Settings
    /// <summary>
    /// The phoenix that this behavior uses
    /// </summary>
    public RNRPhoenix Phoenix;
    /// <summary>
    /// How long the phoenix takes to reach its destination
    /// </summary>
    public float SwoopLength = 2f;
    /// <summary>
    /// The start of the Bezier curve
    /// </summary>
    private Vector2 _bezierStart = Vector2.zero;
    /// <summary>
    /// The end of the Bezier curve
    /// </summary>
    private Vector2 _bezierEnd = Vector2.zero;
    /// <summary>
    /// The control point of the Bezier curve to control its curvature
    /// </summary>
    public Vector2 BezierControl = Vector2.zero;
    /// <summary>
    /// The minimum percentage of travel required to become damageable
    /// </summary>
    public float MinDamagePercent = 0.25f;
    /// <summary>
    /// The maximum percentage of travel required to stop being damageable
    /// </summary>
    public float MaxDamagePercent = 0.75f;
    /// <summary>
    /// Speed that the fireball is rotated to line up with its direction
    /// </summary>
    public float RotateSpeed = 5f;
    public float BezierOffset = 0.5f;
    public ParticleSystem FireParticles;
    public float BezierScale = 0.5f;

    //private variables
    private Vector2 _bezierControl = Vector3.zero;
    private float _swoopTimer;
    private float _bezierTime;
    private RNRLightningInteractable _lightningInteractable;
	
	//Methods
    protected override void Start()
    {
        base.Start();

        BehaviorStarted += BeginBehavior;
        BehaviorExited += ResetPriority;

        _lightningInteractable = Handler.GetComponent<RNRLightningInteractable>();

        // The phoenix starts invulnerable. The collider, damage and lightning flags are always
        // toggled together.
        SetDamagableState(false);

        FireParticles.Stop();
    }
    private void SetDamagableState(bool aIsDamagable)
    {
        Handler.collider.enabled = aIsDamagable;

        Handler.Actor.HealthComponent.CanBeDamaged = aIsDamagable;
        _lightningInteractable.IsAttachable = aIsDamagable;
        _lightningInteractable.IsConductor = aIsDamagable;
    }
    private void ResetPriority(RNRAIBehavior aBehavior)
    {
        // Restores the priority that is lowered to 0 when a swoop ends.
        Priority = 10;
        Handler.transform.rotation = Quaternion.identity;

        if (FireParticles.isPlaying)
        {
            FireParticles.Stop();
        }
    }
    private void BeginBehavior(RNRAIBehavior aBehavior)
    {
        Handler.Actor.SetAnimationState("Explode");
        _swoopTimer = 0;
    }
    public override bool Perform()
    {
        string animState = Handler.Actor.CurrentAnimationState.Name;

        // Normalized progress along the curve, from 0 to 1. For example, after 1 second with
        // SwoopLength 2 it is 0.5.
        _bezierTime = _swoopTimer / SwoopLength;

        //Swooping is complete
        if (_bezierTime >= 1f && animState != "Reform")
        {
            transform.rotation = Quaternion.identity;
            Handler.Actor.SetAnimationState("Reform");
            Priority = 0;

            FireParticles.Stop();

            Handler.ActivateBehavior<RNRPhoenixRiseBehavior>();
            return false;
        }

        // The curve is followed only while the Fireball animation plays. The timer does not
        // advance during Explode, so the swoop waits for that animation to finish.
        if (animState == "Fireball")
        {
            if (!FireParticles.isPlaying)
            {
                FireParticles.Play();
            }

            Vector3 oldPosition = Handler.transform.position;

            Vector3 newPosition = UnityHelper.Bezier2(_bezierStart, _bezierControl, _bezierEnd, _bezierTime);
            newPosition.z = Handler.transform.position.z;
            Handler.transform.position = newPosition;

            // Samples the curve one frame ahead, clamped to the end, so the rotation points along
            // the direction of travel.
            Vector3 newBezierPosition = UnityHelper.Bezier2(_bezierStart, _bezierControl, _bezierEnd, Mathf.Clamp01((_swoopTimer + Time.deltaTime) / SwoopLength));

            Handler.transform.rotation = RNRHelper.GetZRotation(newBezierPosition - oldPosition);

            _swoopTimer += Time.deltaTime;
        }

        // Keeps the particles unrotated even though the body rotates.
        FireParticles.transform.rotation = Quaternion.identity;
        return false;
    }
    protected override void Update()
    {
        // Damageable only while this behavior runs and progress lies strictly between
        // MinDamagePercent and MaxDamagePercent. With 0.25 and 0.75 on a 2-second swoop, that is
        // from 0.5 to 1.5 seconds.
        if (Handler.CurrentBehavior == this && _bezierTime > MinDamagePercent && _bezierTime < MaxDamagePercent)
        {
            if (!Handler.collider.enabled)
            {
                SetDamagableState(true);
            }
        }
        else if (Handler.collider.enabled)
        {
            SetDamagableState(false);
        }
    }
    /// <summary>
    /// Sets the bezier curve points to begin a swoop to another perch.
    /// </summary>
    /// <param name="aToPerch">The perch the phoenix wants to swoop to</param>
    public void BeginSwoop(RNRPhoenixPerch aToPerch, float aMin, float aMax)
    {
        // Keeps the same offset from the destination perch that the phoenix currently has from its
        // own perch.
        Vector3 offsetStart = Handler.transform.position - Phoenix.Perch.PerchPoint.position;

        _bezierStart = Handler.transform.position;
        _bezierEnd = aToPerch.PerchPoint.position + offsetStart;
        _swoopTimer = 0;

        MinDamagePercent = aMin;
        MaxDamagePercent = aMax;

        Handler.ActivateBehavior<RNRPhoenixSwoopBehavior>();
    }
    /// <summary>
    /// Takes the current end points of the curve and calculates the control point of the curve to 
    /// arc the curve towards the player.
    /// </summary>
    public void CalculateMovePath()
    {
        Vector3 playerLoc = GlobalData.Player.VisualCenter.position;

        _bezierControl = Vector3.zero;
        float x0 = _bezierStart.x;
        float xPlayer = playerLoc.x;
        float x1 = _bezierEnd.x;

        float y0 = _bezierStart.y;
        float yPlayer = playerLoc.y;
        float y1 = _bezierEnd.y;

        // Chosen so the quadratic Bezier passes through the player at t = 0.5: B(0.5) = P0/4 + C/2
        // + P1/4, which equals the player position when C = 2·player − P0/2 − P1/2. The endpoints
        // must be set before this is called.
        _bezierControl += new Vector2(2 * xPlayer - (x0 / 2) - (x1 / 2), 2 * yPlayer - (y0 / 2) - (y1 / 2));
    }
    public Vector3 GetFirstMove()
    {
        // The position one frame into the swoop.
        return UnityHelper.Bezier2(_bezierStart, _bezierControl, _bezierEnd, Time.deltaTime / SwoopLength);
    }
}
