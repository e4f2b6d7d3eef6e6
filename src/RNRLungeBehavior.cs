/*
 * Dashes the actor in a direction chosen by the Alignment setting when the player comes into
 * range. A weapon box collider is sized and placed for the facing direction. After Delay seconds
 * the collider is enabled and the actor moves for Length seconds, and a squash-stretch plays after
 * SquashStretchDelay. Hitting the player, any collision, or taking damage can cut the lunge short
 * through Handler.Reset, each controlled by its own flag. Exit and completion disable the weapon
 * collider.
 */
using UnityEngine;

public class RNRLungeBehavior : RNRDistanceActivateBehavior
{
	#region Public Fields

	public float Length = 2.5f;
	public float Delay = 0.25f;
	public float SquashStretchDelay = 0.25f;
	public float Speed = 75.0f;

	public bool IsStopOnPlayer;
	public bool IsStopOnCollision;
	public bool IsStopOnDamage;

	public EventsDelegatesAndEnums.DamageType DamageType;
	public int Damage = 5;

	public BoxCollider WeaponCollider;
	public float WeaponLength = 50.0f;
	public float WeaponWidth = 25.0f;
	public Vector3 WeaponNorthOffset = Vector3.zero;
	public Vector3 WeaponEastOffset = Vector3.zero;
	public Vector3 WeaponSouthOffset = Vector3.zero;
	public Vector3 WeaponWestOffset = Vector3.zero;

	#endregion

	#region Private Fields

	private float _timer;
	private bool _squashStretchPlayed;
	private Vector3 _direction = Vector3.zero;
	private Vector3 _horizontalSize = Vector3.zero;
	private Vector3 _verticalSize = Vector3.zero;

	#endregion

	#region Setup Methods

	protected override void Start()
	{
		base.Start();

		// Removing PlaySquashStretchAnim from the start event means the squash-stretch is started
		// from Perform after SquashStretchDelay.
		BehaviorStarted -= PlaySquashStretchAnim;
		BehaviorStarted += BeginLunge;
		BehaviorExited += EndLunge;
		BehaviorCompleted += EndLunge;
		Colide += DetermineDeactivation;
		// Damage to the handler's health component can cut the lunge short through StopLunge.
		Handler.GetComponent<RNRHealthComponent>().DamageTaken += StopLunge;

		if (WeaponCollider != null)
		{
			// The weapon stays off until Perform passes Delay.
			WeaponCollider.enabled = false;
		}
	}

	#endregion

	#region Collision and Deactivation Methods

	private void StopLunge(RNRDamageInfo aDamageInfo)
	{
		if (IsStopOnDamage)
		{
			Handler.Reset();
		}
	}

	private void DetermineDeactivation(GameObject aGameObject)
	{
		// A player hit resets the behavior only when IsStopOnPlayer is set. IsStopOnCollision
		// resets on any object, including the player.
		if (aGameObject.tag == "Player" &&
			IsStopOnPlayer)
		{
			Handler.Reset();
		}

		if (IsStopOnCollision)
		{
			Handler.Reset();
		}
	}

	#endregion

	#region AI Logic Methods

	private void BeginLunge(RNRAIBehavior aBehavior)
	{
		// The direction must be chosen before facing is forced, because SetupWeaponCollider reads
		// the resulting facing direction.
		GetLungeDirection();
		Handler.Actor.SetAnimationState("Lunge");
		Handler.Actor.ForceSetFacingDirection(_direction);
		SetupWeaponCollider();
		Handler.Actor.SetSpeed(Speed);
		_timer = 0.0f;
		_squashStretchPlayed = false;
	}

