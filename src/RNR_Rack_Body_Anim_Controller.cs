/*
 * Drives the player body sprite through a set of named animation states, and syncs the walk cycle
 * with a separate leg animator. InitializeAnims runs once and hooks enter, update and exit
 * handlers onto each state. The update handlers use Time.deltaTime timers or clip lengths to move
 * to the next state, and DetermineCurrentState picks the idle, walk and meditate states from input
 * and movement. During a big cast, the body, legs, ability spawner and magic stream are all raised
 * by the same sprite offset, and game time dilation is applied. Idle entry resets this offset to
 * zero.
 */
using UnityEngine;

/// <summary>
/// Describes one leg clip: its name, playback speed and sprite scale, which the leg controller
/// applies together.
/// </summary>
[System.Serializable]
public class RNRLegAnimData
{
	public string AnimName = string.Empty;
	public float AnimSpeed = 1.0f;
	public Vector2 AnimScale = new Vector2(1.0f, 1.0f);
			
	public RNRLegAnimData(string aAnimName, float aAnimSpeed, Vector2 aAnimScale)
	{
		AnimName = aAnimName;
		AnimSpeed = aAnimSpeed;
		AnimScale = aAnimScale;
	}
}

public class RNR_Rack_Body_Anim_Controller : RNRAnimationController
{
	/// <summary>
	/// Facing direction captured when an action starts.
	/// </summary>
	private EventsDelegatesAndEnums.ComplexDirection _startActionDirection = EventsDelegatesAndEnums.ComplexDirection.North;
	public RNR_Rack_Leg_Anim_Controller LegAnimator;
	
	public GameObject Shadow = null;
	
	/// <summary>
	/// Shared by Shoot Out, Jump Out and Hit through MoveToIdleState, so each of those states
	/// starts from whatever this holds.
	/// </summary>
	private float _shootInTimer = 0f;
	private float _shootOutTimer = 0f;
	private float _placeInTimer = 0f;
	private float _castInTimer = 0f;
	private float _castOutTimer = 0f;
	/// <summary>
	/// Frame of the Big Cast In clip reached on the last update, used to reverse that clip from the
	/// same frame when the cast is released early.
	/// </summary>
	private int _lastBigCastInFrame = -1;
	private float _offsetRatio = 0.0f;
	/// <summary>
	/// Set only when Big Cast In runs to its end. It chooses between the reversed-in and the normal
	/// out branch in SetBigCastOutAnim, and is cleared there.
	/// </summary>
	private bool _isBigCastInComplete = false;
	public float _teleportTimer = 0.0f;
	private float _slashAnimTimer = 0.0f;
	public float SlashAnimLength = 0.22f;
	/// <summary>
	/// Height in sprite units the body rises at the peak of a big cast.
	/// </summary>
	public float MaxCastYOffset = 20.0f;
	private bool _hasDied = false;
	
	private exSpriteAnimState _teleportAnim;
	private exSpriteAnimState _bigCastInAnim;
		
	public AudioClip MeditateSound;
	public AudioClip TeleportSound;
	public AudioClip LandingSound;
			
	/// <summary>
	/// Scales passed to every time dilator while a big cast is active. They are removed when Big
	/// Cast Out exits.
	/// </summary>
	public float SpellAnimationScale = 0.5f;
	public float SpellMotorScale = 0.5f;
	public float SpellProjectileScale = 0.5f;

	private bool _isInitialized = false;

	private float _jumpInTimer = 0.0f;
	private float _jumpInLength = 0.0f;

	// Use this for initialization
	public override void Start ()
	{
		InitializeAnims();
	}

