/*
 * Runs a two-phase dash attack with two claws. First the boss faces the player and pulls each idle
 * claw to a point ClawOffset to its left and right. Once both claws are within ReachedDistance, it
 * calls SpinIn and starts dashing. While dashing, the claws orbit the boss on opposite sides. The
 * boss keeps aiming at the player for DashDelay seconds, then dashes at DashSpeed along a fixed
 * direction for DashLength seconds, then spins the claws out and reports completion.
 * BeginDashAttack resets the phase flags and cancels any smash in progress.
 */
using UnityEngine;

public class RNRRuinWhirlwindBehavior : RNRActivateBehavior
{
    public RNRRuinClaw ClawLeft;
    public RNRRuinClaw ClawRight;

    public float MoveSpeed = 15.0f;
    public float DashSpeed = 40.0f;
    public float ReachedDistance = 0.1f;
    public float ClawOffset = 1.0f;
    public float ClawRotateSpeed = 5.0f;
    public float DashDelay = 1.0f;
    public float DashLength = 1.0f;

    private Vector3 _dashDirection = Vector3.zero;
    private bool _isDashing = false;
    private bool _isMoving = false;
    private float _rotation;
    private float _timer = 0;

    //--------------------------------
    // Overriden Methods
    //--------------------------------

    protected override void Start()
    {
        base.Start();

        BehaviorStarted += BeginDashAttack;
    }

    //--------------------------------
    // Private Methods
    //--------------------------------

    private void BeginDashAttack(RNRAIBehavior aBehavior)
    {
        Handler.Actor.SetSpeed(MoveSpeed);
        _isDashing = false;
        _isMoving = false;
        _rotation = 0;
        _timer = 0;
        ClawLeft.CancelSmash();
        ClawRight.CancelSmash();
    }

    public override bool Perform()
    {
        if (_isDashing)
        {
            if (_isMoving)
            {
                // _timer only advances while dashing, so it counts from the moment both claws were
                // in place. With the defaults, the dash ends 2 seconds after that.
                bool readyToSpin = _timer > DashDelay + DashLength;

                if (readyToSpin)
                {
                    ClawLeft.SpinOut();
                    ClawRight.SpinOut();
                    return true;
                }

                Handler.Actor.Move(_dashDirection);
            }
            else
            {
                if (_timer > DashDelay)
                {
                    _isMoving = true;
                    // The direction is captured once, so the dash does not follow the player after
                    // it begins.
                    _dashDirection = GlobalData.Player.VisualCenter.position - _transform.position;
                    Handler.Actor.SetSpeed(DashSpeed);
                }

                Handler.Actor.SetDesiredFacingDirection(GlobalData.Player.VisualCenter.position - _transform.position);
            }

            // The claws are placed at equal and opposite offsets along this vector. _rotation
            // grows by ClawRotateSpeed per second and wraps at 360.
            Vector3 moveTarget = UnityHelper.AngleToXYVector(_rotation);
            ClawLeft.SetMoveTarget(_transform.position - moveTarget * ClawOffset, -moveTarget);
            ClawRight.SetMoveTarget(_transform.position + moveTarget * ClawOffset, moveTarget);
            _rotation += Time.deltaTime * ClawRotateSpeed;
            _rotation %= 360;
            _timer += Time.deltaTime;
        }
        else
        {
            // Vector2.Distance ignores z, so only the x and y alignment of the claws is checked.
            bool leftIsReady = Vector2.Distance(ClawLeft.transform.position, _transform.position + Vector3.left * ClawOffset) < ReachedDistance;
            bool rightIsReady = Vector2.Distance(ClawRight.transform.position, _transform.position + Vector3.right * ClawOffset) < ReachedDistance;
            
            if (leftIsReady && rightIsReady)
            {
                _isDashing = true;
                ClawLeft.SpinIn();
                ClawRight.SpinIn();
            }

            Handler.Actor.SetDesiredFacingDirection(GlobalData.Player.VisualCenter.position - _transform.position);

            // A claw that is smashing or swiping is left alone and only gets a new target once
            // idle. The right claw's call passes no facing argument.
            if (ClawLeft.IsSmashing == false && ClawLeft.IsSwiping == false)
            {
                ClawLeft.SetMoveTarget(_transform.position + Vector3.left * ClawOffset, Vector3.left);
            }
            
            if (ClawRight.IsSmashing == false && ClawRight.IsSwiping == false)
            {
                ClawRight.SetMoveTarget(_transform.position + Vector3.right * ClawOffset);
            }
        }

        return false;
    }
}
