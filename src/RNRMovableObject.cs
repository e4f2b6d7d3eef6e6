/*
 * A liftable object the player can carry around and drop again. When an interaction begins, it
 * raises the sprite offset toward MaxLiftOffset, and input moves it during physics steps while it
 * is held. When the interaction ends, the offset eases back to zero. Update watches the sprite
 * height to decide whether the switch presser may press and which layer the object sits on. When
 * the object lands, it plays a land squash, or if it is over a hole it runs HoleReturn to slide
 * back to where the lift started. Health events let frozen enemies be lifted and end the
 * interaction when the object is killed.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(RNRSwitchPresser))]
public class RNRMovableObject : RNRInteractableObject
{
	public float MoveSpeed = 25.0f;
	public exSprite Sprite = null;
	/// <summary>
	/// Sprite height at or below which the object counts as resting; only then does Update allow
	/// switch pressing and use the normal layer.
	/// </summary>
	public float MinPressSpriteOffset = 0.05f;
	
	/// <summary>
	/// Start reads only the time of this curve's last key, into _liftLength, so the curve needs at
	/// least one key.
	/// </summary>
	public AnimationCurve LiftAnim = new AnimationCurve(new Keyframe(0.0f, 0.0f), new Keyframe(1.0f, 30.0f));
	
	/// <summary>
	/// Target for Sprite.offset: (0, MaxLiftOffset) from BeginLift and zero from BeginDrop; Update
	/// eases toward it.
	/// </summary>
	private Vector2 _desiredSpriteOffset = Vector2.zero;
	public float MaxLiftOffset = 60.0f;
	public float LiftSpeed = 5.0f;
	public float DropSpeed = 5.0f;
	private float _liftLength = 0.0f;
	private float _liftTimer = 0.0f;
	/// <summary>
	/// SmoothDamp velocity kept between frames and shared by both lifting and dropping.
	/// </summary>
	private float _offsetSpeed = 0.0f;
	
	public GameObject Highlight = null;
	
	private RNRSwitchPresser _presser = null;
	private RNRHealthComponent _healthComponent = null;
	private RigidbodyInterpolation _previousInterpolation = RigidbodyInterpolation.Interpolate;
	/// <summary>
	/// Replaced in Start by the rigidbody's own constraints, which EndManipulateAnimation restores
	/// after carrying.
	/// </summary>
	private RigidbodyConstraints _normalConstraints = RigidbodyConstraints.FreezeRotation |
													  RigidbodyConstraints.FreezePosition;
	private int _desiredLayer = 0;
	/// <summary>
	/// Layer 2 is Unity's built-in Ignore Raycast layer, used whenever the sprite is raised above
	/// MinPressSpriteOffset.
	/// </summary>
	private int _ignoreRaycastLayer = 2;
	
	/// <summary>
	/// Set by the last hole trigger entered and cleared only on leaving that same hole.
	/// </summary>
	private RNRHole _hoverHole = null;
	public bool IsInHole
	{
		get
		{
			return _hoverHole != null;
		}
	}
	
	private RNRSquashStretchAnimator _squashStretch = null;

	public string LiftSquashAnim = string.Empty;
	public string LandSquashAnim = string.Empty;
	public string HoleLandSquashAnim = string.Empty;
	
	private RNRActorMotor _motor = null;
	
	private Vector3 _movement = Vector3.zero;
	
	public bool IsGrounded
	{
		get
		{
			// True once Update has seen the sprite at or below MinPressSpriteOffset.
			return _presser.CanApplyPressure;
		}
	}
		
	/// <summary>
	/// Position captured in BeginLift; HoleReturn slides the object back here.
	/// </summary>
	private Vector3 _liftOrigin = Vector3.zero;
	
	protected override void Start()
	{
		base.Start();
		// OnDestroy unsubscribes exactly these handlers.
		InteractionBegin += SetManipulateAnimation;
		InteractionBegin += BeginLift;
		InteractionUpdate += GlobalData.StopPlayerMovement;
		InteractionUpdate += UpdateControl;
		InteractionUpdate += ForceComplexFacingDirection;
		InteractionEnd += EndManipulateAnimation;
		InteractionEnd += BeginDrop;
		_presser = GetComponent<RNRSwitchPresser>();
		_liftLength = LiftAnim.keys[LiftAnim.keys.Length - 1].time;
		if(Highlight != null)
		{
			Highlight.gameObject.SetActive(false);
		}
		
		_healthComponent = GetComponent<RNRHealthComponent>();
		if(_healthComponent != null)
		{
			_healthComponent.Killed += TerminateInteraction;
			_healthComponent.FreezeApplied += BeginFreezeLift;
			_healthComponent.FreezeRemoved += EndFreezeLift;
			if(_healthComponent.FreezeActiveObject != null)
			{
				// Resting local position of the freeze effect; Update raises it by the sprite's
				// lift height.
				_freezeParticleLocalPosition = _healthComponent.FreezeActiveObject.transform.localPosition;
			}
		} 
		Sprite.Commit();
		_normalConstraints = rigidbody.constraints;
		_desiredLayer = gameObject.layer;
		_squashStretch = GetComponent<RNRSquashStretchAnimator>();
		_motor = GetComponent<RNRActorMotor>();
	}
	
	private void BeginFreezeLift()
	{
		// Unity's overloaded equality makes this false once the component is destroyed, for
		// example after TerminateInteraction.
		if(this != null)
		{
			if(CompareTag("Enemy"))
			{
				IsInteractable = true;
			}
		}
	}
	
	private void EndFreezeLift()
	{
		
		if(this != null)
		{	
			if(CompareTag("Enemy"))
			{
				IsInteractable = false;
			}
		}
		// Unfreezing a held object also forces the player to let go.
		if(GlobalData.Player != null && GlobalData.Player.InteractionHandler.CurrentInteractionTarget == this)
		{
			GlobalData.Player.EndInteraction();
		}
	}
	
	private void TerminateInteraction()
	{
		if(GlobalData.Player.InteractionHandler.CurrentInteractionTarget == this)
		{
			OnInteractionEnd();
		}
		// Destroys only this component, not its GameObject.
		InteractableObjects.Remove(this);
		Destroy(this);
	}
	
	private void BeginLift()
	{
		// A dead object ends the interaction at once instead of lifting.
		if(_healthComponent != null && _healthComponent.HitPoints <= 0)
		{
			OnInteractionEnd();
			return;
		}
        _liftOrigin = transform.position;
		_desiredSpriteOffset = new Vector2(0.0f, MaxLiftOffset);
		if(_liftTimer < 0.0f)
		{
			_liftTimer = 0.0f;
		}
		if(collider != null)
		{
			if(collider.enabled)
			{
				// Passing false re-enables collision with the player; UpdateControl turns it off
				// again on each held frame.
				Physics.IgnoreCollision(collider, GlobalData.Player.collider, false);
			}
		}
		for(int i = 0; i < GlobalData.Player.OptionManager.Options.Count; i++)
		{
			RNROption option = GlobalData.Player.OptionManager.Options[i];
			if(option != null)
			{
				Physics.IgnoreCollision(collider, option.collider, false);
			}
		}
		if(Highlight != null)
		{
			Highlight.gameObject.SetActive(true);
		}
		
		AudioClip clip = GlobalData.Instance.BoxLiftSound;
		if(clip != null)
		{
			audio.PlayOneShot(clip);
		}
		if(LiftSquashAnim != string.Empty)
		{
			_squashStretch.PlaySquashStretch(LiftSquashAnim);
		}
		
		if(rigidbody != null)
		{
			_previousInterpolation = rigidbody.interpolation;
			rigidbody.interpolation = RigidbodyInterpolation.None;
		}
		Sprite.Commit();
	}
	
	private void BeginDrop()
	{
		_desiredSpriteOffset = Vector2.zero;
		if(_liftTimer > _liftLength)
		{
			_liftTimer = _liftLength;
		}
		if(collider.enabled)
		{
			Physics.IgnoreCollision(collider, GlobalData.Player.collider, false);
		}
		
		// If the player's visual center is closer than Radius, the object is pushed one Radius
		// directly away from the player: at 0.3 away with Radius 1 it moves 1 unit away.
		Vector3 targetHit = GlobalData.Player.VisualCenter.position - transform.position;
		if(targetHit.magnitude < GlobalData.Player.Radius)
		{
			transform.position -= targetHit.normalized * GlobalData.Player.Radius;
		}
		
		if(Highlight != null)
		{
			Highlight.gameObject.SetActive(false);
		}
		AudioClip clip = GlobalData.Instance.BoxDropSound;
		if(clip != null)
		{
			dw.PlaySFX(clip);

		}
		if(rigidbody != null)
		{
			rigidbody.interpolation = _previousInterpolation;
		}
		Sprite.Commit();
	}
	
	private void UpdateControl()
	{
		if(collider.enabled && GlobalData.Player.collider.enabled)
		{
			// Collision with the player is switched off every frame while held.
			Physics.IgnoreCollision(collider, GlobalData.Player.collider);
		}
		
		// Stored input is applied and cleared in FixedUpdate.
		_movement = RNRInputHandler.GetMovement();
	}
	
	private void ForceComplexFacingDirection()
	{
		Vector2 targetHit = InteractionPoint.position - GlobalData.Player.VisualCenter.position;
		GlobalData.Player.Actor.SetDesiredFacingDirection(targetHit);
	}
	
	private void SetManipulateAnimation()
	{
		GlobalData.Player.SetAnimationState("Manipulate Idle");
		// The player is pinned in place while the object loses its position freeze so it can be
		// moved.
		GlobalData.Player.rigidbody.constraints = RigidbodyConstraints.FreezePosition |
												  RigidbodyConstraints.FreezeRotation;
		rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
	}
	
	private void EndManipulateAnimation()
	{
		GlobalData.Player.SetAnimationState("Idle");
		GlobalData.Player.rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
		rigidbody.constraints = _normalConstraints;
	}
	
	private void OnTriggerEnter(Collider aOther)
	{
		RNRHole hole = aOther.GetComponent<RNRHole>();
		if(hole != null)
		{
			_hoverHole = hole;
		}
	}
	
	private void OnTriggerExit(Collider aOther)
	{
		RNRHole hole = aOther.GetComponent<RNRHole>();
		if(hole != null && _hoverHole == hole)
		{
			_hoverHole = null;
		}
	}
	
	private Vector3 _freezeParticleLocalPosition = Vector3.zero;
	private void Update()
	{
		// Last frame's state, used to detect the single frame the sprite lands.
		bool canApplyPressure = _presser.CanApplyPressure;
		bool isPressureApplied = Sprite.offset.y <= MinPressSpriteOffset;
		_presser.CanApplyPressure = isPressureApplied;
		int newLayer = isPressureApplied ? _desiredLayer : _ignoreRaycastLayer;
		if(gameObject.layer != newLayer)
		{
			gameObject.layer = newLayer;
		}
		
		// Landing edge: the sprite was raised last frame and is resting now.
		if(!canApplyPressure && isPressureApplied)
		{
			if(IsInHole == true)
			{
				// The coroutine is started by name, so it must match the HoleReturn method.
				StartCoroutine("HoleReturn");
			}
			else
			{
				_squashStretch.PlaySquashStretch(LandSquashAnim);
			}
		}

		// Once the offset reaches its target, only the freeze effect is re-pinned and easing
		// stops.
		if(Sprite.offset == _desiredSpriteOffset)
		{
			if(_healthComponent != null)
			{
				if(_healthComponent.FreezeActiveObject != null)
				{
					_healthComponent.FreezeActiveObject.transform.localPosition = _freezeParticleLocalPosition;
				}
			}
			return;
		}
		
		if(_desiredSpriteOffset == Vector2.zero) // moving down
		{
			// SmoothDamp aims past zero at -MaxLiftOffset and is clamped at 0, so the offset lands
			// exactly on zero and the check above can succeed. Smooth time is deltaTime ×
			// DropSpeed: at 60 fps with 5 that is about 0.083 s. The lift branch clamps at
			// MaxLiftOffset in the same way.
			float newOffset = Mathf.Max(Mathf.SmoothDamp(Sprite.offset.y, -MaxLiftOffset, ref _offsetSpeed,
								Time.deltaTime*DropSpeed), 0.0f);
			Sprite.offset = new Vector2(0.0f, newOffset);
		}
		else
		{
			float newOffset = Mathf.Min(Mathf.SmoothDamp(Sprite.offset.y, MaxLiftOffset, ref _offsetSpeed,
								Time.deltaTime*LiftSpeed), MaxLiftOffset);
			Sprite.offset = new Vector2(0.0f, newOffset);
		}

		if(_healthComponent != null)
		{
			if(_healthComponent.FreezeActiveObject != null)
			{
				// The freeze effect follows the sprite height scaled by the sprite's local y
				// scale.
				_healthComponent.FreezeActiveObject.transform.localPosition = _freezeParticleLocalPosition + new Vector3(0.0f, Sprite.offset.y * Sprite.transform.localScale.y);
			}
		}
	}
	
	private void FixedUpdate()
	{
		// Input is ignored while not interactable, for example during HoleReturn.
		if(IsInteractable == false)
		{
			return;
		}
		
		if(_movement != Vector3.zero)
		{
			// MoveSpeed is divided by 10: the default of 25 with unit-length input gives 2.5 units
			// per second.
			transform.position += _movement*(MoveSpeed/10.0f)*Time.smoothDeltaTime;
			if(_motor != null)
			{
				_motor.Reset();
			}
		}
		
		// Cleared so that each physics step uses only input freshly stored by UpdateControl.
		_movement = Vector3.zero;
	}
	
	private IEnumerator HoleReturn()
	{
		_squashStretch.PlaySquashStretch(LandSquashAnim);
		IsInteractable = false;
		Vector3 startPosition = transform.position;
		float timer = 0.0f;
		// The slide lasts as long as LandSquashAnim, moves linearly from the landing spot to
		// _liftOrigin, and blocks interaction throughout.
		float returnLength = _squashStretch.GetAnimLength(LandSquashAnim);
		while(timer < returnLength)
		{
			transform.position = startPosition + (_liftOrigin - startPosition)*(timer/returnLength);
			timer += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
		
		transform.position = _liftOrigin;
		IsInteractable = true;
	}
	
	private void OnDestroy()
	{
		InteractionBegin -= SetManipulateAnimation;
		InteractionBegin -= BeginLift;
		InteractionUpdate -= GlobalData.StopPlayerMovement;
		InteractionUpdate -= UpdateControl;
		InteractionUpdate -= ForceComplexFacingDirection;
		InteractionEnd -= EndManipulateAnimation;
		InteractionEnd -= BeginDrop;
	}
}