	/// <summary>
	/// Safe to call more than once: the flag makes later calls return at once. Start calls it, and
	/// so can other code before Start.
	/// </summary>
	public void InitializeAnims()
	{
		if(_isInitialized != false)
			return;

		actor = GetComponent<RNRActor>();
		motor = GetComponent<RNRActorMotor>();
		AssignStateController();
		
		actor.ComplexFacingDirectionChanged += PlayerUpdateFacingDirection;
		_westScale = Sprite.scale;
		// The east scale is the west scale mirrored horizontally, so west-facing art serves both
		// sides.
		_eastScale = new Vector2(-Sprite.scale.x, Sprite.scale.y);
		
		if(LegAnimator == null)
		{
			LegAnimator = GetComponentInChildren<RNR_Rack_Leg_Anim_Controller>();
		}	
		/***** IDLE STATE *****/
		RNRAnimationState state = GetAnimationState("Idle");
		state.Enter += SetAnimationByComplexFacingDirection;
		state.Enter += ResetIdleValues;
		state.Enter += DetermineHealthRefill;
		

		/***** WALK STATE *****/
		state = GetAnimationState("Walk");
		state.Enter += SetWalkAnimationByLegFrame;
		
		/***** SHOOT STATE *****/
		state = GetAnimationState("Shoot In");
		state.Enter += SetAnimationByComplexFacingDirection;
		state.Enter += PlaySpawnerAnim;
		state.Update += MoveToShootState;
		
		state = GetAnimationState("Shoot");
		state.Enter += SetAnimationByComplexFacingDirection;
		state.Enter += ActivateLightning;
		
		state = GetAnimationState("Shoot Out");
		state.Enter += PlayShootOutAnim;
		state.Enter += DeactivateLightning;
		state.Update += MoveToIdleState;
		state.Exit += EndSpawnerAnim;
		
		/***** ITEM PLACE STATE *****/
		state = GetAnimationState("Place Item");
		state.Enter += SetAnimationByComplexFacingDirection;
		state.Update += EndPlaceAnimation;
		
		/***** MANIPULATE IDLE STATE *****/
		state = GetAnimationState("Manipulate Idle");
		state.Enter += SetAnimationByComplexFacingDirection;
		
		/***** MANIPULATE WALK STATE *****/
		state = GetAnimationState("Manipulate Walk");
		state.Enter += SetAnimationByComplexFacingDirection;
		
		state = GetAnimationState("Big Cast In");
		// Facing is forced south before the clip is chosen, so the cardinal lookup always picks
		// the south clip that _bigCastInAnim caches.
		state.Enter += ForceSouthFacingDirection;
		state.Enter += SetAnimationByCardinalFacingDirection;
		state.Enter += ApplySpellTimescale;
		state.Update += DetermineInputDown;
		state.Update += MoveToBigCastLoopState;
		state.Update += DetermineSpriteOffset;
		
		state = GetAnimationState("Big Cast Loop");
		state.Enter += SetAnimationByCardinalFacingDirection;
		state.Update += MaintainSpriteOffset;
		
		state = GetAnimationState("Big Cast Out");
		state.Enter += SetBigCastOutAnim;
		state.Update += CheckForBigCastEnd;
		state.Update += DetermineSpriteOffset;
		state.Exit += RemoveSpellTimescale;
		state.Exit += ResetBigCastInSpeed;
		
		/***** SLASH STATES *****/
		state = GetAnimationState("Slash Forward");
		state.Enter += SetAnimationByComplexFacingDirection;
		state.Update += CheckSlashEnd;

		state = GetAnimationState("Slash Reverse");
		state.Enter += SetAnimationByComplexFacingDirection;
		state.Update += CheckSlashEnd;
		
		/***** TELEPORT STATE *****/
		state = GetAnimationState("Teleport");
		state.Enter += ForceSouthFacingDirection;
		state.Enter += SetAnimationByCardinalFacingDirection;
		state.Update += DeterminePlayerControl;
		state.Exit += EnableShadow;

		/***** JUMP STATES *****/
		state = GetAnimationState("Jump In");
		state.Enter += SetAnimationByCardinalFacingDirection;
		state.Enter += SetupJumpInState;
		state.Update += MoveToJumpState;
		
		state = GetAnimationState("Jump");
		state.Enter += SetAnimationByCardinalFacingDirection;
		
		state = GetAnimationState("Jump Out");
		state.Enter += SetAnimationByCardinalFacingDirection;
		state.Enter += PlayLandSound;
		state.Update += MoveToIdleState;

		/***** HIT STATE *****/
		state = GetAnimationState("Hit");
		state.Enter += SetAnimationByComplexFacingDirection;
		state.Enter += SetupHitState;
		state.Update += MoveToIdleState;
		
		state = GetAnimationState("Fall Hole");
		state.Enter += FallDownHole;
		
		RNRAnimationState fallOff = GetAnimationState("Fall Cliff");
		fallOff.Enter += FallOffCliff;
		fallOff.Update += MoveToFallLoop;
		
		RNRAnimationState fallLoop = GetAnimationState("Fall Cliff Loop");
		fallLoop.Enter += SetNorthAnimation;

		// Clip caches are read after the states are wired. Both come from the south clip, because
		// Teleport and Big Cast In force south facing on entry.
		SetCurrentState("Idle");
		
		_teleportAnim = Sprite.spanim.GetAnimation(GetAnimationState("Teleport").SouthAnimation);
		_bigCastInAnim = Sprite.spanim.GetAnimation(GetAnimationState("Big Cast In").SouthAnimation);

		actor.SetDesiredFacingDirection(EventsDelegatesAndEnums.ComplexDirection.South);
		
		_isInitialized = true;
	}

