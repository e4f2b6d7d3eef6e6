/*
 * Walks toward the player at Speed, stopping within ReachedDistance, and reports completion after
 * BehaviorLength seconds.
 */
using UnityEngine;

public class RNRTENTAFollowPlayerBehavior : RNRPatternBehavior
{
    public float Speed = 15.0f;
    public float ReachedDistance = 1.5f;
    public float BehaviorLength = 10.0f;
    
    private float _timer;

    protected override void Start()
    {
        base.Start();
        BehaviorStarted += BeginFollow;
    }

    private void BeginFollow(RNRAIBehavior aBehavior)
    {
        Handler.Actor.SetSpeed(Speed);
        _timer = 0.0f;
    }

    public override bool Perform()
    {
        Vector3 playerDiff = GlobalData.Player.VisualCenter.position - transform.position;
        // z is zeroed so depth affects neither the distance check nor the move.
        playerDiff.z = 0;

        if (playerDiff.magnitude > ReachedDistance)
        {
            Handler.Actor.Move(playerDiff);
        }

        // The timer is reset on start, so each run of the behavior lasts BehaviorLength.
        _timer += Time.deltaTime;

        // With the defaults, Perform returns true on the first frame after 10 seconds.
        return _timer > BehaviorLength;
    }
}
