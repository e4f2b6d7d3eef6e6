/*
 * Animates the dragon knight boss as five sprite layers (body, tail, knight and two wings) that
 * are always switched together, plus a separate swing effect sprite. Start hooks each named
 * animation state's Enter event to a handler that starts the matching clip on every layer. It also
 * hooks the actor's facing-direction changes and death. While in Walk, a facing change swaps each
 * layer's clip but keeps its current frame index, so the walk cycle stays in step. The Walk Attack
 * state times itself against the length of the knight's attack clip and returns to Walk when that
 * time is up. Facing north uses the same forward-walk clips as facing south.
 */
using UnityEngine;

public class RNR_BOSS_Dragon_Knight_Anim_Controller : RNRAnimationController 
{
	// Body Animations
	private const string		BodyBreathAttack		= 	"DRAG_Body_Breath_Attack";
	private const string		BodyWalkEast			=	"DRAG_Body_East_Walk";
	private const string		BodyWalkWest			=	"DRAG_Body_West_Walk";
	private const string		BodyWalkSouth			=	"DRAG_Body_Forward_Walk";
	private const string		BodyFly					= 	"DRAG_Body_Fly";
	private const string		BodyLand				=	"DRAG_Body_Land";
	private const string		BodyLaunch				=	"DRAG_Body_Launch";
	
	// Tail Animations
	private const string		TailBreathAttack		=	"DRAG_Butt_Breath_Attack";
	private const string		TailWalk				=	"DRAG_Butt_Walk";
	private const string		TailFly					=	"DRAG_Butt_Fly";
	private const string		TailLand				=	"DRAG_Butt_Land";
	private const string		TailLaunch				=	"DRAG_Butt_Launch";
	
	// Knight Animations
	private const string		KnightBreathAttack		=	"DRAG_Knight_Breath_Attack";
	private const string		KnightWalkEast			=	"DRAG_Knight_East_Walk";
	private const string		KnightWalkWest			=	"DRAG_Knight_West_Walk";
	private const string		KnightWalkSouth			=	"DRAG_Knight_Forward_Walk";
	private const string		KnightWalkAttack		=	"DRAG_Knight_Walk_Attack";
	private const string		KnightFly				=	"DRAG_Knight_Fly";
	private const string		KnightLand				=	"DRAG_Knight_Land";
	private const string		KnightLaunch			=	"DRAG_Knight_Launch";
	private const string		KnightLightningIn		=	"DRAG_Knight_TridentIn_Attack";
	private const string		KnightLightningLoop		=	"DRAG_Knight_Trident_Attack";
	
	// Wing Animations
	private const string		WingBreathAttack		=	"DRAG_Wing_Breath_Attack";
	private const string		WingLeftWalk			=	"DRAG_LeftWing_Walk";
	private const string		WingRightWalk			=	"DRAG_RightWing_Walk";
	private const string		WingFly					=	"DRAG_Wing_Fly";
	private const string		WingLand				=	"DRAG_Wing_Land";
	private const string		WingLaunch				=	"DRAG_Wing_Launch";
	
	
	/// <summary>
	/// Layer sprites. Every state handler calls spanim on each of them, so all five must be
	/// assigned.
	/// </summary>
	public exSprite Body;
	public exSprite Tail;
	public exSprite Knight;
	
	public exSprite WingLeft;
	public exSprite WingRight;
	
	/// <summary>
	/// Enabled and played at the start of a walk attack, and stopped with the other layers on
	/// death.
	/// </summary>
	public exSprite SwingEffect;
	
	public RNRAIBehaviorHandler BehaviorHandler;
	
	/// <summary>
	/// Length of the knight's walk-attack clip, read once in Start and used as the duration of the
	/// Walk Attack state.
	/// </summary>
	private float				_walkAttackLength		= 0.0f;
	/// <summary>
	/// Seconds spent in Walk Attack, reset on Enter and advanced on Update.
	/// </summary>
	private float				_walkAttackTimer		= 0.0f;
	