	/// <summary>
	/// Ignores facing changes while the player is in a hole, teleporting, dying or out of health,
	/// so those animations are not replaced mid-play.
	/// </summary>
	private void PlayerUpdateFacingDirection()
	{
		if(GlobalData.Player != null)
		{
			if(GlobalData.Player.IsInHole ||
			   GlobalData.Player.IsTeleporting ||
			   GlobalData.Player.IsDying ||
			   (GlobalData.Player.Health <= 0))
			{
				return;
			}
		}

		UpdateAnimationFacingDirection();
	}
	
	/// <summary>
	/// While teleporting, the Shoot Out clip is not started, so the teleport animation keeps
	/// playing.
	/// </summary>
	private void PlayShootOutAnim(RNRAnimationState aState)
	{
		if(GlobalData.Player != null && GlobalData.Player.IsTeleporting)
		{
			return;
		}
		
		SetAnimationByComplexFacingDirection(aState);
	}
	
	private void SetNorthAnimation(RNRAnimationState aState)
	{
		Sprite.spanim.Play(aState.NorthAnimation);
	}
	
	private void EnableShadow(RNRAnimationState aState)
	{
		GlobalData.Player.HealthComponent.Shadow.SetActive(true);
	}
	
	private void FallDownHole(RNRAnimationState aState)
	{
		HideLegs(aState);
		Shadow.SetActive(false);
		
		Sprite.spanim.Play(aState.NorthAnimation);
	}
	
	private void SetFallDirection(bool aIsWestFall)
	{
		if(aIsWestFall == true)
		{
			Sprite.scale = new Vector2(-1.0f, 1.0f);
		}
		else
		{
			Sprite.scale = Vector2.one;
		}
	}
	
	private void FallOffCliff(RNRAnimationState aState)
	{
		HideLegs(aState);
		Shadow.SetActive(false);
		
		Sprite.spanim.Play(aState.NorthAnimation);
	}
	
	/// <summary>
	/// Once the North fall clip finishes and the current animation reads null, the South clip of
	/// the same state starts.
	/// </summary>
	private void MoveToFallLoop(RNRAnimationState aState)
	{
		if(Sprite.spanim.GetCurrentAnimation() == null)
		{
			Sprite.spanim.Play(aState.SouthAnimation);
		}
	}
	
	private void DisableSprites(RNRAnimationState aState)
	{
		Sprite.enabled = false;
	}
	
	private void ActivateLightning(RNRAnimationState aState)
	{
		INVLightning lightning = GlobalData.Player.Inventory.SlotAItem as INVLightning;
		if(lightning != null)
		{
			lightning.ActivateLightning();
		}
	}
	
	private void DeactivateLightning(RNRAnimationState aState)
	{
		INVLightning lightning = GlobalData.Player.Inventory.SlotAItem as INVLightning;
		if(lightning != null)
		{
			lightning.DeactivateLightning();
		}
	}
	
	/// <summary>
	/// Starts a spawner chosen by the name of the slot A item. Any other name, or an empty slot,
	/// starts nothing. EndSpawnerAnim stops it when Shoot Out exits.
	/// </summary>
	private void PlaySpawnerAnim(RNRAnimationState aState)
	{
		RNRInventory playerInventory = GlobalData.Player.Inventory;
		if(playerInventory.SlotAItem != null)
		{
			if(playerInventory.SlotAItem.Name == "Fireball")
			{
				GlobalData.Player.BeginFireballSpawner();
			}
			else if(playerInventory.SlotAItem.Name == "Lightning")
			{
				GlobalData.Player.BeginLightningSpawner();
			}
			else if(playerInventory.SlotAItem.Name == "Ice Shot")
			{
				GlobalData.Player.BeginIceSpawner();	
			}
		}
	}
	
