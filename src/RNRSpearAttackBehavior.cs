/// <summary>
/// Spear attack behavior.
/// </summary>
using UnityEngine;

/// <summary>
/// Each activation throws spears at the player in repeated cycles. A throw faces the player and
/// plays a directional animation, the spear spawns ShotDelay seconds later, and a new throw starts
/// once the timer passes the animation length. After MaxShotCount spears it forces the chase
/// behavior on.
/// </summary>
public class RNRSpearAttackBehavior : RNRDistanceActivateBehavior {

	/// <summary>
	/// The sprite used to play the throw animations.
	/// </summary>
	public exSprite Sprite;

	/// <summary>
	/// The spear prefab to throw.
	/// </summary>
	public GameObject SpearPrefab;

	#region Animations
	public string NorthAnim = string.Empty;
	public string SouthAnim = string.Empty;
	public string EastAnim = string.Empty;
	#endregion

	#region Behavior Settings
	public float DeactivateDistance = 8f;
	public float ShotDelay = .25f;
	public int MaxShotCount = 10;
	public bool IsStaticSpawnOffset = true;
	public Vector3 StaticOffset = Vector3.zero;
	public Vector3 NorthOffset = Vector3.zero;
	public Vector3 EastOffset = Vector3.zero;
	public Vector3 SouthOffset = Vector3.zero;
	public Vector3 WestOffset = Vector3.zero;
	#endregion

	#region Private Variables
	private float _shotTimer;
	private float _animLength;
	private int _shotsFired;
	private bool _spearThrown;
	private Vector3 _throwDirection = Vector3.zero;
	#endregion

	protected override void Start() {
		base.Start();
		// The north animation's length is the cycle length for every direction, including the east
		// and south animations.
		_animLength = Handler.Actor.SpriteAnimation.GetAnimation(NorthAnim).length;
		// Every start of this behavior resets the shot count and begins a first throw at once,
		// without waiting a cycle.
		BehaviorStarted += BeginSpearAttack;
	}

	private void BeginSpearAttack(RNRAIBehavior aBehavior) {
		_shotsFired = 0;
		Handler.Actor.SetAnimationState("Idle");
		BeginSpearThrow();
	}

	public override bool Perform() {
		// Perform always returns false, so the behavior ends only when chasing is forced. Example:
		// with ShotDelay 0.25 and a 0.5 s animation, a spear spawns at about 0.25 s and the next
		// throw begins at about 0.5 s.
		if (_shotTimer > _animLength) {
			if (_shotsFired >= MaxShotCount) {
				Handler.ForceActivateBehavior<RNRChasePlayerBehavior>();
			}
			else {
				BeginSpearThrow();
			}
		}
		// _spearThrown limits each cycle to one spear. BeginSpearThrow clears it.
		if (!_spearThrown && _shotTimer > ShotDelay) {
			ThrowSpear();
		}
		// The timer advances after the checks, so the first frame after a new throw still reads
		// zero.
		_shotTimer += Time.deltaTime;
		return false;
	}

	private void BeginSpearThrow() {
		_throwDirection = GlobalData.Player.VisualCenter.position - transform.position;
		Handler.Actor.ForceSetFacingDirection(_throwDirection);
		Handler.Actor.SetDesiredFacingDirection(_throwDirection);

		// Determine which animation to play
		string animationName = string.Empty;
		Vector2 scale = Sprite.scale;
		// The x scale is made positive before West flips it, so repeated west throws don't toggle
		// the mirror back and forth.
		scale.x = Mathf.Abs(scale.x);
		switch (Handler.Actor.CardinalFacingDirection) {
			case EventsDelegatesAndEnums.CardinalDirection.East:
				animationName = EastAnim;
				break;
			case EventsDelegatesAndEnums.CardinalDirection.North:
				animationName = NorthAnim;
				break;
			case EventsDelegatesAndEnums.CardinalDirection.West:
				// West reuses the east animation, mirrored by the negative x scale.
				animationName = EastAnim;
				scale.x *= -1.0f;
				break;
			case EventsDelegatesAndEnums.CardinalDirection.South:
				animationName = SouthAnim;
				break;
		}

		// If the facing matches none of the four cases, animationName stays empty when played.
		Sprite.spanim.Play(animationName);
		Sprite.scale = scale;

		_shotTimer = 0f;
		_spearThrown = false;
	}

	public void ThrowSpear() {
		Vector3 spawnPosition = _transform.position + GetOffset();
		// The spear is rotated about Z toward the player's current visual center as seen from the
		// spawn point, not toward the direction captured when the throw began.
		Instantiate(SpearPrefab, spawnPosition, RNRHelper.GetZRotation((GlobalData.Player.VisualCenter.position - spawnPosition)));
		_shotsFired++;
		_spearThrown = true;
	}

	public override void DistanceActivate() {
		Handler.ActivateBehavior<RNRSpearAttackBehavior>();
	}

	private Vector3 GetOffset() {
		// The static offset takes priority. Otherwise the offset follows the facing, and any
		// facing other than North, East or South gets WestOffset.
		if (IsStaticSpawnOffset) {
			return StaticOffset;
		}

		if (Handler.Actor.CardinalFacingDirection == EventsDelegatesAndEnums.CardinalDirection.North) {
			return NorthOffset;
		}
		else if (Handler.Actor.CardinalFacingDirection == EventsDelegatesAndEnums.CardinalDirection.East) {
			return EastOffset;
		}
		else if (Handler.Actor.CardinalFacingDirection == EventsDelegatesAndEnums.CardinalDirection.South) {
			return SouthOffset;
		}
		else {
			return WestOffset;
		}
	}

	public override void DebugDraw() {
		base.DebugDraw();
		// Draws the same offsets GetOffset can return: black for static, and red, blue, green and
		// magenta for north, east, south and west.
		if (IsStaticSpawnOffset) {
			Gizmos.color = Color.black;
			Gizmos.DrawSphere(transform.position + StaticOffset, .05f);
		}
		else {
			Gizmos.color = Color.red;
			Gizmos.DrawSphere(transform.position + NorthOffset, .05f);
			Gizmos.color = Color.blue;
			Gizmos.DrawSphere(transform.position + EastOffset, .05f);
			Gizmos.color = Color.green;
			Gizmos.DrawSphere(transform.position + SouthOffset, .05f);
			Gizmos.color = Color.magenta;
			Gizmos.DrawSphere(transform.position + WestOffset, .05f);
		}
	}
}