	// Use this for initialization
	public override void Start () 
	{
		// Cache the actor and the actor's motor component for intuitive access
		// and performance increases
		actor = GetComponent< RNRActor >();
		motor = GetComponent< RNRActorMotor >();
		
		// Need to assign the animation to the components
		AssignStateController();
		
		// Create the callbacks to update the animation state
		actor.CardinalFacingDirectionChanged 						+= DetermineAnimationSwitch;
		// On death every layer stops, so the boss freezes on its current frames.
		actor.HealthComponent.Killed								+= PauseAllAnims;
		
		// Set all specific animation update functions here
		GetAnimationState( "Walk" ).Enter							+= BeginWalkAnimation;
		// Both handlers run on each Walk Attack entry, in this order: clips start first, then the
		// timer resets.
		GetAnimationState( "Walk Attack" ).Enter					+= BeginGroundAttack;
		GetAnimationState( "Walk Attack" ).Enter					+= ResetWalkAttackTimer;
		GetAnimationState( "Walk Attack" ).Update					+= TimeWalkAttackState;
		
		GetAnimationState( "Launch" ).Enter							+= BeginLaunch;
		GetAnimationState( "Fly" ).Enter							+= BeginFlightAnimations;
		
		GetAnimationState( "Lightning In" ).Enter					+= BeginLightningAttack;
		GetAnimationState( "Lightning" ).Enter						+= BeginLightningLoop;
		
		GetAnimationState( "Slam" ).Enter							+= PlaySlamAnims;
		GetAnimationState( "Land" ).Enter							+= PlayLandAnims;
		
		GetAnimationState( "Fire Breath" ).Enter					+= PlayBreathAnims;
		
		// Read after the handlers are hooked up but before any state can time itself, so the Walk
		// Attack duration matches the knight clip.
		_walkAttackLength = Knight.spanim.GetAnimation( KnightWalkAttack ).length;
	}
	
	private void	PauseAllAnims()
	{
		Body.spanim.Stop();
		Tail.spanim.Stop();
		Knight.spanim.Stop();
		
		WingLeft.spanim.Stop();
		WingRight.spanim.Stop();
		
		SwingEffect.spanim.Stop();
	}
	
	private void	ResetWalkAttackTimer( RNRAnimationState aState )
	{
		_walkAttackTimer = 0.0f;
	}
	
	private void	TimeWalkAttackState( RNRAnimationState aState)
	{
		// The check comes before the increment, so the switch happens on the first update after
		// the timer passes the length. For example, with a 0.5 s length and 0.1 s frames, the
		// timer reaches 0.6 after six updates and the seventh update returns to Walk.
		if( _walkAttackTimer > _walkAttackLength )
		{
			// Going back to Walk runs BeginWalkAnimation, which restarts the walk clips for the
			// current facing.
			SetCurrentState( "Walk" );
			return;
		}
		
		_walkAttackTimer += Time.deltaTime;
	}
	
	private void	PlayBreathAnims( RNRAnimationState aState )
	{
		Body.spanim.Play( BodyBreathAttack );
		Tail.spanim.Play( TailBreathAttack );
		Knight.spanim.Play( KnightBreathAttack );
		
		// Both wings share one breath clip here, while walking uses separate left and right clips.
		WingLeft.spanim.Play( WingBreathAttack );
		WingRight.spanim.Play( WingBreathAttack );
	}
	
	private void	PlayLandAnims( RNRAnimationState aState )
	{
		Body.spanim.Play( BodyLand );
		Tail.spanim.Play( TailLand );
		Knight.spanim.Play( KnightLand );
		
		WingLeft.spanim.Play( WingLand );
		WingRight.spanim.Play( WingLand );
	}
	
	private void	PlaySlamAnims( RNRAnimationState aState )
	{
		// Each layer is paused and held on frame zero of its launch clip, so the slam shows a
		// still pose instead of playing.
		Body.spanim.Pause();
		Body.spanim.SetFrame( BodyLaunch, 0 );
		
		Tail.spanim.Pause();
		Tail.spanim.SetFrame( TailLaunch, 0 );
		
		Knight.spanim.Pause();
		Knight.spanim.SetFrame( KnightLaunch, 0 );
		
		WingLeft.spanim.Pause();
		WingLeft.spanim.SetFrame( WingLaunch, 0 );
		
		WingRight.spanim.Pause();
		WingRight.spanim.SetFrame( WingLaunch, 0 );
	}
	
