/*
 * Makes the actor hop sideways along a cubic Bezier curve, with the hop lasting as long as the
 * "Hop" animation. Each time the behavior starts, it picks left or right at random, records the
 * start and end points, and mirrors the tangent offsets in x for a left hop. Perform waits
 * HopDelay, then places the actor on the curve, and returns true once the timer reaches the
 * animation length.
 */
using UnityEngine;

public class RNRHopBehavior : RNRPatternBehavior
{
    public float HopDelay = 0.2f;
    public Vector3 RightTangent = Vector3.zero;
    public Vector3 LeftTangent = Vector3.zero;
    public float Distance = 100f;
	public float Speed = 10f;

	private float _jumpTimer;
    private float _length;

    private Vector3 _start = Vector3.zero;
    private Vector3 _end = Vector3.zero;
    private Vector3 _startTan = Vector3.zero;
    private Vector3 _endTan = Vector3.zero;

    protected override void Start()
    {
        base.Start();

        // The direction and curve are rebuilt each time the behavior starts, not just once.
        BehaviorStarted += DetermineJumpDirection;
    }

    private void DetermineJumpDirection(RNRAIBehavior aBehavior)
    {
        _start = Handler.Actor.transform.position;

        // Determine Jump Direction
        Vector3 dir = UnityEngine.Random.value > 0.5f ? Vector3.right : Vector3.left;

		Handler.Actor.SetAnimationState("Hop");
        // Read after setting the state, so the hop duration follows the clip that is now playing.
        _length = Handler.Actor.SpriteAnimation.GetCurrentAnimation().length;

        _end = Handler.Actor.transform.position + dir * Distance;
        if (dir == Vector3.right)
        {
            // Tangent points are offsets from this component's own transform, not the actor's.
            _startTan = transform.position - RightTangent;
            _endTan = transform.position - LeftTangent;
        }
        else
        {
            // A left hop negates the x of the tangent offset so the arc mirrors the right-hand
            // one.
            _startTan = transform.position - new Vector3(-RightTangent.x, RightTangent.y, RightTangent.z);
            _endTan = transform.position - new Vector3(-LeftTangent.x, LeftTangent.y, RightTangent.z);
        }

        Handler.Actor.ForceSetFacingDirection(dir);

        _jumpTimer = 0;
    }

    public override bool Perform()
    {
        // Jump logic

        // Check for if the jump is over
        if (_jumpTimer >= _length)
        {
            return true;
        }


        // Actual jump
        if (_jumpTimer > HopDelay)
        {
            // t = (timer - delay) / (length - delay); for a length of 1 and a delay of 0.2, a
            // timer of 0.6 gives t = 0.5, and t stays below 1.
            Handler.Actor.transform.position = UnityHelper.Bezier3(_start, _end, _startTan, _endTan, (_jumpTimer - HopDelay) / (_length - HopDelay));
		}

        _jumpTimer += Time.deltaTime;
        return false;
    }

    public override void DebugDraw()
    {
        
    }
}
