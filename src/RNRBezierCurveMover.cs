/*
 * Moves the object along a cubic Bezier curve over a fixed duration, while a shadow marker waits
 * at the landing point and fades in near the end. Initialize caches the transform and the shadow's
 * resting local offset, and BeginMove calls it itself, so BeginMove can run before Start.
 * BeginMove resets the timer and hides the shadow. FixedUpdate then samples the curve each physics
 * step until the clamped progress reaches 1. EndMove restores the shadow, triggers the optional
 * explosive and re-enables the collider. The collider stays disabled for the whole flight.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RNRBezierCurveMover : MonoBehaviour
{
    public Vector3 StartPosition = Vector3.zero;
    public Vector3 EndPosition = Vector3.zero;
    public Vector3 StartTangent = Vector3.zero;
    public Vector3 EndTangent = Vector3.zero;
    /// <summary>
    /// Duration of the flight in the same time units that FixedUpdate adds to the move timer.
    /// </summary>
    public float MoveLength = 3.0f;
    /// <summary>
    /// Fraction of the path (0 to 1) after which the shadow starts fading in; a value of 1 or more
    /// keeps it transparent for the whole flight, because progress never exceeds 1.
    /// </summary>
    public float ShadowVisableTime = 0.75f;
    public RNRExplosive Explosive = null;
    public Renderer SpriteRenderer = null;
    public bool IsBeginOnStart = false;
    public bool IsAlignRotation = false;
    public Transform Shadow = null;
    private Vector3 _previousPosition = Vector3.zero;
    private Vector3 _currentPosition = Vector3.zero;
    /// <summary>
    /// Shadow's local position captured once in Initialize; it is reused both as the world offset
    /// from EndPosition during flight and as the restored local position in EndMove.
    /// </summary>
    private Vector3 _shadowDefaultPosition = Vector3.zero;
    private bool _isInitialized = false;

    private float _moveTimer = 0.0f;
    private bool _isMoving = false;
    private Transform _transform = null;
    public bool IsMoving
    {
        get
        {
            return _isMoving;
        }
    }

    /// <summary>
    /// Idempotent setup; Shadow must be assigned, since its local position is read here.
    /// </summary>
    public void Initialize()
    {
        if (_isInitialized)
        {
            return;
        }
        _transform = transform;
        _shadowDefaultPosition = Shadow.localPosition;
        _isInitialized = true;
    }

    private void Start()
    {
        Initialize();
        if (IsBeginOnStart)
        {
            BeginMove();
        }
    }

    /// <summary>
    /// Only stores the curve; nothing moves until BeginMove is called.
    /// </summary>
    public void SetupCurve(Vector3 aStartPoint, Vector3 aEndPoint, Vector3 aStartTangent, Vector3 aEndTangent)
    {
        StartPosition = aStartPoint;
        EndPosition = aEndPoint;
        StartTangent = aStartTangent;
        EndTangent = aEndTangent;
    }

    public void BeginMove(Vector3 aStartPoint, Vector3 aEndPoint, Vector3 aStartTangent, Vector3 aEndTangent)
    {
        SetupCurve(aStartPoint, aEndPoint, aStartTangent, aEndTangent);
        BeginMove();
    }

    /// <summary>
    /// Snaps the object to StartPosition immediately, so the first FixedUpdate sample (progress 0)
    /// starts from a consistent point.
    /// </summary>
    public void BeginMove()
    {
        Initialize();
        _moveTimer = 0.0f;
        _isMoving = true;
        _previousPosition = _transform.position;
        _currentPosition = StartPosition;
        _transform.position = _currentPosition;

        // Places the shadow at the landing point in world space and makes it fully transparent
        // until the fade threshold is crossed.
        Shadow.transform.position = EndPosition + _shadowDefaultPosition;
        Shadow.transform.rotation = Quaternion.identity;
        Color color = Shadow.renderer.material.GetColor("_Multiply");
        color.a = 0.0f;
        Shadow.renderer.material.SetColor("_Multiply", color);
        // RNRHelper.AddMaterialDestructor is given the shadow object right after its renderer's
        // material is used, as in the portrait code.
        RNRHelper.AddMaterialDestructor(Shadow.gameObject);

        if (IsAlignRotation)
        {
            // The first frame has no previous position to diff against, so the start tangent
            // supplies the initial facing.
            _transform.rotation = RNRHelper.GetZRotation(StartTangent);
        }

        if (collider != null)
        {
            collider.enabled = false;
        }
    }

    /// <summary>
    /// Called automatically once progress reaches 1, but it is public and can also end a flight
    /// early.
    /// </summary>
    public void EndMove()
    {
        _isMoving = false;
        // Rotation is reset to identity even when IsAlignRotation is off.
        _transform.rotation = Quaternion.identity;

        Shadow.localPosition = _shadowDefaultPosition;
        Shadow.transform.rotation = Quaternion.identity;
        Color color = Shadow.renderer.material.GetColor("_Multiply");
        color.a = 1.0f;
        Shadow.renderer.material.SetColor("_Multiply", color);

        if (Explosive != null)
        {
            Explosive.TriggerExplosion();
        }

        if (collider != null)
        {
            collider.enabled = true;
        }
    }

    private void FixedUpdate()
    {
        if (!_isMoving)
        {
            return;
        }

        // Progress is clamped to 1, so the timer overshooting MoveLength still lands exactly on
        // EndPosition and satisfies the equality check below.
        float percent = Mathf.Min(1.0f, _moveTimer / MoveLength);

        _previousPosition = transform.position;
        _currentPosition = UnityHelper.Bezier3(StartPosition, EndPosition, StartTangent, EndTangent, percent);
        _transform.position = _currentPosition;

        // The shadow is re-pinned every step, presumably because it is a child of the moving
        // object and would otherwise travel with it.
        Shadow.transform.position = EndPosition + _shadowDefaultPosition;
        Shadow.transform.rotation = Quaternion.identity;
        Color color = Shadow.renderer.material.GetColor("_Multiply");
        // Linear ramp from 0 at the threshold to 1 at the end; with 0.75, progress 0.875 gives
        // (0.875 - 0.75) / 0.25 = 0.5 alpha.
        color.a = percent > ShadowVisableTime ? (percent - ShadowVisableTime) / (1.0f - ShadowVisableTime) : 0.0f;
        Shadow.renderer.material.SetColor("_Multiply", color);

        if (IsAlignRotation)
        {
            // Faces along the last step's displacement, so the sprite follows the curve's
            // direction of travel.
            _transform.rotation = RNRHelper.GetZRotation(_currentPosition - _previousPosition);
        }

        if (percent == 1.0f)
        {
            EndMove();
        }
        else
        {
            // The timer advances after sampling, so the first step samples progress 0 and the move
            // ends one step after the timer reaches MoveLength.
            _moveTimer += Time.deltaTime;
        }
    }

    private IEnumerator DisableRendererOnStart()
    {
        SpriteRenderer.enabled = false;

        yield return new WaitForSeconds(0.1f);

        SpriteRenderer.enabled = true;
    }

    private void OnDrawGizmos()
    {
    }
}
