/*
 * Defines a climbable ladder along the world Y axis, or the X axis when horizontal, running from
 * Bottom to Top around the object's position. The offset and width setters clamp their input and
 * call UpdateLadderValues. That method recomputes the endpoints and resizes the box collider.
 * Trigger contact hands the ladder to the player through EnterLadder. The player's physics
 * TakeControl and ReleaseControl events switch the collider between solid and trigger.
 */
using UnityEngine;

/// <summary>
/// Manages ladders moving vertially and horizontally.
/// </summary>
[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(AudioSource))]
public class RNRLadder : MonoBehaviour
{
    [SerializeField]
    private BoxCollider _boxCollider;
    [SerializeField]
    private float _topOffset = 1.0f;
    [SerializeField]
    private float _bottomOffset = 1.0f;
    [SerializeField]
    private float _width = 1.0f;
    /// <summary>
    /// World-space endpoints that are only recalculated by UpdateLadderValues, so they go stale if
    /// the object moves without a call to it.
    /// </summary>
    [SerializeField]
    private Vector3 _top = Vector3.zero;
    [SerializeField]
    private Vector3 _bottom = Vector3.zero;

    [SerializeField]
    private bool _isHorizontalLadder = false;
    public float ZDepth = 2.0f;
    public float ExtraWalkDistance = 0.6f;
    public bool IsTransitionLadder = true;
    public bool IsForceMovement = false;
    public bool IsLockFacing = false;
    public bool IsAutoMove = false;
    public EventsDelegatesAndEnums.ForceMoveDirection AutoMoveDirection = 
        EventsDelegatesAndEnums.ForceMoveDirection.North;
    public float ScreenFadeSpeed = 5.0f;
    public float CenterDriftLength = 1.25f;
    public float HorizontalYDriftOffset = 0.25f;

    public bool IsSetPlayerZ = false;
    public Transform PlayerZOffset = null;

    public Transform NorthExit = null;
    public Transform SouthExit = null;
    public Transform EastExit = null;
    public Transform WestExit = null;

    public bool IsHorizontalLadder
    {
        get { return _isHorizontalLadder; }
        set
        {
            _isHorizontalLadder = value;
            UpdateLadderValues();
        }
    }

    public float TopOffset
    {
        get { return _topOffset; }
        set
        {
            // Neither end may sit closer than 0.3 to the ladder origin.
            _topOffset = Mathf.Max(0.3f, value);
            UpdateLadderValues();
        }
    }

    public float BottomOffset
    {
        get { return _bottomOffset; }

        set
        {
            _bottomOffset = Mathf.Max(0.3f, value);
            UpdateLadderValues();
        }
    }

    public float Width
    {
        get { return _width; }

        set
        {
            // Negative widths become 0, which gives a collider with no thickness across the
            // ladder.
            _width = Mathf.Max(0.0f, value);
            UpdateLadderValues();
        }
    }

    public Vector3 Top
    {
        get { return _top; }
    }

    public Vector3 Bottom
    {
        get { return _bottom; }
    }

    private void Awake()
    {
        _boxCollider = GetComponent<BoxCollider>();
    }

    private void Start()
    {
        // The ladder subscribes to the player's physics events, so every ladder in the scene
        // changes its collider mode together.
        GlobalData.Player.Actor.Physics.TakeControl += MakeColliderSolid;
        GlobalData.Player.Actor.Physics.ReleaseControl += MakeColliderTrigger;
    }

    private void MakeColliderSolid()
    {
        collider.isTrigger = false;
    }

    private void MakeColliderTrigger()
    {
        collider.isTrigger = true;
    }

    private void OnTriggerEnter(Collider aOther)
    {
        // The player is handed only this ladder, and only when it is not already the one being
        // climbed, so repeated contacts do not call EnterLadder again.
        if(aOther.CompareTag("Player") && 
            GlobalData.Player.ClimbingLadder != this)
        {
            GlobalData.Player.EnterLadder(this);
        }
    }

    private void OnTriggerStay(Collider aOther)
    {
        // The same check runs while the player stays inside, so a player still overlapping after
        // ClimbingLadder changes is entered onto this ladder again.
        if(aOther.CompareTag("Player") && 
            GlobalData.Player.ClimbingLadder != this)
        {
            GlobalData.Player.EnterLadder(this);
        }
    }

    public void UpdateLadderValues()
    {
        // The collider is fetched here as well, so the method works even if it runs before Awake
        // has cached it.
        if(_boxCollider == null)
        {
            _boxCollider = GetComponent<BoxCollider>();
        }

        if(IsHorizontalLadder)
        {
            _top = transform.position + new Vector3(TopOffset, 0.0f, 0.0f);
            _bottom = transform.position - new Vector3(BottomOffset, 0.0f, 0.0f);

            // Total collider length less walk buffer on each side. Width and depth as needed
            _boxCollider.size = new Vector3(_top.x - _bottom.x - ExtraWalkDistance, Width, ZDepth);
            // Offset center to allow for walking beyond collider
            _boxCollider.center = new Vector3((_top.x + _bottom.x) / 2.0f - transform.position.x, 0.0f, 0.0f);
        }
        else
        {
            // Worked example with position y 5, TopOffset 2, BottomOffset 1 and ExtraWalkDistance
            // 0.6: top is y 7 and bottom is y 4. The collider length is 3 − 0.6 = 2.4, and its
            // local centre y is (7 + 4) / 2 − 5 = 0.5. This leaves 0.3 of walkable space beyond
            // each end of the collider.
            _top = transform.position + new Vector3(0.0f, TopOffset, 0.0f);
            _bottom = transform.position - new Vector3(0.0f, BottomOffset, 0.0f);

            // Total collider length less walk buffer on each side. Width and depth as needed
            _boxCollider.size = new Vector3(Width, _top.y - _bottom.y - ExtraWalkDistance, ZDepth);
            // Offset center to allow for walking beyond collider
            _boxCollider.center = new Vector3(0.0f, (_top.y + _bottom.y) / 2.0f - transform.position.y, 0.0f);
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.DrawLine(_top, _bottom);
        Gizmos.DrawSphere(_top, 0.05f);
        Gizmos.DrawSphere(_bottom, 0.05f);

        Gizmos.DrawIcon(transform.position, "Ladder", false);
    }

    [RNRMessengableAttribute]
    public void EnableAutoMove()
    {
        IsAutoMove = true;
    }

    [RNRMessengableAttribute]
    public void DisableAutoMove()
    {
        IsAutoMove = false;
    }

    [RNRMessengableAttribute]
    public void SetAutoMoveNorth()
    {
        // Each directional setter also turns auto-move on, so a single message both enables it and
        // chooses the direction.
        EnableAutoMove();
        AutoMoveDirection = EventsDelegatesAndEnums.ForceMoveDirection.North;
    }

    [RNRMessengableAttribute]
    public void SetAutoMoveEast()
    {
        EnableAutoMove();
        AutoMoveDirection = EventsDelegatesAndEnums.ForceMoveDirection.East;
    }

    [RNRMessengableAttribute]
    public void SetAutoMoveSouth()
    {
        EnableAutoMove();
        AutoMoveDirection = EventsDelegatesAndEnums.ForceMoveDirection.South;
    }

    [RNRMessengableAttribute]
    public void SetAutoMoveWest()
    {
        EnableAutoMove();
        AutoMoveDirection = EventsDelegatesAndEnums.ForceMoveDirection.West;
    }
}
