/*
 * Plays a "Bomb" animation and spawns one bomb prefab partway through it. Update requests
 * activation whenever the cooldown is ready and IsActivatable is set. BeginBombDrop sets the
 * behavior's duration from the current animation. Perform drops the bomb after DropDelay and
 * completes once that duration has passed.
 */
using UnityEngine;

public class RNRDropBombBehavior : RNRActivateBehavior
{
	#region Public Fields

	public GameObject BombPrefab;

	public bool IsResetMotor = false;

	public float DropDelay = 0.25f;
	public bool IsDropBehind = true;
	public float DropOffset = 0.5f;
	public bool IsActivatable = true;
	public float DropLength = 0.6f;

	#endregion

	#region Private Fields

	private float _length;
	private float _timer;
	private bool _bombDropped;

	#endregion

	#region AI Logic Methods

	protected override void Start()
	{
		base.Start();
		BehaviorStarted += BeginBombDrop;
		ResetCooldown();
	}

	private void BeginBombDrop(RNRAIBehavior aBehavior)
	{
		// Starting the drop is skipped when the handler or actor is missing.
		if (Handler == null || Handler.Actor == null)
		{
			return;
		}
		Handler.Actor.SetAnimationState("Bomb");

		if (IsResetMotor)
		{
			Handler.Actor.ResetMotor();
		}

		exSpriteAnimState aCurScript =
			Handler.Actor.SpriteAnimation.GetCurrentAnimation();
		if (aCurScript != null)
		{
			// The duration is the clip length minus 0.0125. DropLength is used when there is no
			// current animation.
			_length =
				aCurScript.length - 0.0125f;
		}
		else
		{
			_length = DropLength;
		}

		_timer = 0.0f;
		_bombDropped = false;
	}

	protected override void Update()
	{
		if (Handler == null)
		{
			return;
		}
		if (IsActivatable)
		{
			if (IsReady && Handler != null)
			{
				Handler.ActivateBehavior<RNRDropBombBehavior>();
			}

			UpdateCooldown();
		}
	}

	public override bool Perform()
	{
		if (_timer > _length)
		{
			return true;
		}

		// _bombDropped limits each activation to one bomb.
		if (_timer > DropDelay && !_bombDropped)
		{
			DropBomb();
		}

		_timer += Time.deltaTime;
		return false;
	}

	private void DropBomb()
	{
		// The spawn point is the actor's visual center with z raised by 0.01.
		Vector3 bombPos = Handler.Actor.VisualCenter.position + new Vector3(0, 0, 0.01f);
		if (IsDropBehind)
		{
			// Dropping behind moves the point by DropOffset times the facing vector, against the
			// facing direction.
			bombPos -= RNRHelper.CardinalDirectionToXYVector(Handler.Actor.CardinalFacingDirection) * DropOffset;
		}
		else
		{
			bombPos += RNRHelper.CardinalDirectionToXYVector(Handler.Actor.CardinalFacingDirection) * DropOffset;
		}

		GameObject aNewObject =
			(GameObject)Instantiate(BombPrefab,
				bombPos,
				Quaternion.identity);
		// The bomb is added to the actor's layer, when the actor has one.
		if (Handler.Actor.CurrentLayer != null)
		{
			RNRLayerManager.AddToManager(aNewObject.GetComponent<RNRLayerElement>(), Handler.Actor.CurrentLayer);
		}
		_bombDropped = true;
	}

	#endregion
}