	private void	BeginFlightAnimations( RNRAnimationState aState )
	{
		Body.spanim.Play( BodyFly );
		Tail.spanim.Play( TailFly );
		Knight.spanim.Play( KnightFly );
		
		WingLeft.spanim.Play( WingFly );
		WingRight.spanim.Play( WingFly );
	}
	
	/// <summary>
	/// Matches flight, except that the knight plays the lightning lead-in clip.
	/// </summary>
	private void	BeginLightningAttack( RNRAnimationState aState )
	{
		Body.spanim.Play( BodyFly );
		Tail.spanim.Play( TailFly );
		Knight.spanim.Play( KnightLightningIn );
		
		WingLeft.spanim.Play( WingFly );
		WingRight.spanim.Play( WingFly );
	}
	
	/// <summary>
	/// Same as the lead-in, but the knight plays the looping lightning clip.
	/// </summary>
	private void	BeginLightningLoop( RNRAnimationState aState )
	{
		Body.spanim.Play( BodyFly );
		Tail.spanim.Play( TailFly );
		Knight.spanim.Play( KnightLightningLoop );
		
		WingLeft.spanim.Play( WingFly );
		WingRight.spanim.Play( WingFly );
	}
	
	private void	BeginLaunch( RNRAnimationState aState )
	{
		Body.spanim.Play( BodyLaunch );
		Tail.spanim.Play( TailLaunch );
		Knight.spanim.Play( KnightLaunch );
		
		WingLeft.spanim.Play( WingLaunch );
		WingRight.spanim.Play( WingLaunch );
	}
	
	private void	BeginGroundAttack( RNRAnimationState aState )
	{
		// Body clips follow facing. North and South both use the forward clips, and the knight
		// always plays the attack clip whatever the facing.
		switch( actor.CardinalFacingDirection )
		{
		case EventsDelegatesAndEnums.CardinalDirection.East:
			Body.spanim.Play( BodyWalkEast );
			Tail.spanim.Play( TailWalk );
			Knight.spanim.Play( KnightWalkAttack );
			
			WingLeft.spanim.Play( WingLeftWalk );
			WingRight.spanim.Play( WingRightWalk );
			break;
		case EventsDelegatesAndEnums.CardinalDirection.North:
			Body.spanim.Play( BodyWalkSouth );
			Tail.spanim.Play( TailWalk );
			Knight.spanim.Play( KnightWalkAttack );
			
			WingLeft.spanim.Play( WingLeftWalk );
			WingRight.spanim.Play( WingRightWalk );
			break;
		case EventsDelegatesAndEnums.CardinalDirection.West:
			Body.spanim.Play( BodyWalkWest );
			Tail.spanim.Play( TailWalk );
			Knight.spanim.Play( KnightWalkAttack );
			
			WingLeft.spanim.Play( WingLeftWalk );
			WingRight.spanim.Play( WingRightWalk );
			break;
		case EventsDelegatesAndEnums.CardinalDirection.South:
			Body.spanim.Play( BodyWalkSouth );
			Tail.spanim.Play( TailWalk );
			Knight.spanim.Play( KnightWalkAttack );
			
			WingLeft.spanim.Play( WingLeftWalk );
			WingRight.spanim.Play( WingRightWalk );
			break;
		default:
			break;
		}
		
		// Runs after the switch, so the swing effect plays even if the facing matches no case.
		SwingEffect.enabled = true;
		SwingEffect.spanim.PlayDefault();
	}
	
	private void	DetermineAnimationSwitch()
	{
		// Only Walk reacts to facing changes. Walk Attack and every other state keep the clips
		// they started with.
		if( CurrentState.Name == "Walk" )
		{
			ChangeWalkAnim();
		}
	}
	
