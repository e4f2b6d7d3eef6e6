/*
 * Runs the dragon knight's breath attack. The boss flies along a cubic Bézier curve to a hover
 * point above a randomly chosen tower. It then descends at LandSpeed until StopLandingMovement is
 * called. In the code shown, TowerLand changes state only when SpawnFireBreath runs, which
 * switches to FireBreath and fires a spread toward the player. BreathEndDelay seconds later, the
 * slam behavior is activated. Perform never reports completion, so the slam activation is what
 * ends this attack. Picking the west tower flips the core sprites, and EndBehavior flips them
 * back.
 */
using System;
using System.Linq;
using UnityEngine;

public class RNRDragonKnightBreathBehavior : RNRActivateBehavior
{
    public enum BreathBehaviorState
    {
        TowerHover,
        TowerLand,
        FireBreath,
    }
    public Transform WestTower;
    public Transform EastTower;
    public Transform DescendTop;
    public RNRDragonKnightBreathBehavior.BreathBehaviorState BehaviorState;
    public RNR_BOSS_Dragon_Knight_Anim_Controller Animator;
    public float LandHeight = 300f;
    public float HoverReachedDistance = 10f;
    public float HoverSpeed = 1000f;
    public float LandSpeed = 500f;
    public Vector3 WestTowerFireOffset = Vector3.zero;
    public Vector3 EastTowerFireOffset = Vector3.zero;
    public Vector3 StartTangent = Vector3.zero;
    public Vector3 EndTangent = Vector3.zero;
    public float HoverLength = 4f;
    /// <summary>
    /// Set in BeginBehavior and used afterward to pick the fire offset and to undo the sprite flip.
    /// </summary>
    public bool _isWestTower;
    public GameObject BreathProjectile;
    public int BreathShotCount = 3;
    public float BreathShotAngle = 40f;
    public float BreathEndDelay = 5f;

    /// <summary>
    /// Makes SpawnFireBreath run only once per attack, until BeginBehavior clears it.
    /// </summary>
    private bool _breathSpawned;
    private float _attackTimer;
    private float _bezierTimer;
    private Vector3 _bezierStart = Vector3.zero;
    private Vector3 _bezierEnd = Vector3.zero;
    private Vector3 _bezierStartTangent = Vector3.zero;
    private Vector3 _bezierEndTangent = Vector3.zero;
    /// <summary>
    /// Cleared by StopLandingMovement to halt the downward move in TowerLand.
    /// </summary>
    private bool _isLandingMove = true;

    /// <summary>
    /// The hover point is LandHeight straight above the tower's landing point.
    /// </summary>
    public Vector3 WestTowerHover
    {
        get
        {
            return WestTower.position + Vector3.up * LandHeight;
        }
    }
    public Vector3 EastTowerHover
    {
        get
        {
            return EastTower.position + Vector3.up * LandHeight;
        }
    }
    /// <summary>
    /// The curve tangents are authored for the east tower. West uses them with X mirrored.
    /// </summary>
    public Vector3 WestStartTangent
    {
        get
        {
            return new Vector3(-StartTangent.x, StartTangent.y, StartTangent.z);
        }
    }
    public Vector3 WestEndTangent
    {
        get
        {
            return new Vector3(-EndTangent.x, EndTangent.y, EndTangent.z);
        }
    }
    public Vector3 EastStartTangent
    {
        get
        {
            return StartTangent;
        }
    }
    public Vector3 EastEndTangent
    {
        get
        {
            return EndTangent;
        }
    }
    public Vector3 FireOrigin
    {
        get
        {
            return _isWestTower ? (transform.position + WestTowerFireOffset) : (transform.position + EastTowerFireOffset);
        }
    }

	protected override void Start ()
	{
		base.Start();
		RNRDragonBossData data = (RNRDragonBossData) FindObjectOfType(typeof(RNRDragonBossData));
		// The towers and flight top come from the scene's RNRDragonBossData and replace any values
		// set in the inspector.
		EastTower = data.EastTowerLand;
        WestTower = data.WestTowerLand;
        DescendTop = data.FlightTop;
        BehaviorStarted += BeginBehavior;
		BehaviorExited += EndBehavior;
		BehaviorCompleted += EndBehavior;
	}

