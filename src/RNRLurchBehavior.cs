/*
 * Gives the actor a short dash in a random cardinal direction. On start it resets the motor,
 * applies LurchSpeed, picks and faces a direction, moves once right away and plays "Lurch".
 * Perform keeps moving that way and returns true once more than LurchLength seconds have passed.
 */
using UnityEngine;

public class RNRLurchBehavior : RNRPatternBehavior
{
    public float LurchSpeed = 25; 
    public float LurchLength = 0.35f;
    private float _lurchTimer;
    private Vector3 _moveDirection = Vector3.zero;

    protected override void Start()
    {
        base.Start();

        BehaviorStarted += ResetLurchValues;
    }

    private void ResetLurchValues(RNRAIBehavior aBehavior)
    {
        Handler.Actor.ResetMotor();
        Handler.Actor.SetSpeed(LurchSpeed);

        // The int Range excludes 4, so one of 0 to 3 is cast to a direction.
        int selectedDir = UnityEngine.Random.Range(0, 4);
        _moveDirection = RNRHelper.CardinalDirectionToXYVector((EventsDelegatesAndEnums.CardinalDirection)selectedDir);
		Handler.Actor.ForceSetFacingDirection(_moveDirection);

        // This first Move starts the dash on the start event, before any Perform call.
        Handler.Actor.Move(_moveDirection);
 
        Handler.Actor.SetAnimationState("Lurch");
        _lurchTimer = 0;
    }

    public override bool Perform()
    {
        if (_lurchTimer > LurchLength)
        {
            return true;
        }
        
        Handler.Actor.Move(_moveDirection);
        _lurchTimer += Time.deltaTime;

        return false;
    }
}
