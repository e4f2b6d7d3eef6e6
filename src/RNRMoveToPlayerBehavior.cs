/*
 * Chases the player: starting sets the speed and an optional walk animation, and each Perform
 * moves along GetBestMoveDirection toward the player's visual center without ever completing.
 */
using UnityEngine;

public class RNRMoveToPlayerBehavior : RNRPatternBehavior
{
    public float Speed = 5;
    public string WalkState = "Walk";

    protected override void Start()
    {
        base.Start();

        BehaviorStarted += BeginMove;
    }

    private void BeginMove(RNRAIBehavior aBehavior)
    {
        Handler.Actor.SetSpeed(Speed);
        // An empty WalkState leaves the current animation alone.
        if (WalkState != string.Empty)
        {
			Handler.Actor.SetAnimationState(WalkState);
        }
    }

    public override bool Perform()
    {
        Handler.Actor.Move(Handler.Actor.GetBestMoveDirection(GlobalData.Player.VisualCenter.position));

        return false;
    }
}
