/*
 * Moves the actor in straight lines along one axis toward the player until it shares a row or
 * column with them. DistanceActivate compares the player's x and y gaps against the thresholds and
 * activates the behavior. On start, GetAlignMove sets the animation and speed and picks a unit
 * direction into _movement. Perform then moves along that direction each frame, re-picks it every
 * RecalculateInterval seconds, and completes once the player leaves ActivateDistance or the gap
 * falls under a threshold.
 */
using UnityEngine;

public class RNRAlignWithPlayerBehavior : RNRDistanceActivateBehavior 
{
    public string AnimState = "Walk";
    public bool IsAlignVertical = true;
    public bool IsAlignHorizontal = true;
    public float HorizontalThreshold = 20.0f;
    public float VerticalThreshold = 20.0f;
    public float Speed = 25.0f;
    public float RecalculateInterval = 2.5f;

    /// <summary>
    /// Seconds since the last direction choice; GetAlignMove sets it back to zero.
    /// </summary>
    private float _recalculateTimer = 0.0f;
    /// <summary>
    /// Always one of right, left, up or down, so the actor never moves diagonally.
    /// </summary>
    private Vector3 _movement = Vector3.zero;

    protected override void Start()
    {
        base.Start();

        // Every time the behavior starts, a fresh direction is chosen toward the player's current
        // position.
        BehaviorStarted += new EventsDelegatesAndEnums.BehaviorEventHandler(GetAlignMove);
    }

    private void GetAlignMove(RNRAIBehavior aBehavior)
    {
        Handler.Actor.SetAnimationState(AnimState);
        Handler.Actor.SetSpeed(Speed);
        _recalculateTimer = 0.0f;


        if (IsAlignVertical && IsAlignHorizontal)
        {
            float aVerticalDifference = Mathf.Abs(GlobalData.Player.VisualCenter.position.y - Handler.VisualCenter.y);
            float aHorizontalDifference = Mathf.Abs(GlobalData.Player.VisualCenter.position.x - Handler.VisualCenter.x);


            // The smaller gap is closed first. For example, if the player is 10 units away in x
            // and 30 in y, GetVerticalMove runs and the actor moves in x.
            if (aHorizontalDifference < aVerticalDifference) GetVerticalMove();
            else GetHorizontalMove();
        }
        else if (IsAlignHorizontal) GetHorizontalMove();
        else GetVerticalMove();
    }

    /// <summary>
    /// Sets a left or right direction toward the player's x; equal x values give left.
    /// </summary>
    private void GetVerticalMove()
    {
        _movement = GlobalData.Player.VisualCenter.position.x > Handler.VisualCenter.x ? Vector3.right : Vector3.left;

    }

    /// <summary>
    /// Sets an up or down direction toward the player's y; equal y values give down.
    /// </summary>
    private void GetHorizontalMove()
    {
        _movement = GlobalData.Player.VisualCenter.position.y > Handler.VisualCenter.y ? Vector3.up : Vector3.down;
    }

    public override void DistanceActivate()
    {
        float aVerticalDifference = Mathf.Abs(GlobalData.Player.VisualCenter.position.y - Handler.VisualCenter.y);
        float aHorizontalDifference = Mathf.Abs(GlobalData.Player.VisualCenter.position.x - Handler.VisualCenter.x);


        if (IsAlignHorizontal && IsAlignVertical)
        {
            // With both axes enabled, only the smaller gap is tested. For a y gap of 5 and an x
            // gap of 30, 5 is checked against HorizontalThreshold and nothing activates at the
            // default of 20.
            if (aVerticalDifference < aHorizontalDifference) DetermineHorizontalActivate(aVerticalDifference);
            else DetermineVerticalActivate(aHorizontalDifference);
        }
        else 
        {
            if (IsAlignHorizontal) DetermineHorizontalActivate(aVerticalDifference);
            if (IsAlignVertical) DetermineVerticalActivate(aHorizontalDifference);
        }
    }


    /// <summary>
    /// Receives the y gap from DistanceActivate and requests this behavior when it exceeds
    /// HorizontalThreshold.
    /// </summary>
    private void DetermineHorizontalActivate(float aHorizontalDistance)
    {
        if (aHorizontalDistance > HorizontalThreshold)
            Handler.ActivateBehavior<RNRAlignWithPlayerBehavior>();
    }

    private void DetermineVerticalActivate(float aVerticalDistance)
    {
        if (aVerticalDistance > VerticalThreshold)
            Handler.ActivateBehavior<RNRAlignWithPlayerBehavior>();
    }

    public override bool Perform()
    {
        if (Vector3.Distance(GlobalData.Player.VisualCenter.position, Handler.VisualCenter) > ActivateDistance)
            return true;

        if (IsAlignHorizontal)
        {
            float aVerticalDifference = Mathf.Abs(GlobalData.Player.VisualCenter.position.y - Handler.VisualCenter.y);

            // A y gap under HorizontalThreshold counts as aligned, so the behavior completes.
            if (aVerticalDifference < HorizontalThreshold)
                return true;
        }

        if (IsAlignVertical)
        {
            float aHorizontalDifference = Mathf.Abs(GlobalData.Player.VisualCenter.position.x - Handler.VisualCenter.x);

            if (aHorizontalDifference < VerticalThreshold)
                return true;
        }

        // Move in a direction to align with the player.
        Handler.Actor.Move(_movement);

        // Once more than RecalculateInterval seconds have passed, the direction is re-picked.
        // GetAlignMove also reapplies the animation and speed and zeroes the timer.
        if (_recalculateTimer > RecalculateInterval)
            GetAlignMove(this);

        _recalculateTimer += Time.deltaTime;

        return false;
    }
}