	private void EndSpawnerAnim(RNRAnimationState aState)
	{
		GlobalData.Player.EndSpawner();
	}
	
	private void PlayLandSound(RNRAnimationState aState)
	{
		if(LandingSound != null)
		{
			audio.PlayOneShot(LandingSound);
		}
	}
	
	private void UpdateAnimationDirection()
	{
		int curFrame = Sprite.spanim.GetCurrentAnimation() != null ? Sprite.spanim.GetCurFrameIndex() : 0;

		SetAnimationByComplexFacingDirection(CurrentState, curFrame);
	}
	
	private void EnableMotor(RNRAnimationState aState)
	{
		GlobalData.Player.Actor.EnableMotor(true);
	}
	
	private void DisableMotor(RNRAnimationState aState)
	{
		GlobalData.Player.Actor.EnableMotor(false);
	}
	
	/// <summary>
	/// Reads the length of the clip just started, so it needs that clip to exist. MoveToJumpState
	/// then compares elapsed time against this length.
	/// </summary>
	private void SetupJumpInState(RNRAnimationState aState)
	{
		SetAnimationByCardinalFacingDirection(aState);

		_jumpInTimer = 0.0f;
		_jumpInLength = Sprite.spanim.GetCurrentAnimation().length;

	}
	
	private void MoveToJumpState(RNRAnimationState aState)
	{
		if(_jumpInTimer > _jumpInLength)
		{
			SetCurrentState("Jump");
		}
		else
		{
			_jumpInTimer += Time.deltaTime;
		}
	}
	
	private void SetupHitState(RNRAnimationState aState)
	{
		_shootOutTimer = 0;
	}
	
	/// <summary>
	/// Skips everything while the animator timeline plays, or while the player is in a hole,
	/// teleporting, dying or out of health. The interact press only counts when no input panel is
	/// open. It acts as meditate when there is no interaction target, or when the target is marked
	/// IsMeditate.
	/// </summary>
	public override void DetermineCurrentState()
	{
		if(AnimatorTimeline.isPlaying == true)
			return;

		if(GlobalData.Player != null)
		{
			if(GlobalData.Player.IsInHole ||
			   GlobalData.Player.IsTeleporting ||
			   GlobalData.Player.IsDying ||
			   (GlobalData.Player.Health <= 0))
			{
				return;
			}
		}
		
		bool interactButtonDown = RNRInputHandler.GetInteractButton();
		interactButtonDown = interactButtonDown && (RNRGameManager.Instance.InputHandler.ActivePanels.Count == 0);
		
		bool meditateButtonDown = false;
		if(interactButtonDown == true)
		{
			if(GlobalData.Player.InteractionHandler.CurrentInteractionTarget == null)
			{
				meditateButtonDown = true;
			}
			else if(GlobalData.Player.InteractionHandler.CurrentInteractionTarget != null && GlobalData.Player.InteractionHandler.CurrentInteractionTarget.IsMeditate == true)
			{
				meditateButtonDown = true;
			}
		}

		// The looping meditate sound starts only if nothing is playing. It is stopped only when
		// the playing clip is that sound, so other clips are left alone.
		if(interactButtonDown == true && meditateButtonDown == true)
		{
			if(MeditateSound != null && !audio.isPlaying)
			{
				audio.clip = MeditateSound;
				audio.loop = true;
				audio.Play();
			}
		}
		else
		{
			if(audio.isPlaying == true && audio.clip == MeditateSound)
			{
				audio.Stop();
			}
		}
		
		// Only the four locomotion states are switched here, so shoot, cast, slash, jump, hit and
		// fall states end through their own update handlers.
		if( CurrentState.Name=="Idle" ||
			CurrentState.Name=="Walk" ||
			CurrentState.Name=="Manipulate Idle" ||
			CurrentState.Name=="Manipulate Walk"
			)
		{
			// Counts as standing still if either the move vector or the current speed is zero. The
			// same test pauses the leg animation.
			if(actor.MoveVector == Vector3.zero || actor.GetCurrentSpeed() == 0)
			{
				if(interactButtonDown == true && meditateButtonDown == true)
				{
					SetCurrentState("Manipulate Idle");
				}
				else
				{
					SetCurrentState("Idle");
				}
			}
			else
			{
				if(interactButtonDown == true && meditateButtonDown == true)
				{
					SetCurrentState("Manipulate Walk");
				}
				else
				{
					SetCurrentState("Walk");
				}
			}
		}
	}
	