	private void SetupWeaponCollider()
	{
		if (WeaponCollider == null)
		{
			return;
		}

		// The box runs WeaponLength along the lunge axis and WeaponWidth across it, with a depth
		// of 25. Example: facing East with WeaponLength 50 gives center (25, 0, 0), so the box
		// spans x from 0 to 50 from the east offset.
		_horizontalSize = new Vector3(WeaponLength, WeaponWidth, 25.0f);
		_verticalSize = new Vector3(WeaponWidth, WeaponLength, 25.0f);

		switch (Handler.Actor.CardinalFacingDirection)
		{
			case EventsDelegatesAndEnums.CardinalDirection.East:
				WeaponCollider.transform.localPosition = WeaponEastOffset;
				WeaponCollider.center = new Vector3(WeaponLength / 2.0f, 0.0f, 0.0f);
				WeaponCollider.size = _horizontalSize;
				break;
			case EventsDelegatesAndEnums.CardinalDirection.North:
				WeaponCollider.transform.localPosition = WeaponNorthOffset;
				WeaponCollider.center = new Vector3(0.0f, WeaponLength / 2.0f, 0.0f);
				WeaponCollider.size = _verticalSize;
				break;
			case EventsDelegatesAndEnums.CardinalDirection.West:
				WeaponCollider.transform.localPosition = WeaponWestOffset;
				WeaponCollider.center = new Vector3(-WeaponLength / 2.0f, 0.0f, 0.0f);
				WeaponCollider.size = _horizontalSize;
				break;
			case EventsDelegatesAndEnums.CardinalDirection.South:
				WeaponCollider.transform.localPosition = WeaponSouthOffset;
				WeaponCollider.center = new Vector3(0.0f, -WeaponLength / 2.0f, 0.0f);
				WeaponCollider.size = _verticalSize;
				break;
			// Any other direction leaves the collider as it was.
			default:
				break;
		}
	}

	private void GetLungeDirection()
	{
		switch (Alignment)
		{
			case EventsDelegatesAndEnums.Alignment.Free:
				BeginFreeLunge();
				break;
			case EventsDelegatesAndEnums.Alignment.Cardinal:
				BeginCardinalLunge();
				break;
			case EventsDelegatesAndEnums.Alignment.Horizontal:
				BeginHorizontalLunge();
				break;
			case EventsDelegatesAndEnums.Alignment.Vertical:
				BeginVerticalLunge();
				break;
			default:
				break;
		}
	}

	private void BeginFreeLunge()
	{
		// A random vector inside the unit sphere, which can have a z part and a length below one.
		_direction = Random.insideUnitSphere;
	}

	private void BeginComplexLunge()
	{
		_direction = RNRHelper.GetBestComplexDirection(Handler.Actor.VisualCenter.position,
			GlobalData.Player.VisualCenter.position);
	}

	private void BeginCardinalLunge()
	{
		// Maps the offset to the player onto a cardinal direction. North or South lunges
		// vertically; anything else lunges horizontally, toward the player in both cases.
		EventsDelegatesAndEnums.CardinalDirection facing =
			RNRHelper.Vector2ToCardinalDirection(GlobalData.Player.VisualCenter.position -
			Handler.Actor.VisualCenter.position);
		if (facing == EventsDelegatesAndEnums.CardinalDirection.North || facing == EventsDelegatesAndEnums.CardinalDirection.South)
		{
			BeginVerticalLunge();
		}
		else
		{
			BeginHorizontalLunge();
		}
	}

	private void BeginHorizontalLunge()
	{
		// When the x values are equal, the lunge goes left.
		_direction =
			GlobalData.Player.VisualCenter.position.x > Handler.Actor.VisualCenter.position.x
			? Vector3.right : Vector3.left;
	}

	private void BeginVerticalLunge()
	{
		// When the y values are equal, the lunge goes down.
		_direction =
			GlobalData.Player.VisualCenter.position.y > Handler.Actor.VisualCenter.position.y
			? Vector3.up : Vector3.down;
	}

	private void EndLunge(RNRAIBehavior aBehavior)
	{
		if (WeaponCollider == null)
		{
			return;
		}
		WeaponCollider.enabled = false;
	}

	protected override void Update()
	{
		base.Update();
	}

	public override void DistanceActivate()
	{
		Handler.ActivateBehavior<RNRLungeBehavior>();
	}

	public override bool Perform()
	{
		// Example: with Length 2.5 and Delay 0.25, the actor moves from 0.25 s until the lunge
		// completes just after 2.75 s.
		if (_timer > Length + Delay)
		{
			return true;
		}

		if (_timer > Delay)
		{
			// The weapon is enabled only once the delay is over, so it is active only while the
			// actor is moving.
			if (WeaponCollider != null &&
				!WeaponCollider.enabled)
			{
				WeaponCollider.enabled = true;
			}

			Handler.Actor.Move(_direction);
		}

		if (!_squashStretchPlayed && _timer > SquashStretchDelay)
		{
			Handler.Actor.PlaySquashStretch(ActivateSquashAnim);
			_squashStretchPlayed = true;
		}

		_timer += Time.deltaTime;
		// Facing is pushed toward the lunge direction every frame, including during the delay.
		Handler.Actor.SetDesiredFacingDirection(_direction);
		return false;
	}

	#endregion
}