	private void BeginBehavior(RNRAIBehavior aBehavior)
	{
		_bezierStart = Handler.transform.position;
        if (UnityEngine.Random.value > 0.5f)
        {
            _isWestTower = true;
            Animator.FlipCoreSprites();
            _bezierEnd = WestTowerHover;
            // The control points are the endpoints minus the tangent offsets, so the curve's shape
            // follows from StartTangent and EndTangent.
            _bezierStartTangent = _bezierStart - WestStartTangent;
            _bezierEndTangent = _bezierEnd - WestEndTangent;
        }
        else
        {
            _isWestTower = false;
            _bezierEnd = EastTowerHover;
            _bezierStartTangent = _bezierStart - EastStartTangent;
            _bezierEndTangent = _bezierEnd - EastEndTangent;
        }
		BehaviorState = BreathBehaviorState.TowerHover;
        Handler.Actor.SetSpeed(HoverSpeed);
		_isLandingMove = true;

		_attackTimer = 0;
		_bezierTimer = 0;
		_breathSpawned = false;
    }

	private void EndBehavior(RNRAIBehavior aBehavior)
	{
		if (_isWestTower == true)
			Animator.FlipCoreSprites();
    }

	public override bool Perform ()
	{
		switch (BehaviorState)
		{
			case BreathBehaviorState.TowerHover:
				PerformTowerHover();
				break;
			case BreathBehaviorState.TowerLand:
				PerformTowerLand();
				break;
			case BreathBehaviorState.FireBreath:
				PerformFireBreath();
				break;
            default:
                break;
		}
		return false;
	}

	private void PerformTowerHover()
	{
		// End bezier after reaching tower land node
		if (Vector2.Distance(_bezierEnd, Handler.transform.position) < HoverReachedDistance)
		{
			BehaviorState = BreathBehaviorState.TowerLand;
			Handler.Actor.SetSpeed(LandSpeed);
			Handler.Actor.SetAnimationState("Land");
			return;
		}

		// Move along bezier curve
		float percent = Mathf.Min(_bezierTimer / HoverLength, 1);
		Handler.transform.position = UnityHelper.Bezier3(_bezierStart, _bezierEnd, _bezierStartTangent, _bezierEndTangent, percent);
		_bezierTimer += Time.deltaTime;
	}

	private void PerformTowerLand()
	{
		// If landing is not over, move down until end of land mode
		if (_isLandingMove)
			Handler.Actor.Move(Vector3.down);
    }

	private void PerformFireBreath()
	{
		// Spawn breath only once
		if (!_breathSpawned)
			SpawnFireBreath();

		// Switch to slam behavior AFTER attack
		if (_attackTimer > BreathEndDelay)
			Handler.ActivateBehavior<RNRDragonKnightSlamBehavior>();
		_attackTimer += Time.deltaTime;
    }

	public void BeginBreathAttack()
	{
		// Do not perform attack if interrupted
		if (Handler.CurrentBehavior != this)
			return;
		Handler.Actor.SetAnimationState("Fire Breath");
    }

	public void SpawnFireBreath()
	{
		BehaviorState = BreathBehaviorState.FireBreath;

		// Shoot shotgun spread towards player
		float start = UnityHelper.Vector2ToAngle(GlobalData.Player.VisualCenter.position - FireOrigin) - BreathShotAngle / 2;
		float changeAmount = BreathShotAngle / (BreathShotCount - 1);
		for (int i = 0; i < BreathShotCount; i++)
		{
			Vector3 moveDir = UnityHelper.AngleToXYVector((start + changeAmount * i));
			Instantiate(BreathProjectile, FireOrigin, RNRHelper.GetZRotation(moveDir));
		}
		_breathSpawned = true;
    }

	public void StopLandingMovement()
	{
        _isLandingMove = false;
    }

    public override void DebugDraw()
    {
        base.DebugDraw();

        // Draw fire breath origins
        Gizmos.DrawSphere(transform.position + WestTowerFireOffset, 0.1f);
        Gizmos.DrawSphere(transform.position + EastTowerFireOffset, 0.1f);

        // If bezier does not exist, exit
        if (DescendTop == null || WestTower == null || EastTower == null)
            return;
    }
}