	/// <summary>
	/// Runs each frame of Teleport. Legs are hidden every frame, and once the elapsed time reaches
	/// the cached teleport clip length, the state is forced to Idle, input resumes, the timer is
	/// reset and the legs are shown again.
	/// </summary>
	public void DeterminePlayerControl(RNRAnimationState aState)
	{
		_teleportTimer += Time.deltaTime;
		
		GlobalData.Player.HideLegs();
		
		if(_teleportTimer >= _teleportAnim.length)
		{
			SetCurrentState("Idle", true);
			RNRGameManager.ResumeInput();
			_teleportTimer = 0.0f;
			LegAnimator.gameObject.SetActive(true);	
			GlobalData.Player.ShowLegs();
		}
	}
	
	public void HideLegs(RNRAnimationState aState)
	{
		LegAnimator.gameObject.SetActive(false);
	}

	private void DetermineHealthRefill(RNRAnimationState aState)
	{
		if(_hasDied == true)
		{
			GlobalData.Player.HealDamage(GlobalData.Player.MaxHealth);
			_hasDied = false;
		}
	}
	
	private void ShowPlayerBody(RNRAnimationState aState)
	{
		GlobalData.Player.gameObject.SetActive(true);
		LegAnimator.gameObject.SetActive(false);
		Sprite.enabled = true;
		
		GlobalData.Player.Inventory.EndSlotAItem();
		GlobalData.Player.Inventory.EndSlotBItem();
		
		audio.PlayOneShot(TeleportSound, 1.0f);
	}
		
	/// <summary>
	/// Waits SlashAnimLength seconds, then keeps holding until the child blade is missing or
	/// inactive. The timer stops growing after the limit and is reset only when Idle is set.
	/// </summary>
	private void CheckSlashEnd(RNRAnimationState aState)
	{
		if(_slashAnimTimer > SlashAnimLength)
		{
			RNRBlackBlade blade = GetComponentInChildren<RNRBlackBlade>();		
			
			if(blade == null || blade.gameObject.activeSelf == false)
			{
				SetCurrentState("Idle");
				_slashAnimTimer = 0.0f;
			}
		}
		else
		{
			_slashAnimTimer += Time.deltaTime;
		}
	}
	
	private void SetSecondSlashAnim(RNRAnimationState aState)
	{
		// Have to do this so we hit the correct slash index.
		SetAnimationByComplexFacingDirection(aState, 3);	
	}
	
	private void BeginFacingDirectionSet(RNRAnimationState aState)
	{
		_startActionDirection = GlobalData.Player.ComplexFacingDirection;
		GlobalData.Player.Actor.ForceSetFacingDirection(RNRHelper.ComplexDirectionToXYVector(_startActionDirection));
	}
	
	private void MaintainFacingDirection(RNRAnimationState aState)
	{
		GlobalData.Player.Actor.ForceSetFacingDirection(RNRHelper.ComplexDirectionToXYVector(_startActionDirection));
	}
	
	private void CheckThrowEnd(RNRAnimationState aState)
	{
		if(Sprite.spanim.GetCurFrameIndex() == 3)
		{
			GlobalData.Player.SetDesiredFacingDirection(Vector3.zero);
			SetCurrentState("Idle");
		}
	}
	
	/// <summary>
	/// Action states keep the facing they started with. Walk passes the leg frame so the body
	/// starts at the same stride frame as the legs.
	/// </summary>
	protected override void UpdateAnimationFacingDirection()
	{
		if(CurrentState.Name == "Throw" || CurrentState.Name.Contains("Slash") || CurrentState.Name.Contains("Big Cast"))
		{
			return;
		}
		else if(CurrentState.Name == "Walk")
		{
			SetAnimationByComplexFacingDirection(CurrentState, LegAnimator.CurrentLegFrame);
		}
		else 
		{
			SetAnimationByComplexFacingDirection(CurrentState);
		}
	}
	
