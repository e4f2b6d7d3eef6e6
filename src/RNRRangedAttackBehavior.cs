using UnityEngine;

/// <summary>
/// Handles a monsters firing at the player with a projectile weapon
/// </summary>
public class RNRRangedAttackBehavior : RNRDistanceActivateBehavior 
{	
	//Settings
    /// <summary>
    /// Prefab of the projectile to spawn when firing
    /// </summary>
    public GameObject ProjectilePrefab;
    /// <summary>
    /// When the attack begins, how long to wait before launching the attack
    /// </summary>
    public float AttackDelay = 0.25f;
    /// <summary>
    /// Whether to aim directly at the player or to fire in cardinal directions
    /// </summary>
    public bool AimAtPlayer = false;
    /// <summary>
    /// Whether or not this attack will override monster movement and allow them to attack while moving
    /// </summary>
    public bool CanMoveAndShoot = false;
    /// <summary>
    /// Whether closest bullet spawner (physical spawner) rotates when attack begins
    /// </summary>
    public bool IsRotateSpawner = false;
    /// <summary>
    /// Whether or not to use a static spawn point for the attack, or spawn from one of several specialized ones
    /// </summary>
    public bool IsStaticSpawnOffset = true;
    /// <summary>
    /// The static directional offset used for attacks
    /// </summary>
    public Vector3 StaticOffset;
    /// <summary>
    /// Directional offset for the north direction
    /// </summary>
    public Vector3 NorthOffset;
    /// <summary>
    /// Directional offset for the east direction
    /// </summary>
    public Vector3 EastOffset;
    /// <summary>
    /// Directional offset for the south direction
    /// </summary>
    public Vector3 SouthOffset;
    /// <summary>
    /// Directional offset for the west direction
    /// </summary>
    public Vector3 WestOffset;
    /// <summary>
    /// The speed used if the attack allows for movement while shooting
    /// </summary>
    public float Speed = 25f;
    /// <summary>
    /// If the attack squashes and stretches, the name of the squash and stretch
    /// </summary>
    public string SquashShootAnim = string.Empty;
    public string AnimStateName = "Ranged";
    public RNRBulletSpawner Spawner;
    public bool IsAreaExplode;
    /// <summary>
    /// Whether the monster can be interrupted while attacking or not
    /// </summary>
    public bool IsInterruptOnDamage;
    //private variables
    private float _animLength;
    private float _animTimer;
    private bool _hasTakenDamage;
    private bool _attackBegan;
	
