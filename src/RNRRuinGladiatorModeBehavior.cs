/*
 * Runs the boss's gladiator phase as a four-state machine. Normal walks between random arena
 * points while facing the player, Dash charges in a fixed direction, Launcher waits while a
 * bullet-hell launcher fires, and Summon spawns objects at intervals. Every frame, Perform first
 * refreshes the direction and distance to the player and updates the two claws, which swipe or
 * smash on their own timer in any state. Each Normal walk of WalkLength seconds is followed by a
 * launcher or summon attack. After a random number of those, the phase switches to the mega attack
 * or the whirlwind.
 */
using System.Collections;
using UnityEngine;

public class RNRRuinGladiatorModeBehavior : RNRPatternBehavior {
	#region Editor Variables
	
	public RNRWanderZone Arena;
	
	public RNRRuinClaw ClawRight;
	public RNRRuinClaw ClawLeft;
	public float ClawVerticalOffsetMin = 2.0f;
	public float ClawVerticalOffsetMax = 4.0f;
	public float MinPlayerDistance = 2.0f;
	public float MaxPlayerDistance = 3.0f;
	public float ClawLateralOffset = 2.0f;
	private float _clawAttackTimer;
	
	private EventsDelegatesAndEnums.RuinGladiatorState _ruinState;
	#region Walk Variables
	
	public float MoveSpeed = 25.0f;
	public float SwipeInterval = 0.75f;
	public float SmashInterval = 1.5f;
	public float ClawAttackInterval = 2.0f;
	public float SwipeDistance = 2.5f;
	
	public float WalkLength = 3.0f;
	public float WalkSpeed = 30.0f;
	private float _walkTimer;
	
	public float ReachedDistance = 0.1f;
	
	public int MinAttackCount = 3;
	public int MaxAttackCount = 5;
	
	#endregion
	#region Dash Variables
	
	public float DashSpeed = 35.0f;
	
	public float DashLength = 2.0f;
	private float _dashTimer;
	
	public float DashDistance = 1.5f;
	
	#endregion
	#region Launcher Variables
	
	public RNRBulletHellLauncher[] Launchers = new RNRBulletHellLauncher[0];
	public float LauncherSpeed = 20.0f;
	public string ShootSquashStretch = string.Empty;
	
	private RNRBulletHellLauncher _activeLauncher;
	
	#endregion
	#region Summon Variables
	
	public GameObject[] Summons = new GameObject[0];
	public float SummonSpeed = 10.0f;
	
	public int MinSummonCount = 3;
	public int MaxSummonCount = 6;
	private int _summonsToPerform;
	private int _summonsDone;
	
	public float SummonInterval = 0.25f;
	private GameObject _currentSummon;
	private float _summonTimer;
	
	#endregion
	
	#endregion
	
	#region Member Variables
	
	private Vector3 _directionToPlayer = Vector3.zero;
	private Vector3 _perpendicular = Vector3.zero;
	private Vector3 _dashDirection = Vector3.zero;
	
	private Vector3 _moveTarget = Vector3.zero;
	private int _attackCount;
	private int _attacksProcessed;
	
	private Vector3 _clawStart = Vector3.zero;
	private Vector3 _clawEnd = Vector3.zero;
	private float _distanceToPlayer;
	
	#endregion
	
	#region Base AIBehavior Overrides
	
	protected override void Awake() {
		base.Awake();
	}

	protected override void Start() {
		base.Start();
		
		BehaviorStarted += BeginGladiatorMode;
	}
	
	#endregion
	
	#region Notification Handlers
	
	private void BeginGladiatorMode(RNRAIBehavior aBehavior) {
		_clawAttackTimer = 0.0f;
		
		// The integer Random.Range excludes its upper bound, hence the +1: the defaults give 3, 4
		// or 5 attacks before the phase ends.
		_attackCount = UnityEngine.Random.Range(MinAttackCount, MaxAttackCount + 1);
		_attacksProcessed = 0;
		
		SetNormalState();
	}
	
	private void SetNormalState() {
		_ruinState = EventsDelegatesAndEnums.RuinGladiatorState.Normal;
		Handler.Actor.SetAnimationState("Walk");
		Handler.Actor.SetSpeed(WalkSpeed);
		// Each entry into Normal restarts the walk clock, so a dash that ends grants a full new
		// WalkLength before the next attack.
		_walkTimer = 0.0f;
		_moveTarget = Arena.GetRandomPoint();
	}
	