	private void SetWalkAnimationByLegFrame(RNRAnimationState aState)
	{
		SetAnimationByComplexFacingDirection(CurrentState, LegAnimator.CurrentLegFrame);
	}
	
	private void MoveToShootState(RNRAnimationState aState)
	{
		exSpriteAnimState currentAnim = Sprite.spanim.GetCurrentAnimation();
		// A null clip, meaning it has already finished, or elapsed time past the Shoot In clip
		// length both begin Shoot.
		if(currentAnim == null || _shootInTimer > currentAnim.length)
		{
			_shootInTimer = 0.0f;
			actor.SetAnimationState("Shoot");
		}
		
		_shootInTimer += Time.deltaTime;	
	}

	private void ResetIdleValues(RNRAnimationState aState)
	{
		Sprite.offset = Vector2.zero;
		LegAnimator.LegSprite.offset = Vector2.zero;
		
		if(Shadow.activeSelf == false)
		{
			Shadow.SetActive(true);
		}
		
		GlobalData.Player.collider.enabled = true;
		GlobalData.Player.Actor.EnableMotor(true);
		GlobalData.Player.ShowLegs();
	}
	
	/// <summary>
	/// Computes a 0–1 ratio from clip time, then lifts every part by ratio × MaxCastYOffset. During
	/// Big Cast In the ratio rises with elapsed time. During Big Cast Out it falls as the clip
	/// moves toward its start. For example, with MaxCastYOffset 20, a clip time of 0.3 s out of 0.6
	/// s gives a ratio of 0.5 and an offset of (0, 10).
	/// </summary>
	private void DetermineSpriteOffset(RNRAnimationState aState)
	{
		exSpriteAnimState curAnimState = Sprite.spanim.GetCurrentAnimation();
		
		if(curAnimState == null || GlobalData.Player == null)
		{
			return;
		}
		
		if(CurrentState.Name == "Big Cast In")
		{
			_offsetRatio = Mathf.Abs(curAnimState.time) / _bigCastInAnim.length;
		}
		else if(CurrentState.Name == "Big Cast Out")
		{
			// A negative speed means the In clip is being reversed, so time itself shrinks toward
			// 0. A forward Out clip falls from 1 to 0 as time grows: with a 0.5 s clip at time 0.1
			// s, the ratio is 0.8, giving an offset of 16.
			if(curAnimState.speed < 0)
			{
				_offsetRatio = curAnimState.time / curAnimState.length;
			}
			else
			{
				_offsetRatio = (curAnimState.length - curAnimState.time) / curAnimState.length;
			}
		}
		
		// Clamping keeps the lift inside 0..MaxCastYOffset, even if clip time overshoots the
		// length.
		_offsetRatio = Mathf.Clamp(_offsetRatio, 0f, 1f);
		Vector2 spriteOffset = new Vector2(0, Mathf.Abs(_offsetRatio * MaxCastYOffset));
		Sprite.offset = spriteOffset;
		LegAnimator.LegSprite.offset = spriteOffset;
		GlobalData.Player.AbilitySpawner.offset = spriteOffset;
		GlobalData.Player.MagicStream.offset = spriteOffset;
	}
	
	/// <summary>
	/// Holds full height during the loop. Only the body sprite is set here; the other parts keep
	/// the last offset set during Big Cast In.
	/// </summary>
	private void MaintainSpriteOffset(RNRAnimationState aState)
	{
		Sprite.offset = new Vector2(0, MaxCastYOffset);
	}
	
	/// <summary>
	/// Place Item moves to Shoot Out, so it reuses that state's exit, which ends any spawner.
	/// </summary>
	private void EndPlaceAnimation(RNRAnimationState aState)
	{
		exSpriteAnimState currentAnim = Sprite.spanim.GetCurrentAnimation();
		if(currentAnim == null || _placeInTimer > currentAnim.length)
		{
			_placeInTimer = 0.0f;
			actor.SetAnimationState("Shoot Out");	
		}
		
		_placeInTimer += Time.deltaTime;
	}
	
	private void MoveToIdleState(RNRAnimationState aState)
	{
		exSpriteAnimState currentAnim = Sprite.spanim.GetCurrentAnimation();
		if(currentAnim == null || _shootOutTimer > currentAnim.length)
		{
			_shootOutTimer = 0.0f;
			actor.SetAnimationState("Idle");
		}
		
		_shootOutTimer += Time.deltaTime;
	}
	
