/*
 * Animates the dial for the rotating-room puzzle. SetNextState counts how many forward steps,
 * wrapping at RoomIcons.Length, separate the old state from the new one. It sets the arrow's start
 * and end angles and returns the total duration. LateUpdate then slides every icon forward one
 * slot per NotchMoveLength seconds and turns the arrow over the whole duration.
 */
using UnityEngine;

public class RNRRotatingRoomDial : MonoBehaviour
{
    public Transform[] RoomIcons = new Transform[0];
    public RNRRotatingRoomManager RoomManager = null;
    public Transform DialArrow = null;
    public EventsDelegatesAndEnums.ComplexDirection StartingDirection = EventsDelegatesAndEnums.ComplexDirection.North;
    public float NotchMoveLength = 1.0f;
    
    /// <summary>
    /// Snapshot of the icons' starting positions, which serve as fixed slots that icons move
    /// between.
    /// </summary>
    private Vector3[] _iconPositions = new Vector3[0];
    private int _previousState = 0;
    private int _currentState = 0;
    private int _notchesToMove = 0;
    private float _timer = 0;

    #region MyRegion
    private float _startAngle = 0;
    private float _endAngle = 0;
    private float _rotateLength = 0;
    private float _arrowTimer = 0; 
    #endregion

    private void Start()
    {
        _iconPositions = new Vector3[RoomIcons.Length];
        for (int i = 0; i < _iconPositions.Length; i++)
        {
            _iconPositions[i] = RoomIcons[i].position;
        }
        
        DialArrow.rotation = RNRHelper.GetZRotation(RNRHelper.ComplexDirectionToXYVector(StartingDirection));
    }

    public float SetNextState(int aState)
    {
        _previousState = _currentState;
        _currentState = aState;

        _notchesToMove = 0;
        int currentNotch = _previousState;

        // Counts forward steps. With 8 icons, going from state 6 to state 1 passes 7, 0 and 1,
        // which is 3 notches. The same state gives 0.
        while (currentNotch != _currentState)
        {
            _notchesToMove++;
            currentNotch = (currentNotch + 1) % RoomIcons.Length;
        }

        _rotateLength = _notchesToMove * NotchMoveLength;
        _startAngle = UnityHelper.Vector2ToAngle(DialArrow.right);
        // With 3 notches the end angle is the start angle plus (8 - 3) * 45 = 225 degrees.
        _endAngle = _startAngle + (8 - _notchesToMove) * 45;
        _arrowTimer = 0;

        return _notchesToMove * NotchMoveLength;
    }

    private void LateUpdate()
    {
        // No notches remaining means no animation this frame.
        if (_notchesToMove <= 0)
            return;

        _timer += Time.deltaTime;
        _arrowTimer += Time.deltaTime;

        // Per-notch progress. At a ratio of 1, icon i sits in slot (i + _previousState + 1) modulo
        // the icon count.
        float ratio = Mathf.Clamp01(_timer / NotchMoveLength);
        for (int i = 0; i < RoomIcons.Length; i++)
        {
            Transform icon = RoomIcons[i];
            int nextIndex = (i + _previousState + 1) % RoomIcons.Length;
            int prevIndex = (i + _previousState) % RoomIcons.Length;

            Vector3 nextPos = _iconPositions[nextIndex];
            Vector3 prevPos = _iconPositions[prevIndex];

            icon.position = prevPos + (nextPos - prevPos) * ratio;
        }

        // The arrow uses _arrowTimer, which is not reset between notches, so it turns once across
        // the full _rotateLength.
        ratio = Mathf.Clamp01(_arrowTimer / _rotateLength);
        DialArrow.transform.rotation =
            RNRHelper.GetZRotation(UnityHelper.AngleToXYVector(_startAngle + (_endAngle - _startAngle) * ratio));

        // After a notch finishes, the base slot advances by one so the next notch starts where the
        // icons came to rest.
        if (_timer > NotchMoveLength)
        {
            _notchesToMove--;
            _previousState = (_previousState + 1) % RoomIcons.Length;
            _timer = 0;
        }
    }
}