	public void SetDashState() {
		_ruinState = EventsDelegatesAndEnums.RuinGladiatorState.Dash;
		// Captured once and left unnormalised, so the dash keeps its heading even if the player
		// moves.
		_dashDirection = _directionToPlayer;
		Handler.Actor.SetSpeed(DashSpeed);
		Handler.Actor.SetAnimationState("Meditate");
		_dashTimer = 0.0f;
	}
	
	private void SetLauncherState() {
		++_attacksProcessed;
		_ruinState = EventsDelegatesAndEnums.RuinGladiatorState.Launcher;
		// Launchers must not be empty; each entry is equally likely.
		_activeLauncher = Launchers[Random.Range(0, Launchers.Length)];
		_activeLauncher.BeginLaunch();
		Handler.Actor.ForceSetFacingDirection(_directionToPlayer);
		Handler.Actor.SetAnimationState("Shoot");
		
		// The squash-stretch only plays when a name is configured.
		if(ShootSquashStretch != string.Empty)
			Handler.Actor.PlaySquashStretch(ShootSquashStretch, true);
	}
	
	private void SetSummonState() {
		++_attacksProcessed;
		_ruinState = EventsDelegatesAndEnums.RuinGladiatorState.Summon;
		_currentSummon = Summons[Random.Range(0, Summons.Length)];
		_summonTimer = 0.0f;
		Handler.Actor.ForceSetFacingDirection(EventsDelegatesAndEnums.CardinalDirection.South);
		Handler.Actor.SetAnimationState("Meditate");
		
		// Also an inclusive range: the defaults give 3 to 6.
		_summonsToPerform = UnityEngine.Random.Range(MinSummonCount, MaxSummonCount + 1);
		_summonsDone = 0;
	}
	
	#endregion
	
	#region Member Functions
	
	private void SelectNextAttack() {
		if(_attacksProcessed >= _attackCount) {
			_attacksProcessed = 0;
			if(UnityEngine.Random.value > 0.5f)
				Handler.ActivateBehavior<RNRRuinMegaAttackBehavior>();
			else
				Handler.ActivateBehavior<RNRRuinWhirlwindBehavior>();
			
			// Stops any pending second swipe or smash coroutine on this component so it cannot
			// fire after the phase has changed.
			StopAllCoroutines();
			return;
		}
		
		// Otherwise this puts the phase into a launcher or summon state and counts it.
		if(UnityEngine.Random.value > 0.5f)
			SetLauncherState();
		else
			SetSummonState();
	}
	
	#endregion
	
	#region RNRActivateBehavior Overrides
	
	public override bool Perform() {
		// Refreshed every frame before any state logic, because the claws, dash and facing all
		// read these values.
		_directionToPlayer = GlobalData.Player.VisualCenter.position - _transform.position;
		_perpendicular = RNRHelper.GetPerpendicularLine(_directionToPlayer, 1.0f).normalized * ClawLateralOffset;
		_distanceToPlayer = _directionToPlayer.magnitude;
		
		UpdateClawAction();
		
		if(_ruinState == EventsDelegatesAndEnums.RuinGladiatorState.Normal) {
			if(_walkTimer > WalkLength) {
				SelectNextAttack();
				return false;
			}
			
			// A close player interrupts the walk with a dash, but the WalkLength check comes
			// first, so an expired walk goes to an attack instead.
			if(_distanceToPlayer < DashDistance) {
				SetDashState();
				return false;
			}
			
			// Vector2.Distance ignores z; a new random point is chosen once the current one is
			// reached.
			if(Vector2.Distance(_transform.position, _moveTarget) < ReachedDistance) {
				_moveTarget = Arena.GetRandomPoint();
			}
			
			Handler.Actor.SetDesiredFacingDirection(_directionToPlayer);
			Handler.Actor.Move(_moveTarget - _transform.position);
			_walkTimer += Time.deltaTime;
		}
		else if(_ruinState == EventsDelegatesAndEnums.RuinGladiatorState.Dash) {
			if(_dashTimer >= DashLength) {
				SetNormalState();
				return false;
			}
			
			Handler.Actor.Move(_dashDirection);
			_dashTimer += Time.deltaTime;
		}
		else if(_ruinState == EventsDelegatesAndEnums.RuinGladiatorState.Launcher) {
			// Stays in this state until the chosen launcher reports it is no longer firing.
			if(!_activeLauncher.IsFiring) {
				SetNormalState();
			}
		}
		else {
			// Takes one step each time the timer passes _summonsDone × SummonInterval. The step
			// that reaches _summonsToPerform returns to Normal without spawning. For example, 3
			// summons at 0.25 s spawn on the first frame with a positive timer and after 0.25 s,
			// then return to Normal after 0.5 s, two objects in all.
			if(_summonTimer > _summonsDone * SummonInterval) {
				++_summonsDone;
				if(_summonsDone >= _summonsToPerform) {
					SetNormalState();
					return false;
				}
				
				Instantiate(_currentSummon, Arena.GetRandomPoint(), _currentSummon.transform.rotation);
			}
			_summonTimer += Time.deltaTime;
		}
		
		return false;
	}
	