	private void ForceSouthFacingDirection(RNRAnimationState aState)
	{
		GlobalData.Player.Actor.ForceSetFacingDirection(new Vector3(0, -1, 0));
	}
	
	private void EndForceSouthFacingDirection(RNRAnimationState aState)
	{
	}
	
	private void DetermineInputDown(RNRAnimationState aState)
	{
	}
	
	/// <summary>
	/// The frame is recorded before the length check, so a release at any point can reverse from
	/// the latest frame.
	/// </summary>
	private void MoveToBigCastLoopState(RNRAnimationState aState)
	{
		_lastBigCastInFrame = Sprite.spanim.GetCurFrameIndex();
		
		if (_castInTimer > _bigCastInAnim.length)
		{
			_castInTimer = 0f;
			actor.SetAnimationState("Big Cast Loop");
			_isBigCastInComplete = true;
		}
		
		_castInTimer += Time.deltaTime;
	}
	
	/// <summary>
	/// The timer's sign selects how CheckForBigCastEnd counts. A negative value counts up to zero,
	/// so a reversal lasts as long as the cast had run. A positive value counts down the Out clip
	/// length.
	/// </summary>
	private void SetBigCastOutAnim(RNRAnimationState aState)
	{
		// This branch runs when the cast is released before Big Cast In finished. The same clip is
		// reversed from the last frame it reached. Its speed is set to -1 on the shared clip and
		// restored when Big Cast Out exits.
		if(!_isBigCastInComplete)
		{
			//	if the big cast out is skipped, there will be a jump to the last frame of the big cast out animation, shifting the big cast in animation down.
			//	so we need to play the big cast in animation backwards to the frame that will lock into the beginning of the big cast out animation
			Sprite.spanim.GetAnimation("RACK_South_BigCastIn").speed = -1;
			Sprite.spanim.Play("RACK_South_BigCastIn", _lastBigCastInFrame);
			// For example, a release 0.25 s into the cast sets the timer to -0.25, and Idle
			// follows about 0.25 s later.
			_castOutTimer = -_castInTimer;
			_castInTimer = 0f;
		}
		else
		{
			Sprite.spanim.Play("RACK_South_BigCastOut");
			_castOutTimer = Sprite.spanim.GetAnimation("RACK_South_BigCastOut").length;
		}
		
		_isBigCastInComplete = false;
	}
	
	private void CheckForBigCastEnd(RNRAnimationState aState)
	{
		if(_castOutTimer < 0.0f)
		{
			_castOutTimer += Time.deltaTime;
			if (_castOutTimer > 0f)
			{
				actor.SetAnimationState("Idle");
				_castOutTimer = 0.0f;
			}
		}
		else
		{
			_castOutTimer -= Time.deltaTime;
			if (_castOutTimer < 0f)
			{
				actor.SetAnimationState("Idle");
				_castOutTimer = 0.0f;
			}
		}
	}
	
	/// <summary>
	/// The reversal writes speed -1 onto the clip object returned by GetAnimation. Restoring it on
	/// exit makes the next Big Cast In play forward.
	/// </summary>
	private void ResetBigCastInSpeed(RNRAnimationState aState)
	{
		Sprite.spanim.GetAnimation("RACK_South_BigCastIn").speed = 1;
	}
	
	/// <summary>
	/// Every registered dilator gets the same three spell scales. RemoveSpellTimescale ends
	/// dilation on each of them when Big Cast Out exits.
	/// </summary>
	public void ApplySpellTimescale(RNRAnimationState aState)
	{
		for(int i = 0; i < RNRTimeDilator.Dilators.Count; ++i)
		{
			RNRTimeDilator cur = RNRTimeDilator.Dilators[i];
			cur.BeginTimeDilation(SpellAnimationScale, SpellMotorScale, SpellProjectileScale);
		}
	}
	
	public void RemoveSpellTimescale(RNRAnimationState aState)
	{
		for(int i = 0; i < RNRTimeDilator.Dilators.Count; ++i)
		{
			RNRTimeDilator cur = RNRTimeDilator.Dilators[i];
			cur.EndTimeDilation();
		}
	}
}
