using UnityEngine;

/// <summary>
/// Handles the priority behavior on monster spawn of jumping back towards the center of the room
/// </summary>
public class RNRSpawnJumpBehavior : RNRActivateBehavior 
{
	//Settings
    /// <summary>
    /// How fast the monster goes while jumping
    /// </summary>
    public float JumpSpeed = 100;	
	//private variables
	private float _jumpTimer;
	private Vector3 _moveDirection = Vector3.zero;
	public float _jumpLength = 0f;
	public RNRHealthComponent Health;

	//Methods
    protected override void Awake()
    {
        base.Awake();
        
        // Subscribed in Awake rather than Start, so a start that happens immediately after
        // spawning is still handled.
        BehaviorStarted += BeginSpawnJump;
        BehaviorCompleted += SetIdleAnimation;
    }
    protected override void Start()
    {
        base.Start();
    }
    private void BeginSpawnJump(RNRAIBehavior aBehavior)
    {
        _jumpTimer = 0;
        // The jump lasts exactly as long as the SLI_BackJump clip.
        _jumpLength = Handler.Actor.SpriteAnimation.GetAnimation("SLI_BackJump").length;
        Handler.Actor.SetSpeed(JumpSpeed);

        if (Health == null)
        {
            Health = Handler.GetComponent<RNRHealthComponent>();
        }
        // The monster stays invulnerable for the whole jump; SetIdleAnimation restores damage on
        // completion.
        Health.CanBeDamaged = false;
    }
    private void SetIdleAnimation(RNRAIBehavior aBehavior)
    {
        Handler.Actor.SetAnimationState("Idle");
        Health.CanBeDamaged = true;
    }
    public override bool Perform()
    {
        // Moves before the time check, so the final frame still moves. The direction must be set
        // through SetMoveDirection beforehand, or it stays zero.
        Handler.Actor.Move(_moveDirection);

        if (_jumpTimer > _jumpLength)
        {
            return true;
        }        

        _jumpTimer += Time.deltaTime;
        return false;
    }
    public void SetMoveDirection(Vector3 aDirection)
    {
        _moveDirection = aDirection;
        Handler.Actor.ForceSetFacingDirection(_moveDirection);
    }
}
