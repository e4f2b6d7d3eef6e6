/*
 * Drives the crystal mech boss's legacy Animation clips from its animation states, and unlocks
 * damage in three stages. Start records each wing's local position and the energy shield's local
 * offset, then detaches the shield from the boss. It also disables the physical shield's and the
 * boss's own colliders and hooks state Enter events to crossfade handlers. Each wing death
 * recounts the surviving wings. When none remain, the energy shield turns off and the physical
 * shield can be hit; when the physical shield dies, the boss collider is enabled and its health is
 * handed to the boss health bar. DetermineCurrentState pins the wings and shield back in place and
 * picks a directional Move clip.
 */
using UnityEngine;

public class RNR_BOSS_CrystalMech_Anim_Controller : RNRAnimationController 
{
	public RNRCrystalMechEnergyShield 	EnergyShield;
	public RNRHealthComponent			PhysicalShield;
	public RNRHealthComponent[]			Wings 				= new RNRHealthComponent[0];
	public RNRHealthComponent 			Core;
	public Animation 					Anim;
	public exSprite						CockSword;
	public RNRAIBehaviorHandler			AIHandler;
	public RNRCrystalMechLaserAttack		LaserAttack;
	public string						CockSwordInAnim 	= string.Empty;
	public float						MoveBlendLength 	= 1.5f;
	public string						StartAnimState		= string.Empty;
	
	/// <summary>
	/// Wing local positions taken in Start, indexed like Wings, and written back on every
	/// DetermineCurrentState call.
	/// </summary>
	private Vector3[]					_wingPositions		= new Vector3[0];
	/// <summary>
	/// The energy shield's local position from before it is unparented; later it is added to the
	/// boss's world position to place the shield.
	/// </summary>
	private Vector3						_shieldPosition 	= Vector3.zero;
	
	public override void Start () 
	{
		// Cache the actor and the actor's motor component for intuitive access
		// and performance increases
		actor = GetComponent< RNRActor >();
		motor = GetComponent< RNRActorMotor >();
		
		// Need to assign the animation to the components
		AssignStateController();
		
		_wingPositions = new Vector3[Wings.Length];
		for( int i = 0; i < Wings.Length; i++ )
		{
			RNRHealthComponent wing = Wings[i];
			
			// Every wing death triggers a recount of the wings still alive.
			wing.Killed					+= UpdateEnergyShieldState;
			
			_wingPositions[i]			= wing.transform.localPosition;
		}
		
		// The physical shield can't be hit until all wings are dead, and the boss body can't be
		// hit until the physical shield dies.
		PhysicalShield.collider.enabled	= false;
		PhysicalShield.Killed 			+= RemovePhysicalShield;
		
		
		collider.enabled 				= false;
		
		_shieldPosition					= EnergyShield.transform.localPosition;
		// Detached so the shield no longer follows the boss's transform, and DetermineCurrentState
		// moves it by hand instead.
		EnergyShield.transform.parent	= null;
		
		// Set all specific animation update functions here
		for( int i = 0; i < AnimationStates.Length; i++ )
		{
			// Delegates run in the order they were added, so handlers attached below for named
			// states run after this default crossfade. For Move, HardSetForLaserAttack can then
			// override it with a directional blend.
			AnimationStates[i].Enter += PlayDefaultAnim;
		}
		// Exceptions:
		GetAnimationState( "Idle" ).Enter 			+= PlayDefaultAnim;
		GetAnimationState( "Move" ).Enter 			+= HardSetForLaserAttack;
		GetAnimationState( "Wing Spread" ).Enter 	+= PlayDefaultAnim;
		GetAnimationState( "Wing Shot" ).Enter 		+= PlayDefaultAnim;
		GetAnimationState( "Fly Up" ).Enter 		+= PlayDefaultAnim;
		GetAnimationState( "Fly Down" ).Enter 		+= PlayDefaultAnim;
		
		GetAnimationState( "Laser In" ).Enter		+= PlayLaserInAnims;
		
		if( StartAnimState != string.Empty )
		{
			SetCurrentState( StartAnimState );
		}
	}
	
	private void	PlayLaserInAnims( RNRAnimationState aState )
	{
		Anim.CrossFade( aState.NorthAnimation );
		CockSword.spanim.Play( CockSwordInAnim );
	}
	
	private void	PlayDefaultAnim( RNRAnimationState aState )
	{
		Anim.CrossFade( aState.NorthAnimation );
	}
	
	private void	HardSetForLaserAttack( RNRAnimationState aState )
	{
		// Acts only while the laser attack is the current behavior, and west is checked before
		// east. With neither flag set, the default crossfade from Enter stays in effect.
		if( AIHandler.CurrentBehavior == LaserAttack && LaserAttack.IsMovingWest )
		{
			Anim.CrossFade( CurrentState.WestAnimation, MoveBlendLength );
		}
		else if( AIHandler.CurrentBehavior == LaserAttack && LaserAttack.IsMovingEast )
		{
			Anim.CrossFade( CurrentState.EastAnimation, MoveBlendLength );
		}
	}
	
	private void	UpdateEnergyShieldState()
	{
		// Null slots are skipped, and only wings with HitPoints above zero count. For example,
		// three wings at 0, 5 and 0 hit points give a count of one, so the shield stays up.
		int aliveWings = 0;
		for( int i = 0; i < Wings.Length; i++ )
		{
			RNRHealthComponent wing = Wings[i];
			if( wing == null )
			{
				continue;
			}
			
			if( wing.HitPoints > 0 )
			{
				aliveWings++;
			}
		}
		
		if( aliveWings == 0 )
		{
			EnergyShield.TurnOffShield();
			PhysicalShield.collider.enabled = true;
			PhysicalShield.GetComponent< RNRLightningInteractable >().IsAttachable = true;
		}
	}
	
	private void	RemovePhysicalShield()
	{
		// Last stage: the boss body itself becomes hittable and attachable, and the health bar
		// switches to the boss's own health component.
		collider.enabled = true;
		GetComponent< RNRLightningInteractable >().IsAttachable = true;
		
		GlobalData.UIManager.BossHealthBar.SetBoss( GetComponent< RNRHealthComponent >() );
	}
	
	public override void DetermineCurrentState()
	{
		for( int i = 0; i < Wings.Length; i++ )
		{
			RNRHealthComponent wing = Wings[i];
			
			if( wing == null )
			{
				continue;
			}
			
			// Puts each wing back at its Start position relative to the boss every time this runs.
			wing.transform.localPosition = _wingPositions[i];
		}
		
		if( EnergyShield != null )
		{
			// Keeps the detached shield at the same offset from the boss that it had as a child.
			EnergyShield.transform.position = transform.position + _shieldPosition;
		}
		
		if( CurrentState != null && CurrentState.Name == "Move" )
		{
			// East takes priority over west. A positive x move or an eastward laser sweep picks
			// the east clip; a negative x move or a westward sweep picks the west clip; anything
			// else picks north. All are blended over MoveBlendLength seconds.
			if( actor.MoveVector.x > 0.0f || ( AIHandler.CurrentBehavior == LaserAttack && LaserAttack.IsMovingEast ) )
			{
				Anim.CrossFade( CurrentState.EastAnimation, MoveBlendLength );
			}
			else if( actor.MoveVector.x < 0.0f || ( AIHandler.CurrentBehavior == LaserAttack && LaserAttack.IsMovingWest ) )
			{
				Anim.CrossFade( CurrentState.WestAnimation, MoveBlendLength );
			}
			else
			{
				Anim.CrossFade( CurrentState.NorthAnimation, MoveBlendLength );
			}
		}
	}
}
