/*
 * Jumps the actor toward the player in a straight cardinal direction. DistanceActivate requests
 * the jump when the actor is alive and the player is nearly in line on either axis. On start, the
 * jump speed, direction, facing and animation are set, and the duration comes from the jump clip.
 * Perform moves the actor every frame until that time passes.
 */
using UnityEngine;

public class RNRCardinalJumpBehavior : RNRDistanceActivateBehavior
{
    public float JumpSpeed = 200.0f;
    public float MaxPerpendicularDistance = 30.0f;
    
    private float _jumpTimer = 0.0f;
    private float _jumpLength = 0.0f;
    private Vector3 _moveDirection = Vector3.zero;

    protected override void Start()
    {
        base.Start();

        BehaviorStarted += new EventsDelegatesAndEnums.BehaviorEventHandler(SetJumpValues);
        BehaviorCompleted += new EventsDelegatesAndEnums.BehaviorEventHandler(ResetCooldown);
        BehaviorExited += new EventsDelegatesAndEnums.BehaviorEventHandler(ResetCooldown);
    }

    private void ResetCooldown(RNRAIBehavior aBehavior)
    {
    }

    private void SetJumpValues(RNRAIBehavior aBehavior)
    {
        Handler.Actor.SetSpeed(JumpSpeed);
        // Picks the cardinal direction from the actor toward the player.
        _moveDirection = RNRHelper.GetBestCardinalDirection(Handler.Actor.VisualCenter.position, GlobalData.Player.VisualCenter.position);
        Handler.Actor.ForceSetFacingDirection(_moveDirection);
        Handler.Actor.SetAnimationState("Jump");
        _jumpTimer = 0.0f;

        // Read after the Jump state is set, and slightly shortened; for example, a 0.6 s clip
        // gives 0.55 s.
        _jumpLength = Handler.Actor.SpriteAnimation.GetCurrentAnimation().length - 0.05f;
    }

	public override bool Perform()
	{
        // Moves before the time check, so the completing frame still moves.
        Handler.Actor.Move(_moveDirection);

        if (_jumpTimer > _jumpLength)
            return true;

        _jumpTimer += Time.deltaTime;

		return false;
	}

    protected override void Update()
    {
        base.Update();
    }

    public override void DistanceActivate()
    {
        // Actors with no hit points left never start a jump.
        if (Handler.Actor.HitPoints <= 0)
            return;

        Vector3 aPlayerPos = GlobalData.Player.VisualCenter.position;
        Vector3 aBehaviorPos = Handler.VisualCenter;
        // Both branches give the absolute x difference; the next line does the same for y.
        float aPerpendicularPlayerToBehaviourDistanceX = aPlayerPos.x > aBehaviorPos.x ? Mathf.Abs(aPlayerPos.x - aBehaviorPos.x) : Mathf.Abs(aBehaviorPos.x - aPlayerPos.x);
        float aPerpendicularPlayerToBehaviourDistanceY = aPlayerPos.y > aBehaviorPos.y ? Mathf.Abs(aPlayerPos.y - aBehaviorPos.y) : Mathf.Abs(aBehaviorPos.y - aPlayerPos.y);

        // Either axis is enough. For example, an x gap of 10 and a y gap of 50 activate at the
        // default of 30.
        if (aPerpendicularPlayerToBehaviourDistanceX < MaxPerpendicularDistance
            || aPerpendicularPlayerToBehaviourDistanceY < MaxPerpendicularDistance)
            Handler.ActivateBehavior<RNRCardinalJumpBehavior>();

	}
}
