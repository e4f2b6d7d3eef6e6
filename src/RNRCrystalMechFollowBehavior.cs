/*
 * Drives the boss's default follow phase, which runs between attack behaviors. Each frame, Perform
 * computes a point on the line from the arena's flight origin toward the player and steers the
 * boss to it. Start subscribes BeginBehavior to the behavior's start; BeginBehavior starts a halo
 * launcher and, when the shield is missing or broken, also prepares an extra attack that
 * UpdateExtraAttack spreads over the phase. The phase timer pauses while either core launcher
 * fires. When the phase ends, SelectNextAttack hands control to one of four attack behaviors,
 * never repeating the last one picked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RNRCrystalMechFollowBehavior : RNRPatternBehavior
{
	public float SpeedNormal = 10f;
	public float SpeedLauncher = 5f;
	public RNRBulletHellLauncher HaloLauncherEasy;
    public RNRBulletHellLauncher HaloLauncherHard;
	public RNRHealthComponent Shield;
	public float MinLength = 5f;
	public float MaxLength = 8f;
	public float ReachedDistance = 0.1f;
    public GameObject LobBombPrefab;
    public RNRBulletHellLauncher CoreLauncher1;
    public RNRBulletHellLauncher CoreLauncher2;
    public int LobBombCount = 4;
    public Vector3 StartTangent = Vector3.zero;
    public Vector3 EndTangent = Vector3.zero;
    public GameObject BouncingBettyPrefab;
    public int TimesToLaunch = 1;
    public int BouncingBettyCount = 2;
    public float FireOffset = 1f;

	private float _length;
	private float _timer;

    /// <summary>
    /// When set, every extra attack uses ForcedAttackType instead of the random rotation in
    /// SetupExtraAttack.
    /// </summary>
    public bool IsForceAttackType;
    public CoreAttackType ForcedAttackType;
    
    private Vector3 _desiredPosition = Vector3.zero;
    private bool _isExtraAttack;
    /// <summary>
    /// Number of extra attacks in the current phase, set by SetupExtraAttack from the matching
    /// count field.
    /// </summary>
    private int _maxAttacks;
    private int _attackCount;
    /// <summary>
    /// Seconds between extra attacks, so that _maxAttacks attacks fit into _length.
    /// </summary>
    private float _attackInterval;
    private CoreAttackType _attackType;
    private RNRCrystalMechBossData _bossData;
    /// <summary>
    /// Attack chosen last time, kept so SelectNextAttack can leave it out of the next pick.
    /// </summary>
    private RNRAIBehavior _previousBehavior;
    private RNRCrystalMechWingAttack _wingAttack;
    private RNRCrystalMechLaserAttack _laserAttack;
    private RNRCrystalMechSplitAttack _splitAttack;
    private RNRCrystalMechMeteorAttack _meteorAttack;

	protected override void Start ()
	{
        base.Start();

        // Random.Range with int arguments excludes the upper bound, so this picks one of the first
        // four attack types as the starting point for the rotation in SetupExtraAttack.
        _attackType = (CoreAttackType)UnityEngine.Random.Range(0, 4);
        RNRCrystalMechBossData[] dataObjs = UnityEngine.Object.FindObjectsOfType(typeof(RNRCrystalMechBossData)) as RNRCrystalMechBossData[];
        if (dataObjs.Length > 0)
            _bossData = dataObjs[0];

        _wingAttack = GetComponent<RNRCrystalMechWingAttack>();
        _laserAttack = GetComponent<RNRCrystalMechLaserAttack>();
        _splitAttack = GetComponent<RNRCrystalMechSplitAttack>();
        _meteorAttack = GetComponent<RNRCrystalMechMeteorAttack>();

		BehaviorStarted += BeginBehavior;
		BehaviorExited += EndFollowBehavior;
    }

	private void BeginBehavior(RNRAIBehavior aBehavior)
	{
		// Random phase length in seconds, drawn anew each time the follow phase begins.
		_length = UnityEngine.Random.Range(MinLength, MaxLength);
		_timer = 0f;
        _attackCount = 0;

		Handler.Actor.SetAnimationState("Move");

        // A missing shield counts the same as a broken one, so the harder halo pattern and an
        // extra attack run.
        if( Shield == null || Shield.HitPoints <= 0 )
	    {
	        if( HaloLauncherHard != null )
		        HaloLauncherHard.BeginLaunch();

            SetupExtraAttack();
	    }	
	    else
	    {
	        if( HaloLauncherEasy != null )
                HaloLauncherEasy.BeginLaunch();

            // With the shield up, no extra attack runs, and UpdateExtraAttack returns at once.
            _isExtraAttack = false;
	    }

	    Handler.Actor.SetSpeed(SpeedNormal);
    }

	/// <summary>
	/// Stops both core launchers when this behavior is left, so a volley started by an extra attack
	/// does not carry on into the next attack behavior.
	/// </summary>
	private void EndFollowBehavior(RNRAIBehavior aBehavior)
	{
        if (CoreLauncher1 != null)
            CoreLauncher1.EndLaunch();
        if (CoreLauncher2 != null)
            CoreLauncher2.EndLaunch();
    }

	/// <summary>
	/// Builds a candidate list and picks from it uniformly. The laser, split and meteor attacks are
	/// offered whenever they were not the previous pick, so the list always holds at least two
	/// entries. The wing attack also needs at least one live spawner.
	/// </summary>
	private void SelectNextAttack()
	{
		List<RNRActivateBehavior> behaviors = new List<RNRActivateBehavior>();
		if (_previousBehavior != _wingAttack && _wingAttack.CanPerformAttack)
			behaviors.Add(_wingAttack);
		if (_previousBehavior != _laserAttack)
			behaviors.Add(_laserAttack);
		if (_previousBehavior != _splitAttack)
			behaviors.Add(_splitAttack);
		if (_previousBehavior != _meteorAttack)
			behaviors.Add(_meteorAttack);

		// The chosen entry is matched by reference so the handler can activate the behavior by
		// type.
		RNRActivateBehavior nextBehavior = behaviors[UnityEngine.Random.Range(0, behaviors.Count)];
		if (nextBehavior == _wingAttack)
			Handler.ActivateBehavior<RNRCrystalMechWingAttack>();
		else if (nextBehavior == _laserAttack)
			Handler.ActivateBehavior<RNRCrystalMechLaserAttack>();
		else if (nextBehavior == _splitAttack)
			Handler.ActivateBehavior<RNRCrystalMechSplitAttack>();
		else
			Handler.ActivateBehavior<RNRCrystalMechMeteorAttack>();

		_previousBehavior = nextBehavior;
	}

    /// <summary>
    /// Picks the extra attack type and its count, then spreads the attacks evenly over the phase.
    /// </summary>
    private void SetupExtraAttack()
    {
        _isExtraAttack = true;
        if(IsForceAttackType)
        {
            _attackType = ForcedAttackType;
        }
        else
        {
            // Adding 1 to 3 and wrapping modulo 4 always gives a type different from the last one.
            // For example, from type 2 the results are 3, 0 or 1.
            _attackType = (CoreAttackType)(((int)_attackType + UnityEngine.Random.Range(1, 4)) % 4);
        }
        
        if (_attackType == CoreAttackType.Bombs)
        {
            _maxAttacks = LobBombCount;
        }
        else if (_attackType == CoreAttackType.Betties)
        {
            _maxAttacks = BouncingBettyCount;
        }
        else if (_attackType == CoreAttackType.Launcher1)
        {
            // Launcher attacks start their first volley here. UpdateExtraAttack then starts
            // another each time the launcher stops firing, up to TimesToLaunch.
            if(CoreLauncher1 != null)
                CoreLauncher1.BeginLaunch();
            _maxAttacks = TimesToLaunch;
        }
        else if (_attackType == CoreAttackType.Launcher2)
        {
            if(CoreLauncher2 != null)
            CoreLauncher2.BeginLaunch();
            _maxAttacks = TimesToLaunch;
        }

        _attackCount = 0;
        // For example, a 6 second phase with 4 bombs gives an interval of 1.5 s. Bombs then fire
        // once the timer passes 0, 1.5, 3 and 4.5.
        _attackInterval = _length / _maxAttacks;
    }

	public override bool Perform ()
	{
		// If exceeded length, choose next attack
        if ((Shield == null && _timer > _length && _attackCount >= _maxAttacks) || 
            (Shield != null && _timer > _length))
        {
            SelectNextAttack();
            // Always returns false, because leaving this phase happens through the
            // ActivateBehavior call in SelectNextAttack rather than through completion.
            return false;
        }

        // Find desired player position
        Vector3 playerCenter = GlobalData.Player.VisualCenter.position;
        float dist = Vector2.Distance(playerCenter, _bossData.FlightOrigin.position);
        // Maps the player's distance from the flight origin to 0..1. For example, with
        // MinPlayerDistance 2, MaxPlayerDistance 10 and the player 6 away, the value is 0.5, so
        // the boss sits halfway between MinBossOffset and MaxBossOffset along that direction.
        float clampDist = (dist - _bossData.MinPlayerDistance) / (_bossData.MaxPlayerDistance - _bossData.MinPlayerDistance);
        clampDist = Mathf.Clamp01(clampDist);
        _desiredPosition = _bossData.FlightOrigin.position + (playerCenter - _bossData.FlightOrigin.position).normalized * (_bossData.MinBossOffset + (_bossData.MaxBossOffset - _bossData.MinBossOffset) * clampDist);

		// Set speed and move toward position
        Handler.Actor.SetSpeed(((CoreLauncher1 != null && CoreLauncher1.IsFiring) || (CoreLauncher2 != null && CoreLauncher2.IsFiring)) ? SpeedLauncher : SpeedNormal);
        // Inside ReachedDistance the boss stops moving, so it does not jitter around the target
        // point.
        if (Vector2.Distance(Handler.transform.position, _desiredPosition) > ReachedDistance)
		    Handler.Actor.Move(_desiredPosition - Handler.transform.position);

        UpdateExtraAttack();

        // The phase clock stops while a core launcher fires, so a volley extends the phase instead
        // of using it up.
        if( !((CoreLauncher1 != null && CoreLauncher1.IsFiring) || (CoreLauncher2 != null && CoreLauncher2.IsFiring)))
		    _timer += Time.deltaTime;
        return false;
	}

	/// <summary>
	/// Fires at most one extra attack per frame of the current type. Bombs and betties are paced by
	/// _attackInterval, and launchers are paced by their own firing state.
	/// </summary>
	private void UpdateExtraAttack()
	{
		// Do not update if not doing extra attack
		if (!_isExtraAttack)
			return;

		if (_attackType == CoreAttackType.Bombs)
		{
			// The first bomb fires as soon as the timer passes zero. Each later bomb waits until
			// the next multiple of the interval.
			if (_attackCount < _maxAttacks && _timer > _attackCount * _attackInterval)
			{
				GameObject lobBombObject = Instantiate(LobBombPrefab, transform.position, Quaternion.identity) as GameObject;
				RNRBezierCurveMover lobBombMover = lobBombObject.GetComponent<RNRBezierCurveMover>();

				Vector3 playerPosition = GlobalData.Player.VisualCenter.position;
                // The tangents are authored for a player on the right. When the player is on the
                // left, their X is mirrored so the lob arcs toward the player.
                Vector3 start = playerPosition.x >= this.transform.position.x ? StartTangent : new Vector3(-StartTangent.x, StartTangent.y);
                Vector3 end = playerPosition.x >= this.transform.position.x ? EndTangent : new Vector3(-EndTangent.x, EndTangent.y);
				lobBombMover.BeginMove(this.transform.position, playerPosition, this.transform.position + start, playerPosition + end);

				_attackCount++;
			}
		}
        else if (_attackType == CoreAttackType.Betties)
        {
            if (_attackCount < _maxAttacks && _timer > _attackCount * _attackInterval)
            {
                Vector3 playerPosition = GlobalData.Player.VisualCenter.position;
                // A standing player is targeted one FireOffset ahead in the facing direction. A
                // moving player is targeted one FireOffset ahead along the movement direction.
                if (GlobalData.Player.MoveVector == Vector3.zero)
                {
                    playerPosition += RNRHelper.ComplexDirectionToXYVector(GlobalData.Player.ComplexFacingDirection).normalized * FireOffset;
                }
                else
                {
                    playerPosition += GlobalData.Player.MoveVector.normalized * FireOffset;
                }

                GameObject bengBengObject = Instantiate(BouncingBettyPrefab, transform.position, Quaternion.identity) as GameObject;
                RNRBouncingBetty betty = bengBengObject.GetComponent<RNRBouncingBetty>();
                betty.Setup(playerPosition);

                _attackCount++;
            }
        }
        else if (_attackType == CoreAttackType.Launcher1)
        {
            // A new volley starts only after the previous one has finished. When no launcher is
            // assigned, each call still counts an attack, so the count fills up without firing.
            if ((CoreLauncher1 == null || !CoreLauncher1.IsFiring) && _attackCount < _maxAttacks)
            {
                if (CoreLauncher1 != null)
                    CoreLauncher1.BeginLaunch();
                _attackCount++;
            }
        }
        else if (_attackType == CoreAttackType.Launcher2)
        {
            if ((CoreLauncher2 == null || !CoreLauncher2.IsFiring) && _attackCount < _maxAttacks)
            {
                if (CoreLauncher2 != null)
                    CoreLauncher2.BeginLaunch();
                _attackCount++;
            }
        }
    }

    public override void DebugDraw()
    {
        base.DebugDraw();
    }
}
