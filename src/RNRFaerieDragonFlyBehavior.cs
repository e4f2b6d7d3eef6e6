/*
 * Flies the actor in one cardinal direction at a time and turns to a random other direction after
 * a random interval. Start picks a random heading and turns away from it at once, which also sets
 * the first interval. Each Perform call turns once the timer passes the interval, then moves. A
 * turn fills a three-slot buffer with the other three directions, picks one, and passes the old
 * and new headings to the animation controller. While that controller is not on its loop
 * animation, the move vector follows the old heading, so the actor keeps going the old way during
 * the turn.
 */
using UnityEngine;

public class RNRFaerieDragonFlyBehavior : RNRPatternBehavior 
{
    public float Speed = 50;
	public RNR_MON_Faerie_Dragon_Anim_Controller AnimController;

    public float MinFlyLength = 1;
    public float MaxFlyLength = 5;
    private float _flightTimer;
    private float _flightInterval;

    public EventsDelegatesAndEnums.CardinalDirection _previousDirection = EventsDelegatesAndEnums.CardinalDirection.North;
    public EventsDelegatesAndEnums.CardinalDirection _currentDirection = EventsDelegatesAndEnums.CardinalDirection.North;
    /// <summary>
    /// Reused buffer that GetPotentialDirections fills on every turn.
    /// </summary>
    private EventsDelegatesAndEnums.CardinalDirection[] _potentialDirections = new EventsDelegatesAndEnums.CardinalDirection[3];

    protected override void Start()
    {
        base.Start();

        // The int overload of Random.Range excludes its upper bound, so this casts one of 0 to 3
        // to the direction enum.
        _currentDirection = (EventsDelegatesAndEnums.CardinalDirection)UnityEngine.Random.Range(0, 4);
        // Turning immediately makes the random pick the previous heading and sets _flightTimer and
        // _flightInterval before the first Perform.
        UpdateFlightDirection();

        Handler.Actor.SetSpeed(Speed);
    }

    public override bool Perform()
    {
        // Strictly greater: with an interval of 2.7 seconds, the turn happens on the first call
        // after the timer passes 2.7, and UpdateFlightDirection resets the timer to 0.
        if (_flightTimer > _flightInterval)
        {
            UpdateFlightDirection();
        }

        Handler.Actor.Move(GetMoveVector());
        _flightTimer += Time.deltaTime;

        // Never reports completion, so flying continues until the handler switches behaviors.
        return false;
    }

    private void UpdateFlightDirection()
    {
        GetPotentialDirections();

        // The turn options are the three directions other than the current one.
        _previousDirection = _currentDirection;
        // Range(0, 3) yields 0, 1 or 2, which covers every slot of the buffer.
        _currentDirection = _potentialDirections[UnityEngine.Random.Range(0, 3)];
        Handler.Actor.ForceSetFacingDirection(_currentDirection);

        AnimController.SetFlightAnimation(_previousDirection, _currentDirection);

        _flightTimer = 0;
        // The float overload includes both bounds, so with the defaults each flight lasts between
        // 1 and 5 seconds.
        _flightInterval = UnityEngine.Random.Range(MinFlyLength, MaxFlyLength);
    }

    private void GetPotentialDirections()
    {
        switch (_currentDirection)
        {
            case EventsDelegatesAndEnums.CardinalDirection.East:
                _potentialDirections[0] = EventsDelegatesAndEnums.CardinalDirection.North;
                _potentialDirections[1] = EventsDelegatesAndEnums.CardinalDirection.West;
                _potentialDirections[2] = EventsDelegatesAndEnums.CardinalDirection.South;
                break;

            case EventsDelegatesAndEnums.CardinalDirection.North:
                _potentialDirections[0] = EventsDelegatesAndEnums.CardinalDirection.East;
                _potentialDirections[1] = EventsDelegatesAndEnums.CardinalDirection.West;
                _potentialDirections[2] = EventsDelegatesAndEnums.CardinalDirection.South;
                break;

            case EventsDelegatesAndEnums.CardinalDirection.West:
                _potentialDirections[0] = EventsDelegatesAndEnums.CardinalDirection.North;
                _potentialDirections[1] = EventsDelegatesAndEnums.CardinalDirection.East;
                _potentialDirections[2] = EventsDelegatesAndEnums.CardinalDirection.South;
                break;

            case EventsDelegatesAndEnums.CardinalDirection.South:
                _potentialDirections[0] = EventsDelegatesAndEnums.CardinalDirection.North;
                _potentialDirections[1] = EventsDelegatesAndEnums.CardinalDirection.West;
                _potentialDirections[2] = EventsDelegatesAndEnums.CardinalDirection.East;
                break;

            // A heading outside the four cases leaves the buffer as it was, which on the first
            // call is the array's default enum values.
            default:
                break;
        }
    }

    private Vector3 GetMoveVector()
    {
        // Until the turn animation reaches its loop, the previous heading drives the movement.
        return RNRHelper.CardinalDirectionToXYVector(AnimController.IsLoopAnim ? _currentDirection : _previousDirection);
    }
}