	//Methods
    protected override void Start()
    {
        base.Start();

        BehaviorStarted += BeginAttack;
        BehaviorExited += ResetAttack;
        BehaviorCompleted += ResetAttack;
        Handler.Actor.GetComponent<RNRHealthComponent>().DamageTaken += InterruptAttack;

        if (Spawner != null)
        {
            Spawner.Sprite.enabled = false;
        }
    }
    private void ResetAttack(RNRAIBehavior aBehavior)
    {
    }
    private void InterruptAttack(RNRDamageInfo aDamageInfo)
    {
        if (Handler.CurrentBehavior == this)
        {
            if (IsInterruptOnDamage)
            {
                _hasTakenDamage = true;
            }            
        }
    }
    private void BeginAttack(RNRAIBehavior aBehavior)
    {
        Handler.Actor.ForceSetFacingDirection(GlobalData.Player.VisualCenter.position - Handler.Actor.VisualCenter.position);
        Handler.Actor.SetAnimationState(AnimStateName);
        // The cutoff is just under the clip length, so the behavior ends before the animation
        // loops.
        _animLength = Handler.Actor.SpriteAnimation.GetCurrentAnimation().length - 0.01f;
        _animTimer = 0f;
        _hasTakenDamage = false;
        _attackBegan = false;

        if (CanMoveAndShoot)
        {
            Handler.Actor.SetSpeed(Speed);
        }
        else
        {
            Handler.Actor.ResetMotor();
        }
    }
    public override bool Perform()
    {
        // Damage ends the attack early only when IsInterruptOnDamage is set; see InterruptAttack.
        if (_animTimer > _animLength || _hasTakenDamage)
        {
            return true;
        }

        // _attackBegan guarantees a single launch per activation, after AttackDelay.
        if (!_attackBegan && _animTimer > AttackDelay)
        {
            LaunchAttack();
        }

        _animTimer += Time.deltaTime;

        if (CanMoveAndShoot)
        {
            Handler.Actor.Move(RNRHelper.CardinalDirectionToXYVector(Handler.Actor.CardinalFacingDirection));
        }

        return false;
    }
    private void LaunchAttack()
    {
        Vector3 directionToPlayer = Vector3.zero;

        //Aiming at the player
        if (AimAtPlayer)
        {
            directionToPlayer = GlobalData.Player.VisualCenter.position - Handler.Actor.VisualCenter.position;
        }
        //Aiming in one of the 4 cardinal directions
        else
        {
            directionToPlayer = RNRHelper.CardinalDirectionToXYVector(Handler.Actor.CardinalFacingDirection);
        }

        Quaternion aimRotation = RNRHelper.GetZRotation(directionToPlayer);

        if (ProjectilePrefab != null)
        {
            GameObject attackObject = (GameObject)Instantiate(ProjectilePrefab, transform.position + GetOffset(), aimRotation);

            if (IsAreaExplode)
            {
                attackObject.SendMessage("SetMoveTarget", GlobalData.Player.VisualCenter.position, SendMessageOptions.DontRequireReceiver);
            }

            if (Handler.Actor.CurrentLayer != null)
            {
                // The projectile is assumed to carry RNRLayerElement whenever the actor has a
                // current layer.
                attackObject.GetComponent<RNRLayerElement>().StartLayerName = Handler.Actor.CurrentLayer.Name;
            }
        }

        if (Spawner != null)
        {
            Spawner.PlaySpawnAnim();
            Spawner.transform.position = transform.position + GetOffset();
            
            if (IsRotateSpawner)
            {
                Spawner.transform.rotation = RNRHelper.GetZRotation(RNRHelper.CardinalDirectionToXYVector(Handler.Actor.CardinalFacingDirection));
            }
        }
        
        Handler.Actor.PlaySquashStretch(SquashShootAnim, true);
        _attackBegan = true;
    }
    private Vector3 GetOffset()
    {
        if (IsStaticSpawnOffset)
        {
            return StaticOffset;
        }

        // Any direction that is not North, East or South falls through to WestOffset.
        if (Handler.Actor.CardinalFacingDirection == EventsDelegatesAndEnums.CardinalDirection.North)
        {
            return NorthOffset;
        }
        else if (Handler.Actor.CardinalFacingDirection == EventsDelegatesAndEnums.CardinalDirection.East)
        {
            return EastOffset;
        }
        else if (Handler.Actor.CardinalFacingDirection == EventsDelegatesAndEnums.CardinalDirection.South)
        {
            return SouthOffset;
        }
        else 
        {
            return WestOffset;
        }
    }
    public override void DistanceActivate()
    {
        Handler.ActivateBehavior<RNRRangedAttackBehavior>();
    }
    protected override void Update()
    {
        base.Update();
    }
    public override void DebugDraw()
    {
        base.DebugDraw();

        if (IsStaticSpawnOffset)
        {
            Gizmos.color = Color.black;
            Gizmos.DrawSphere(transform.position + StaticOffset, 0.05f);
        }
        else
        {
            Gizmos.color = Color.red;
            Gizmos.DrawSphere(transform.position + NorthOffset, 0.05f);

            Gizmos.color = Color.blue;
            Gizmos.DrawSphere(transform.position + EastOffset, 0.05f);

            Gizmos.color = Color.green;
            Gizmos.DrawSphere(transform.position + SouthOffset, 0.05f);

            Gizmos.color = Color.magenta;
            Gizmos.DrawSphere(transform.position + WestOffset, 0.05f);
        }
    }
}
