/*
 * Animates the guardian boss through four sprite layers (face, hat and two gears) and three
 * eye-glow objects. Start pauses every layer on its default clip and hooks Idle, Spin and Death
 * state events. Spin resumes the layers and Idle pauses them again. While idle, if the AI's
 * behavior is exactly the idle behavior, one active glow fades per frame; leaving Idle turns all
 * glows off. During Death the layers keep playing until the face and hat both sit on a frame index
 * divisible by four, and then all four pause together.
 */
using UnityEngine;

public class RNR_BOSS_Guardian_Anim_Controller : RNRAnimationController
{	
	public	exSprite	Face;
	public	exSprite	Hat;
	public	exSprite	LeftGear;
	public	exSprite	RightGear;
	
	public string		FaceAnim		= string.Empty;
	public string		HatAnim			= string.Empty;
	
	public GameObject	SingleEyeGlow;
	public GameObject	SkullEyeGlow;
	public GameObject	FaceEyeGlow;
	
	public RNRAIBehaviorHandler AIHandler;
	
	public float		FadeSpeed			= 10.0f;
	/// <summary>
	/// Scratch color reused by FadeOutGlow to read, change and write back the tint.
	/// </summary>
	private Color		_currentColor		= Color.white;
	
	public override void Start () 
	{
		////////////////////////////////////////////////////////////////////////
		// Global instantiations
		// Cache the actor and the actor's motor component for intuitive access
		// and performance increases
		actor = GetComponent< RNRActor >();
		motor = GetComponent< RNRActorMotor >();
		
		// This function will initialize the AnimationStates for use for this 
		// specific kind of entity
		AssignStateController(); // RNRAnimationController
		
		
		////////////////////////////////////////////////////////////////////////
		// Callback specific setups
		RNRAnimationState idleState 	= GetAnimationState( "Idle" );
		RNRAnimationState spinState 	= GetAnimationState( "Spin" );
		RNRAnimationState deathState 	= GetAnimationState( "Death" );
		
		idleState.Enter					+= BeginIdleState;
		idleState.Update				+= UpdateGlowFade;
		idleState.Exit					+= DisableGlowSprites;
		
		spinState.Enter 				+= PlaySpinAnims;
		
		deathState.Update 				+= DetermineAnimPause;
		
		
		////////////////////////////////////////////////////////////////////////
		// Other instantiations
		Face.spanim.PlayDefault();
		// Each layer starts its default clip and pauses straight away, so it shows a still first
		// pose until Spin resumes it.
		Face.spanim.Pause();
		
		Hat.spanim.PlayDefault();
		Hat.spanim.Pause();
		
		LeftGear.spanim.PlayDefault();
		LeftGear.spanim.Pause();
		
		RightGear.spanim.PlayDefault();
		RightGear.spanim.Pause();
		
		GetComponent< RNRHealthComponent >().Killed		+= BeginDeathSequence;
		
		RNRHelper.AddMaterialDestructor( SingleEyeGlow );
		RNRHelper.AddMaterialDestructor( SkullEyeGlow );
		RNRHelper.AddMaterialDestructor( FaceEyeGlow );
	}
	
	private void	BeginDeathSequence()
	{
	}
	
	private void	BeginIdleState( RNRAnimationState aState )
	{
		Face.spanim.Pause();
		Hat.spanim.Pause();
		LeftGear.spanim.Pause();
		RightGear.spanim.Pause();
	}
	
	private void	UpdateGlowFade( RNRAnimationState aState )
	{
		if( AIHandler == null || AIHandler.CurrentBehavior == null )
		{
			return;
		}
		
		// The exact type is compared, so a subclass of the idle behavior does not trigger the
		// fade.
		if( AIHandler.CurrentBehavior.GetType() == typeof( RNRIdleBehavior ) )
		{
			// Only the first active glow in this order (single, skull, face) fades on a given
			// frame.
			if( SingleEyeGlow.activeSelf == true )
			{
				FadeOutGlow( SingleEyeGlow );
			}
			else if( SkullEyeGlow.activeSelf == true )
			{
				FadeOutGlow( SkullEyeGlow );
			}
			else if( FaceEyeGlow.activeSelf == true )
			{
				FadeOutGlow( FaceEyeGlow );	
			}
		}
	}
	
	private void	DisableGlowSprites( RNRAnimationState aState )
	{
		// Leaving Idle hides all three glows at once, whatever their alpha has reached.
		SingleEyeGlow.SetActive( false );
		SkullEyeGlow.SetActive( false );
		FaceEyeGlow.SetActive( false );
	}
	
	private void	PlaySpinAnims( RNRAnimationState aState )
	{
		Face.spanim.Resume();
		Hat.spanim.Resume();
		LeftGear.spanim.Resume();
		RightGear.spanim.Resume();
	}
	
	private void	FadeOutGlow( GameObject aGlowSprite )
	{
		_currentColor = aGlowSprite.renderer.material.GetColor( "_TintColor" );
		// Alpha drops by FadeSpeed per second. For example, at FadeSpeed 10 and 1/60 s frames it
		// falls about 0.167 each frame, going from 1 to 0 in six frames, and the clamp holds it at
		// 0.
		_currentColor.a = _currentColor.a - Time.deltaTime * FadeSpeed;
		_currentColor.a = Mathf.Clamp( _currentColor.a, 0.0f, 1.0f );
		aGlowSprite.renderer.material.SetColor( "_TintColor", _currentColor );
	}
	
	private void	DetermineAnimPause( RNRAnimationState aState )
	{
		// Once the face reports paused, nothing more is done for the rest of Death.
		if( Face.spanim.IsPaused( string.Empty ) == true )
		{
			return;
		}

		// Face and hat must both be on a multiple-of-four frame, for example frame 8 on both, so
		// the layers stop in a matching pose; the gears pause with them.
		if( Face.spanim.GetCurFrameIndex() % 4 == 0 && Hat.spanim.GetCurFrameIndex() % 4 == 0 )
		{
			Face.spanim.Pause();
			Hat.spanim.Pause();
			LeftGear.spanim.Pause();
			RightGear.spanim.Pause();
		}
	}
}