	private void UpdateClawAction() {
		float clampedDistance = Mathf.Clamp(_distanceToPlayer, MinPlayerDistance, MaxPlayerDistance);
		
		// Maps player distance to a 0–1 factor: 1 at MinPlayerDistance or closer, 0 at
		// MaxPlayerDistance or farther. With defaults 2 and 3, a distance of 2.5 gives 0.5.
		// MaxPlayerDistance must exceed MinPlayerDistance for this division.
		float percentageFromClosest = 1.0f - ((clampedDistance - MinPlayerDistance) / (MaxPlayerDistance - MinPlayerDistance));
		
		// Both points lie on the side of the boss facing away from the player. The start is
		// ClawVerticalOffsetMin out and the end a further ClawVerticalOffsetMax +
		// |ClawVerticalOffsetMin| beyond it. The defaults put them 2 and 8 units out, so at factor
		// 0.5 the claws aim 5 units out; the closer the player, the farther back.
		_clawStart = transform.position - _directionToPlayer.normalized * ClawVerticalOffsetMin;
		_clawEnd = _clawStart - _directionToPlayer.normalized * (ClawVerticalOffsetMax + Mathf.Abs(ClawVerticalOffsetMin));
		
		Vector3 displacement = _clawEnd - _clawStart;
		_perpendicular = RNRHelper.GetPerpendicularLine(_directionToPlayer, 1.0f).normalized * ClawLateralOffset;
		
		bool leftFree = ClawLeft.IsSmashing == false && ClawLeft.IsSwiping == false;
		bool rightFree = ClawRight.IsSmashing == false && ClawRight.IsSwiping == false;
		
		// The attack timer only runs while both claws are idle. Once it passes ClawAttackInterval,
		// the claws swipe if the player is within SwipeDistance and smash otherwise, and no move
		// targets are set that frame.
		if(leftFree && rightFree) {
			if(_clawAttackTimer > ClawAttackInterval) {
				if(Vector2.Distance(GlobalData.Player.VisualCenter.position, _transform.position) <= SwipeDistance)
					StartCoroutine("SwipeClaws");
				else
					StartCoroutine("SmashClaws");
				_clawAttackTimer = 0.0f;
				return;
			}
			_clawAttackTimer += Time.deltaTime;
		}
		
		// Each idle claw is offset to its side by the perpendicular, left with + and right with −,
		// and turned toward the player.
		if(leftFree)
			ClawLeft.SetMoveTarget(_clawStart + (displacement * percentageFromClosest) + _perpendicular, _directionToPlayer);
		if(rightFree)
			ClawRight.SetMoveTarget(_clawStart + (displacement * percentageFromClosest) - _perpendicular, _directionToPlayer);
	}
	
	private IEnumerator SwipeClaws() {
		// A random claw swipes first and the other follows after SwipeInterval seconds.
		bool leftFirst = Random.value > 0.5f;
		
		if(leftFirst)
			ClawLeft.Swipe();
		else
			ClawRight.Swipe();
		
		yield return new WaitForSeconds(SwipeInterval);
		
		if(leftFirst)
			ClawRight.Swipe();
		else
			ClawLeft.Swipe();
	}
	
	private IEnumerator SmashClaws() {
		bool leftFirst = Random.value > 0.5f;
		
		// Each smash aims at the player's position at that moment, so the second one tracks the
		// player after SmashInterval.
		if(leftFirst)
			ClawLeft.Smash(GlobalData.Player.VisualCenter.position);
		else
			ClawRight.Smash(GlobalData.Player.VisualCenter.position);
		
		yield return new WaitForSeconds(SmashInterval);
		
		if(leftFirst)
			ClawRight.Smash(GlobalData.Player.VisualCenter.position);
		else
			ClawLeft.Smash(GlobalData.Player.VisualCenter.position);
	}
	
	public override void DebugDraw() {
		// Draws the swipe and dash ranges around the boss.
		Gizmos.DrawWireSphere(transform.position, SwipeDistance);
		Gizmos.DrawWireSphere(transform.position, DashDistance);
		base.DebugDraw();
	}
	
	#endregion
}
