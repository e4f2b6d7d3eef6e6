using UnityEngine;

/// <summary>
/// Handles attacking a player that has been targeted with a melee weapon
/// </summary>
public class RNRMeleeAttackPlayerBehavior : RNRDistanceActivateBehavior 
{
    /// <summary>
    /// How long a single iteration of the attack takes
    /// </summary>
    public float DamageDelay = 0.25f;
    /// <summary>
    /// How many melee attacks will be made
    /// </summary>
    public int AttackCount = 1;
    /// <summary>
    /// How wide the arc of the melee attack is; the angle checked on each side is half of this value
    /// </summary>
    public float DamageAngle = 60;
    /// <summary>
    /// The radius within which the target will be damaged
    /// </summary>
    public float DamageRadius = 0.5f;
    /// <summary>
    /// How long the entire behavior lasts, including the squash/stretch and damage
    /// </summary>
    public float BehaviorLength = 1.2f;
    /// <summary>
    /// Any squash/stretch to play during the melee attack
    /// </summary>
    public string AttackSquashStretch = string.Empty;
    /// <summary>
    /// When the AttackSquashStretch would be started
    /// </summary>
    public float SquashStretchDelay = 0.5f;
    /// <summary>
    /// whether to reset the motor of the actor when attacking or not
    /// </summary>
    public bool IsResetMotor = false;
    /// <summary>
    /// The LayerMask used to determine what is attacked by this attack
    /// </summary>
    public LayerMask DamageableLayers = new LayerMask();
    /// <summary>
    /// Damage that will be applied by this attack
    /// </summary>
    public RNRDamageInfo DamageInfo;

    //private variables
    private float _timer;
    private int _attacks;
    private bool _squashStretchPlayed;
    private RNRChasePlayerBehavior _chaseBehavior;
	
    //Methods
    protected override void Start()
    {
        base.Start();

        _chaseBehavior = GetComponent<RNRChasePlayerBehavior>();
        
        // Resets the timer, attack count and squash flag each time the behavior starts, so a
        // repeated activation begins a fresh attack cycle.
        BehaviorStarted += BeginAttack;
    }
    private void BeginAttack(RNRAIBehavior aBehavior)
    {
        Handler.Actor.ForceSetFacingDirection(GlobalData.Player.VisualCenter.position - Handler.Actor.VisualCenter.position);
        Handler.Actor.SetAnimationState("Melee");
        
        if (IsResetMotor)
        {
            Handler.Actor.ResetMotor();
        }

        _timer = 0;
        _attacks = 0;
        _squashStretchPlayed = false;
    }
    public override bool Perform()
    {
        // Once the whole behavior length has passed, hand control back to chasing if a chase is
        // active; otherwise report completion.
        if (_timer > BehaviorLength)
        {
            if (_chaseBehavior != null && _chaseBehavior.IsChaseActive)
            {
                Handler.ForceActivateBehavior<RNRChasePlayerBehavior>();
                return false;
            }
            else
            {
                return true;
            }
        }

        // The squash/stretch is played at most once per activation, after SquashStretchDelay; an
        // empty name skips playback but still marks it done.
        if (!_squashStretchPlayed && _timer > SquashStretchDelay)
        {
            if (AttackSquashStretch != string.Empty)
            {
                Handler.Actor.PlaySquashStretch(AttackSquashStretch, true);
            }
            _squashStretchPlayed = true;
        }

        // Attack n (counting from zero) fires once the timer passes (n + 1) * DamageDelay. With
        // DamageDelay 0.25 and AttackCount 3, hits land after 0.25, 0.5 and 0.75 seconds. At most
        // one hit is applied per frame.
        if (_attacks < AttackCount && _timer > (_attacks + 1) * DamageDelay)
        {
            ApplyDamage();
        }

        // The timer advances after the checks, so on the first frame it reads zero and nothing
        // fires.
        _timer += Time.deltaTime;
        return false;
    }
    private void ApplyDamage()
    {
        Collider[] damagedColliders = Physics.OverlapSphere(transform.position, DamageRadius, DamageableLayers);

        // Clears DamageInfo before this hit, so each attack starts from a fresh damage record.
        DamageInfo.Clear();

        for (int i = 0; i < damagedColliders.Length; i++)
        {
            Collider damagedCollider = damagedColliders[i];

            if (damagedCollider == null)
            {
                continue;
            }
            else if (damagedCollider.CompareTag("Shield") && GlobalData.Player.Shield != null)
            {
                GlobalData.Player.Shield.DrainMana(DamageInfo);
            }

            RNRHealthComponent damageable = damagedColliders[i].GetComponent<RNRHealthComponent>();

            // The attacker's own health component is skipped, so the sphere never damages the
            // actor itself.
            if (damageable != null && damageable != Handler.Actor.HealthComponent)
            {
                Vector3 toDamaged = damageable.Center.position - Handler.Actor.VisualCenter.position;
                Vector3 facingDirection = RNRHelper.CardinalDirectionToXYVector(Handler.Actor.CardinalFacingDirection);

                // Targets count only inside the cone of half DamageAngle on each side of the
                // cardinal facing. With 60 degrees, anything within 30 degrees of facing is hit.
                if (Mathf.Abs(RNRHelper.SignedAngleBetweenXYVectors(facingDirection, toDamaged)) < DamageAngle / 2f)
                {
                    DamageInfo.DamageObject(damageable.gameObject);
                }                
            }
        }

        _attacks++;
    }
    public override void DistanceActivate()
    {
        Handler.ActivateBehavior<RNRMeleeAttackPlayerBehavior>();
    }
    public override void DebugDraw()
    {
        Gizmos.color = DebugColor;

        RNRActor actor = transform.parent.GetComponent<RNRActor>();

        if (actor == null)
        {
            return;
        }

        //Assumes the actor is facing right
        float angle = UnityHelper.Vector2ToAngle(Vector3.right);
        // The preview is drawn facing right only and does not follow the actor's actual facing.
        float leftAngle = angle + DamageAngle / 2f;
        float rightAngle = angle - DamageAngle / 2f;

        Vector3 rightEdge = UnityHelper.AngleToXYVector(leftAngle) * DamageRadius;
        Vector3 leftEdge = UnityHelper.AngleToXYVector(rightAngle) * DamageRadius;
        
        Gizmos.DrawLine(actor.VisualCenter.position, actor.VisualCenter.position + rightEdge);
        Gizmos.DrawLine(actor.VisualCenter.position, actor.VisualCenter.position + leftEdge);
    }
}
