/*
 * Drives a monster's sprite through Idle, Walk In, Walk and Walk Out, chosen by
 * DetermineCurrentState from the actor's move vector. Entering Walk In or Walk Out starts a
 * transition clip and records its length. That state's Update then adds frame time until the timer
 * passes the length, and moves on to Walk or Idle. If a transition is cut short, the opposite clip
 * starts from a mirrored frame so the sway reverses from where it was. Health events hide the
 * body, crystal and laser on death, and turn the crystal rotator off and on around a freeze.
 */
using UnityEngine;

public class RNR_MON_EyeStar_Anim_Controller : RNRAnimationController
{
	public string IdleAnim = string.Empty;
	public string SwayLoopAnim = string.Empty;
	public string SwayInAnim = string.Empty;
	public string SwayOutAnim = string.Empty;
	
	public Transform Body;
	public RNRObjectRotater Crystal;
	public RNRLaser Laser;
	
	private float _animLength = 0f;
	private float _animTimer;
	
	public override void Start()
	{
		base.Start();
		// Stops facing changes from calling UpdateAnimationFacingDirection; left or right facing
		// comes only from the scale flip in BeginWalk.
		actor.ComplexFacingDirectionChanged -= UpdateAnimationFacingDirection;
		
		RNRAnimationState idleState = GetAnimationState("Idle");
		idleState.Enter += PlayIdleAnim;
		
		RNRAnimationState swayInState = GetAnimationState("Walk In");
		swayInState.Enter += BeginWalk;
		swayInState.Update += MoveToWalkState;
		
		RNRAnimationState swayLoopState = GetAnimationState("Walk");
		swayLoopState.Enter += PlayWalkAnim;
		
		RNRAnimationState swayOutState = GetAnimationState("Walk Out");
		swayOutState.Enter += EndWalk;
		swayOutState.Update += MoveToIdleState;
		
		actor.HealthComponent.Killed += DisableBodySprites;
		actor.HealthComponent.FreezeApplied += DisableRotator;
		actor.HealthComponent.FreezeRemoved += EnableRotator;
		
		SetCurrentState("Idle");
	}
	
	private void BeginWalk(RNRAnimationState aState)
	{
		// If Walk Out was still playing, Walk In resumes at the mirrored frame, so out-clip frame
		// 1 becomes in-clip frame 2 and the sway does not jump.
		if(Sprite.spanim.GetCurrentAnimation().name == SwayOutAnim)
		{
			Sprite.spanim.Play(SwayInAnim, GetInvertedFrame(Sprite.spanim.GetCurFrameIndex()));
		}
		else	
			Sprite.spanim.Play(SwayInAnim);
		
		// Positive x keeps unit scale; zero or negative x mirrors the sprite horizontally.
		if(actor.MoveVector.x > 0f)
			Sprite.scale = Vector2.one;
		else
			Sprite.scale = new Vector2(-1f, 1f);
		
		// The timer starts at the clip's current time, so a clip resumed at a later frame hands
		// over sooner; the .01 margin switches just before the clip ends, e.g. length 0.4 gives
		// 0.39.
		_animLength = Sprite.spanim.GetCurrentAnimation().length - .01f;
		_animTimer = Sprite.spanim.GetCurrentAnimation().time;
	}
	
	private void EndWalk(RNRAnimationState aState)
	{
		if(Sprite.spanim.GetCurrentAnimation().name == SwayInAnim)
		{
			Sprite.spanim.Play(SwayOutAnim, GetInvertedFrame(Sprite.spanim.GetCurFrameIndex()));
		}
		else	
			Sprite.spanim.Play(SwayOutAnim);
		
		_animLength = Sprite.spanim.GetCurrentAnimation().length - .01f;
		_animTimer = Sprite.spanim.GetCurrentAnimation().time;
	}
	
	private int GetInvertedFrame(int aCurrentFrame)
	{
		// Maps 0 and 3 to each other and 1 and 2 to each other; any other index returns 3.
		if(aCurrentFrame == 3)
			return 0;
		if(aCurrentFrame == 2)
			return 1;
		if(aCurrentFrame == 1)
			return 2;
		
		return 3;
	}
	
	private void PlayWalkAnim(RNRAnimationState aState)
	{
		Sprite.spanim.Play(SwayLoopAnim);
	}
	
	private void PlayIdleAnim(RNRAnimationState aState)
	{
		Sprite.spanim.Play(IdleAnim);
	}
	
	private void MoveToWalkState(RNRAnimationState aState)
	{
		// The check runs before the increment, so the switch comes on the update after the timer
		// crosses the threshold.
		if(_animTimer > _animLength)
			SetCurrentState("Walk");
		
		_animTimer += Time.deltaTime;
	}
	
	private void MoveToIdleState(RNRAnimationState aState)
	{
		if(_animTimer > _animLength)
			SetCurrentState("Idle");

		_animTimer += Time.deltaTime;
	}
	
	public override void DetermineCurrentState()
	{
		// Once the actor has no hit points, no state change is made.
		if(actor.HitPoints <= 0)
			return;
		
		if(actor.MoveVector == Vector3.zero)
		{
			// The guards stop Walk Out or Walk In from being re-entered, and their clip restarted,
			// on every call while already leaving or already moving.
			if(CurrentState.Name != "Walk Out" && CurrentState.Name != "Idle")
				SetCurrentState("Walk Out");
		}
		else if(CurrentState.Name != "Walk" && CurrentState.Name != "Walk In")
		{
			SetCurrentState("Walk In");				
		}
	}
	
	private void DisableBodySprites()
	{
		Body.gameObject.SetActive(false);
		Crystal.gameObject.SetActive(false);
		Laser.gameObject.SetActive(false);
	}
	
	private void DisableRotator()
	{
		Crystal.enabled = false;
	}
	
	private void EnableRotator()
	{
		Crystal.enabled = true;
	}
}
