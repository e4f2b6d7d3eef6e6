/*
 * Attaches the actor to the player and drains health at fixed intervals until the actor takes
 * damage, the player dies, a leech limit is passed or an escape timer runs out. At start it
 * disables the actor's collider, snaps to a point along the original player-to-actor direction,
 * turns the sprite toward the player and opens the escape UI. Each frame it snaps back to that
 * point, which moves outward as the actor grows with each leech. A static counter shared by all
 * instances keeps the escape UI open while any attacker is attached.
 */
using UnityEngine;

public class RNRVampireSuckBehavior : RNRActivateBehavior {

	#region Sprites
	public GameObject Sprite;
	#endregion

	#region DamageInfo
	public RNRDamageInfo LeechDamageInfo;
	#endregion

	#region Private Variables
	private float _leechTimer;
	private int _leechCount;
	private Vector3 _initialOffset = Vector3.zero;
	private bool _isEndBehavior;
	private RNRSpriteEffects _spriteEffects;
	private Vector3 _initialScale = Vector3.zero;
	private float _scaleMod = 1f;
	public RNRVampireJumpAttackBehavior JumpBehavior;
	private float _endTimer;
	private float _maxLength;
	/// <summary>
	/// Shared by every instance, so one actor detaching doesn't close the UI while others remain.
	/// </summary>
	private static int _attachedBunnies = 0;
	public static void ResetAttachedBunnyCount() {
		_attachedBunnies = 0;
	}
	#endregion

	#region Settings
	public float LeechInterval = 1f;
	public int MaxLeechCount = 5;
	public float AttachDistance = .5f;
	public float MaxScaleMod = 2f;
	public float ScaleStep = .1f;

	public Color SuckScreen = Color.red;

	public float WiggleSpeed = 5f;
	public float WiggleSpeedPS4 = 4f;
	#endregion

	/// <summary>
	/// Example: with an offset of (1,0,0), AttachDistance 0.5 and _scaleMod 1.2, the point sits 0.6
	/// units right of the player's position.
	/// </summary>
	public Vector3 AttachPosition { get { return GlobalData.Player.transform.position + _initialOffset * AttachDistance * _scaleMod; } }

	protected override void Start() {
		base.Start();
		_spriteEffects = Handler.GetComponent<RNRSpriteEffects>();
		BehaviorStarted += BeginSuckBehavior;
		// Exit and completion both run EndSuckBehavior, so the count drops and the collider
		// returns however the behavior stops.
		BehaviorExited += EndSuckBehavior;
		BehaviorCompleted += EndSuckBehavior;
		Handler.Actor.HealthComponent.DamageTaken += EndOnDamage;
		_initialScale = Handler.transform.localScale;
	}

	public void ForceEndBehavior() {
		
	}

	private void EndOnDamage(RNRDamageInfo aDamageInfo) {
		EndOnDamage();
	}

	public void EndOnDamage() {
		if (Handler.CurrentBehavior == this) {
			// Damage only flags the end while this behavior is current. Perform then completes it
			// on its next call.
			_isEndBehavior = true;
		}
	}

	private void BeginSuckBehavior(RNRAIBehavior aBehavior) {
		_leechTimer = 0f;
		_leechCount = 0;
		_isEndBehavior = false;

		Handler.collider.enabled = false;

		_initialOffset = Handler.transform.position - GlobalData.Player.transform.position;
		// If the actor starts exactly at the player's position, the normalized offset is zero and
		// it attaches at the player's position.
		_initialOffset = _initialOffset.normalized;
		Handler.transform.position = AttachPosition;
		if (transform.position.x > GlobalData.Player.VisualCenter.position.x) {
			Handler.Actor.ForceSetFacingDirection(Vector3.left);
			Sprite.transform.rotation = RNRHelper.GetZRotation(Sprite.transform.position - GlobalData.Player.VisualCenter.position);
		}
		else {
			Handler.Actor.ForceSetFacingDirection(Vector3.right);
			Sprite.transform.rotation = RNRHelper.GetZRotation(GlobalData.Player.VisualCenter.position - Sprite.transform.position);
		}
		Handler.Actor.SetAnimationState("Vampire Suck");
		GlobalData.UIManager.EscapeUI.BeginEscapeUI();
		_attachedBunnies++;

		_endTimer = 0f;
		// Example: an interval of 1 and a count of 5 give 5 seconds of escape timer at the normal
		// rate.
		_maxLength = LeechInterval * MaxLeechCount;
	}

	public void EndSuckBehavior(RNRAIBehavior aBehavior) {
		JumpBehavior.ResetCooldown();
		Sprite.transform.rotation = Quaternion.identity;
		Handler.collider.enabled = true;
		_isEndBehavior = true;
		_attachedBunnies--;
		if (_attachedBunnies <= 0) {
			GlobalData.UIManager.EscapeUI.EndEscapeUI();
		}
	}

	public override bool Perform() {
		if (_isEndBehavior || GlobalData.Player.HealthComponent.HitPoints == 0 || _endTimer > _maxLength) {
			return true;
		}

		// The n-th leech waits until the leech timer passes n intervals. The first one fires on
		// the second frame, because the timer is still zero on the first.
		if (_leechTimer > LeechInterval * _leechCount) {
			LeechHealth();
		}
		float speed = Time.deltaTime;
		// On frames when either move button reports down, the escape timer advances WiggleSpeed
		// times faster.
		if (RNRInputHandler.GetMoveLeftButtonDown() || RNRInputHandler.GetMoveRightButtonDown()) {
			speed *= WiggleSpeed;
		}
		_leechTimer += Time.deltaTime;
		_endTimer += speed;
		Handler.transform.position = AttachPosition;
		return false;
	}

	private void LeechHealth() {
		GlobalData.Player.TakeDamage(LeechDamageInfo);
		// _scaleMod isn't reset when the behavior starts, so growth carries over between
		// attachments. Example: steps of 0.1 capped at 2 reach the cap after 10 leeches.
		_scaleMod = Mathf.Min(_scaleMod + ScaleStep, MaxScaleMod);
		Handler.transform.localScale = _initialScale * _scaleMod;
		_leechCount++;

		// The end flag is set only after the leech that passes MaxLeechCount, which is the sixth
		// leech when the limit is 5.
		if (_leechCount > MaxLeechCount) {
			_isEndBehavior = true;
		}

		_spriteEffects.FlashColors(Color.white, SuckScreen);
	}
}