	private void	ChangeWalkAnim()
	{
		switch( actor.CardinalFacingDirection )
		{
		case EventsDelegatesAndEnums.CardinalDirection.East:
			// Passing the current frame index carries on from the same point in the new clip, so
			// turning doesn't restart the step cycle.
			Body.spanim.Play( BodyWalkEast, Body.spanim.GetCurFrameIndex() );
			Tail.spanim.Play( TailWalk, Tail.spanim.GetCurFrameIndex() );
			Knight.spanim.Play( KnightWalkEast, Knight.spanim.GetCurFrameIndex() );
			
			WingLeft.spanim.Play( WingLeftWalk, WingLeft.spanim.GetCurFrameIndex() );
			WingRight.spanim.Play( WingRightWalk, WingRight.spanim.GetCurFrameIndex() );
			break;
		case EventsDelegatesAndEnums.CardinalDirection.North:
			Body.spanim.Play( BodyWalkSouth, Body.spanim.GetCurFrameIndex() );
			Tail.spanim.Play( TailWalk, Tail.spanim.GetCurFrameIndex() );
			Knight.spanim.Play( KnightWalkSouth, Knight.spanim.GetCurFrameIndex() );
			
			WingLeft.spanim.Play( WingLeftWalk, WingLeft.spanim.GetCurFrameIndex() );
			WingRight.spanim.Play( WingRightWalk, WingRight.spanim.GetCurFrameIndex() );
			break;
		case EventsDelegatesAndEnums.CardinalDirection.West:
			Body.spanim.Play( BodyWalkWest, Body.spanim.GetCurFrameIndex() );
			Tail.spanim.Play( TailWalk, Tail.spanim.GetCurFrameIndex() );
			Knight.spanim.Play( KnightWalkWest, Knight.spanim.GetCurFrameIndex() );
			
			WingLeft.spanim.Play( WingLeftWalk, WingLeft.spanim.GetCurFrameIndex() );
			WingRight.spanim.Play( WingRightWalk, WingRight.spanim.GetCurFrameIndex() );
			break;
		case EventsDelegatesAndEnums.CardinalDirection.South:
			Body.spanim.Play( BodyWalkSouth, Body.spanim.GetCurFrameIndex() );
			Tail.spanim.Play( TailWalk, Tail.spanim.GetCurFrameIndex() );
			Knight.spanim.Play( KnightWalkSouth, Knight.spanim.GetCurFrameIndex() );
			
			WingLeft.spanim.Play( WingLeftWalk, WingLeft.spanim.GetCurFrameIndex() );
			WingRight.spanim.Play( WingRightWalk, WingRight.spanim.GetCurFrameIndex() );
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// Unlike ChangeWalkAnim, this starts every walk clip from its beginning, since the state was
	/// just entered.
	/// </summary>
	private void	BeginWalkAnimation( RNRAnimationState aState )
	{
		switch( actor.CardinalFacingDirection )
		{
		case EventsDelegatesAndEnums.CardinalDirection.East:
			Body.spanim.Play( BodyWalkEast );
			Tail.spanim.Play( TailWalk );
			Knight.spanim.Play( KnightWalkEast );
			
			WingLeft.spanim.Play( WingLeftWalk );
			WingRight.spanim.Play( WingRightWalk );
			break;
		case EventsDelegatesAndEnums.CardinalDirection.North:
			Body.spanim.Play( BodyWalkSouth );
			Tail.spanim.Play( TailWalk );
			Knight.spanim.Play( KnightWalkSouth );
			
			WingLeft.spanim.Play( WingLeftWalk );
			WingRight.spanim.Play( WingRightWalk );
			break;
		case EventsDelegatesAndEnums.CardinalDirection.West:
			Body.spanim.Play( BodyWalkWest );
			Tail.spanim.Play( TailWalk );
			Knight.spanim.Play( KnightWalkWest );
			
			WingLeft.spanim.Play( WingLeftWalk );
			WingRight.spanim.Play( WingRightWalk );
			break;
		case EventsDelegatesAndEnums.CardinalDirection.South:
			Body.spanim.Play( BodyWalkSouth );
			Tail.spanim.Play( TailWalk );
			Knight.spanim.Play( KnightWalkSouth );
			
			WingLeft.spanim.Play( WingLeftWalk );
			WingRight.spanim.Play( WingRightWalk );
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// Flips only the body, tail and knight layers; the wing sprites and the swing effect keep
	/// their orientation.
	/// </summary>
	public void FlipCoreSprites()
	{
		Body.HFlip();
		Tail.HFlip();
		Knight.HFlip();
	}
}
