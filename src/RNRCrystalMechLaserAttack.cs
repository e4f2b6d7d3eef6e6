/*
 * Runs the boss's laser sweep as a five-stage state machine driven by one cumulative timer. The
 * stages are moving to the strafe start, warming the laser up, strafing across the player, winding
 * the laser down and flying back to a player-relative position. Each transition snaps the timer to
 * the exact stage boundary, so later stages measure from fixed offsets. For example, with InLength
 * 2, LaserSpinUpTime 0.5 and StrafeLength 5, the stages span 0–2, 2–2.5, 2.5–7.5, 7.5–8 and 8–10
 * seconds. Perform returns true only when the return flight completes.
 */
using System;
using UnityEngine;

public class RNRCrystalMechLaserAttack : RNRActivateBehavior
{
	public RNRLaser Laser;
	public string AnimState = string.Empty;
	public float InLength = 2f;
    public float LaserSpinUpTime = 0.5f;
	public float StrafeLength = 5f;
	public float OutLength = 2f;
    public float StrafeXOffset = 5f;
    public float StrafeYOffset = 5f;

	private LaserMovementState _moveState;
	private float _strafeDistance = 5f;
	private Vector3 _strafeStart = Vector3.zero;
	private Vector3 _strafeEnd = Vector3.zero;
	private Vector3 _startPoint = Vector3.zero;
	private float _timer;
    private RNRCrystalMechBossData _bossData;
    private Vector3 _strafeOrigin = Vector3.zero;
    private Vector3 _strafeOffset = Vector3.zero;
    /// <summary>
    /// True when the strafe starts on the player's +X side and ends on the −X side.
    /// </summary>
    private bool _isEastMove;

    /// <summary>
    /// Reports the direction flag only during the two travel stages. During every other stage it is
    /// false.
    /// </summary>
    public bool IsMovingEast
    {
        get
        {
            return _isEastMove && (_moveState == LaserMovementState.MoveToStart || _moveState == LaserMovementState.ReturnToStart);
        }
    }

    public bool IsMovingWest
    {
        get
        {
            return !_isEastMove && (_moveState == LaserMovementState.MoveToStart || _moveState == LaserMovementState.ReturnToStart);
        }
    }

	protected override void Start ()
	{
		base.Start();
        RNRCrystalMechBossData[] dataObjs = UnityEngine.Object.FindObjectsOfType(typeof(RNRCrystalMechBossData)) as RNRCrystalMechBossData[];
        if (dataObjs.Length > 0)
        {
            _bossData = dataObjs[0];
            RNRCrystalMechBossData data = dataObjs[0];
            _strafeDistance = data.StrafeDistance;
            // These endpoints come from the arena's strafe origin, but BeginAttack replaces them
            // with player-relative ones each time the attack starts.
            Vector3 offset = Vector3.right * (_strafeDistance / 2f);
            _strafeStart = data.StrafeOrigin.position - offset;
            _strafeEnd = data.StrafeOrigin.position + offset;
            _strafeOrigin = data.StrafeOrigin.position;
            _strafeOffset = Vector3.right * (data.StrafeDistance / 2);
        }

        // Matches the laser's warm-up to the LaserIn stage, so the strafe starts when the laser is
        // ready.
        Laser.WarmUpLength = LaserSpinUpTime;

		BehaviorStarted += BeginAttack;
    }

	private void BeginAttack(RNRAIBehavior aBehavior)
	{
		_moveState = LaserMovementState.MoveToStart;
		_timer = 0f;
		// The current position is where the move into the strafe begins.
		_startPoint = Handler.transform.position;

        Vector3 playerCenter = GlobalData.Player.VisualCenter.position;
        // A coin flip picks which side of the player the strafe starts from. The sweep is
        // StrafeYOffset above the player and 2 × StrafeXOffset wide.
        if (UnityEngine.Random.value > 0.5f)
        {
            _strafeStart = playerCenter + new Vector3(-StrafeXOffset, StrafeYOffset, _strafeOrigin.z);
            _strafeEnd = playerCenter + new Vector3(StrafeXOffset, StrafeYOffset, _strafeOrigin.z);
            _isEastMove = false;
        }
        else
        {
            _strafeStart = playerCenter + new Vector3(StrafeXOffset, StrafeYOffset, _strafeOrigin.z);
            _strafeEnd = playerCenter + new Vector3(-StrafeXOffset, StrafeYOffset, _strafeOrigin.z);
            _isEastMove = true;
        }
		

		Handler.Actor.SetAnimationState("Move");
    }

	public override bool Perform()
	{
		if (_moveState == LaserMovementState.MoveToStart)
		{
			// Transition to next state
			float percent = Mathf.Clamp01(_timer / InLength);
			// Linear move over InLength seconds from the starting position to the strafe start.
			Handler.transform.position = _startPoint + (_strafeStart - _startPoint) * percent;
			if (percent >= 1f)
			{
				_moveState = LaserMovementState.LaserIn;
                _timer = InLength;	
				Laser.Fire();
				Handler.Actor.SetAnimationState("Laser In");
				return false;
			}
		}
		else if (_moveState == LaserMovementState.LaserIn)
		{
			// The boss holds still while the laser warms up for LaserSpinUpTime seconds.
			if (_timer >= InLength + LaserSpinUpTime)
			{
				_moveState = LaserMovementState.Strafing;
                _timer = InLength + LaserSpinUpTime;
				return false;
			}
		}
		else if (_moveState == LaserMovementState.Strafing)
		{
			// Transition to next state
			float percent = Mathf.Clamp01((_timer - InLength - LaserSpinUpTime) / StrafeLength);
			Handler.transform.position = _strafeStart + (_strafeEnd - _strafeStart) * percent;
			if (percent >= 1f)
			{
				Laser.EndFire();
				_moveState = LaserMovementState.LaserOut;
                _timer = InLength + LaserSpinUpTime + StrafeLength;
				return false;
			}
		}
		else if (_moveState == LaserMovementState.LaserOut)
		{
			// The wind-down also lasts LaserSpinUpTime, which is why the boundary counts the
			// spin-up twice.
			if (_timer > InLength + LaserSpinUpTime * 2f + StrafeLength)
			{
				_moveState = LaserMovementState.ReturnToStart;
                _timer = InLength + LaserSpinUpTime * 2f + StrafeLength;
				Handler.Actor.SetAnimationState("Move");
				return false;
			}
		}
		else
		{
			// Transition to next state
            _startPoint = _bossData.GetPlayerRelativePosition();
			float percent = Mathf.Clamp01((_timer - InLength - LaserSpinUpTime * 2f - StrafeLength) / InLength);
			Handler.transform.position = _strafeEnd + (_startPoint - _strafeEnd) * percent;
			if (percent >= 1f)
				return true;
		}
		_timer += Time.deltaTime;
		return false;
	}
}
