/*
 * Chases the player and lands melee hits, with speed, attack cooldown and exit limits all scaled
 * by the boss's health. Each start fixes a damage budget, a time limit and a cooldown from
 * HealthRatio, and damage taken while this behavior is current counts against the budget. Perform
 * moves toward the player every frame and completes only in the "Walk" state once either limit is
 * reached. An attack is a run of hits timed by DamageDelays, and each hit damages whatever lies
 * within DamageRadius.
 */
using UnityEngine;

public class RNRDragonKnightFollowPlayer : RNRPatternBehavior 
{
    public float MaxSpeed = 400f;
    public float MinSpeed = 200f;
    public float SwingRadius = 2f;
    public float DamageRadius = 3f;

    public float[] DamageDelays = new float[2];

    public float MinAttackCooldown = 1f;
    public float MaxAttackCooldown = 4f;

    public RNRHealthComponent BossHealth;

    public int MaxDamageThreshold = 50;
    public int MinDamageThreshold = 20;

    private int _damageThreshold;
    private int _damageSinceStart;

    public float MaxLengthThreshold = 20;
    public float MinLengthThreshold = 5;

    private float _lengthThreshold;
    private float _timeSinceStart;

    public exSprite Knight;

    public RNRDamageInfo DamageInfo = new RNRDamageInfo();

    public LayerMask MeleeAttackMask;

    public float GetAdjustedSpeed(float aMinSpeed, float aMaxSpeed)
    {
        // Speed rises as health falls. Example: min 200, max 400 and HealthRatio 0.25 give 200 +
        // 200 × 0.75 = 350.
        float delta = aMaxSpeed - aMinSpeed;
        float hprt = 1 - Handler.Actor.HealthRatio;
        return aMinSpeed + (delta * hprt);
    }

    private int _attackIndex;
    private float _attackTimer;
    private float _attackCooldown;
    private bool _isAttacking;

	// Use this for initialization
	protected override void Start() 
    {
        base.Start();

        BehaviorStarted += BeginFollow;
        // Damage is counted only while this behavior is the handler's current one.
        Handler.GetComponent<RNRHealthComponent>().DamageTaken += TrackDamageDuringBehavior;
	}

    private void TrackDamageDuringBehavior(RNRDamageInfo aDamageInfo)
    {
        if (Handler.CurrentBehavior == this)
        {
            _damageSinceStart += aDamageInfo.GetDamageAmount(BossHealth);
        }
    }

    void BeginFollow(RNRAIBehavior aBehavior)
    {
        Handler.Actor.SetAnimationState("Walk");

        // Lower health gives a smaller budget. HealthRatio 0.5 gives 20 + (int)15 = 35, and the
        // cast truncates any fraction.
        _damageThreshold = MinDamageThreshold + (int)((MaxDamageThreshold - MinDamageThreshold) * Handler.Actor.HealthRatio);
        _damageSinceStart = 0;

        _lengthThreshold = MinLengthThreshold + (MaxLengthThreshold - MinLengthThreshold) * Handler.Actor.HealthRatio;
        _timeSinceStart = 0;

        // With the defaults, HealthRatio 0.5 gives a 2.5-second cooldown, and lower health
        // shortens it.
        _attackCooldown = MinAttackCooldown + (MaxAttackCooldown - MinAttackCooldown) * Handler.Actor.HealthRatio;
        _attackTimer = 0;
        _isAttacking = false;
    }

    public override bool Perform()
    {
        // Completion is checked only while the animation state is "Walk", so the behavior cannot
        // end during "Walk Attack".
        if (Handler.Actor.CurrentAnimationState.Name == "Walk")
        {
            if (_damageSinceStart >= _damageThreshold || _timeSinceStart >= _lengthThreshold)
            {
                return true;
            }
        }
            
        Handler.Actor.SetSpeed(GetAdjustedSpeed(MinSpeed, MaxSpeed));
        Handler.Actor.Move(GlobalData.Player.VisualCenter.position - Handler.Actor.VisualCenter.position);

        _timeSinceStart += Time.deltaTime;

        if (_isAttacking)
        {
            // The timer is not reset between hits, so each delay is measured from the attack's
            // start and the entries must increase. For {0.2, 0.5}, the hits land once the timer
            // passes 0.2 and then 0.5, with at most one hit per frame.
            float delay = DamageDelays[_attackIndex];

            if (_attackTimer > delay)
            {
                CalculateAttackDamage();
            }

            _attackTimer += Time.deltaTime;
        }
        else
        {
            // Attack Start
            if (_attackTimer > _attackCooldown && 
                Vector2.Distance(transform.position, GlobalData.Player.VisualCenter.position) < SwingRadius)
            {
                BeginAttack();
            }

            _attackTimer += Time.deltaTime;
        }

        return false;
    }

    void BeginAttack()
    {
        Handler.Actor.SetAnimationState("Walk Attack");
        _attackTimer = 0;

        _isAttacking = true;
        _attackIndex = 0;
    }

    void CalculateAttackDamage()
    {
        foreach (var col in Physics.OverlapSphere(transform.position, DamageRadius, MeleeAttackMask))
        {
            DamageInfo.DamageObject(col.gameObject);
        }

        _attackIndex++;

        // After the last hit the timer resets, so the cooldown counts from the end of the attack.
        if (_attackIndex >= DamageDelays.Length)
        {
            _isAttacking = false;
            _attackTimer = 0;
            _attackIndex = 0;
        }
    }

    public override void DebugDraw()
    {
        Gizmos.color = Color.blue;
        Gizmos.DrawWireSphere(transform.position, SwingRadius);
        Gizmos.color = Color.green;
        Gizmos.DrawWireSphere(transform.position, DamageRadius);
    }
}
