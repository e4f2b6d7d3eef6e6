/*
 * Plays turn clips for a flying monster when SetFlightAnimation reports a change of cardinal
 * direction, then swaps in the looping flight clip for that direction. SetFlightAnimation picks
 * the turn clip from the previous and new directions and sets the horizontal scale. It also resets
 * a timer and stores the turn clip's length as the interval. DetermineCurrentState adds frame time
 * until the timer passes that interval. SetFlightLoop then plays the loop and sets a flag that
 * halts further checks until the next direction change.
 */
using UnityEngine;

public class RNR_MON_Faerie_Dragon_Anim_Controller : RNRAnimationController 
{
	/// <summary>
	/// True once the loop clip has replaced the turn clip; cleared by each SetFlightAnimation call.
	/// </summary>
	public bool IsLoopAnim { get { return _isLoopAnim; } }
	
	private float _loopTransitionTimer = 0f;
	private float _loopInterval = 0f;
	private bool _isLoopAnim = false;
	private EventsDelegatesAndEnums.CardinalDirection _flightDirection = EventsDelegatesAndEnums.CardinalDirection.North;
	
	private string _northLoop = "FD_FlyUp_Loop";
	private string _sideLoop = "FD_FlySide_Loop";
	private string _southLoop = "FD_FlyDown_Loop";
	
	private string _northToSide = "FD_FlyUp_TurnSide";
	private string _northToSouth = "FD_FlyUp_TurnDown";
	
	private string _sideToSide = "FD_FlySide_TurnAround";
	private string _sideToNorth = "FD_FlySide_TurnUp";
	private string _sideToSouth = "FD_FlySide_TurnDown";
	
	private string _southToNorth = "FD_FlyDown_TurnUp";
	private string _southToSide = "FD_FlyDown_TurnSideways";
	
	public override void Start()
	{
		base.Start();	
		actor.ComplexFacingDirectionChanged -= UpdateAnimationFacingDirection;
		
		RNRAnimationState flyState = GetAnimationState("Fly");
		flyState.Enter += SetAnimationByCardinalFacingDirection;
	}
	
	public override void DetermineCurrentState()
	{
		if(_isLoopAnim) return;
		
		// Both timer and interval start at 0 and the test is strict, so before any direction
		// change the first call only adds time and the next plays the North loop.
		if(_loopTransitionTimer > _loopInterval)
		{
			SetFlightLoop();			
		}
		_loopTransitionTimer += Time.deltaTime;
	}
	
	private void SetFlightLoop()
	{
		// East and West share the side loop, told apart only by the scale set in
		// SetFlightAnimation; a value matching no case plays nothing but still sets the flag.
		switch (_flightDirection)
		{
			case EventsDelegatesAndEnums.CardinalDirection.East :
				Sprite.spanim.Play(_sideLoop);
				break;
			case EventsDelegatesAndEnums.CardinalDirection.North :
				Sprite.spanim.Play(_northLoop);
				break;
			case EventsDelegatesAndEnums.CardinalDirection.West :
				Sprite.spanim.Play(_sideLoop);
				break;			
			case EventsDelegatesAndEnums.CardinalDirection.South :
				Sprite.spanim.Play(_southLoop);
				break;
		}
		
		_isLoopAnim = true;
	}
	
	public void SetFlightAnimation(EventsDelegatesAndEnums.CardinalDirection aPrevious, EventsDelegatesAndEnums.CardinalDirection aCurrent)
	{
		switch (aCurrent)
		{
			case EventsDelegatesAndEnums.CardinalDirection.East :
				
				DetermineEastAnim(aPrevious);
				break;
			case EventsDelegatesAndEnums.CardinalDirection.North :
				
				DetermineNorthAnim(aPrevious);
				break;
			case EventsDelegatesAndEnums.CardinalDirection.West :
				
				DetermineWestAnim(aPrevious);
				break;
			case EventsDelegatesAndEnums.CardinalDirection.South :
				
				DetermineSouthAnim(aPrevious);
				break;
		}
		
		// Only East uses _eastScale; North, South and West all use _westScale.
		Sprite.scale = aCurrent == EventsDelegatesAndEnums.CardinalDirection.East ? _eastScale : _westScale;
		_isLoopAnim = false;
		_flightDirection = aCurrent;
		_loopTransitionTimer = 0f;
		
		// Takes the length of the turn clip just started; if aCurrent matched no case, it is the
		// length of whatever was already playing.
		_loopInterval = Sprite.spanim.GetCurrentAnimation().length;
	}
	
	private void DetermineNorthAnim(EventsDelegatesAndEnums.CardinalDirection aPrevious)
	{
		// Coming from either side uses the side turn; anything else, including North to North,
		// plays the turn up from South.
		if(aPrevious == EventsDelegatesAndEnums.CardinalDirection.West || aPrevious == EventsDelegatesAndEnums.CardinalDirection.East)
		{
			Sprite.spanim.Play(_sideToNorth);
		}
		else
		{
			Sprite.spanim.Play(_southToNorth);
		}
	}
	
	private void DetermineEastAnim(EventsDelegatesAndEnums.CardinalDirection aPrevious)
	{
		// From West this turns around, from North it turns sideways, and from South or East itself
		// it uses the south-to-side clip.
		if(aPrevious == EventsDelegatesAndEnums.CardinalDirection.West)
		{
			Sprite.spanim.Play(_sideToSide);
		}
		else if(aPrevious == EventsDelegatesAndEnums.CardinalDirection.North)
		{
			Sprite.spanim.Play(_northToSide);
		}
		else
		{
			Sprite.spanim.Play(_southToSide);
		}
	}
	
	private void DetermineWestAnim(EventsDelegatesAndEnums.CardinalDirection aPrevious)
	{
		// Mirrors DetermineEastAnim with East and West swapped; direction comes from the scale,
		// not the clip.
		if(aPrevious == EventsDelegatesAndEnums.CardinalDirection.East)
		{
			Sprite.spanim.Play(_sideToSide);
		}
		else if(aPrevious == EventsDelegatesAndEnums.CardinalDirection.North)
		{
			Sprite.spanim.Play(_northToSide);
		}
		else
		{
			Sprite.spanim.Play(_southToSide);
		}
	}
	
	private void DetermineSouthAnim(EventsDelegatesAndEnums.CardinalDirection aPrevious)
	{
		// From either side uses the side turn; anything else, including South to South, plays the
		// turn down from North.
		if(aPrevious == EventsDelegatesAndEnums.CardinalDirection.West || aPrevious == EventsDelegatesAndEnums.CardinalDirection.East)
		{
			Sprite.spanim.Play(_sideToSouth);
		}
		else
		{
			Sprite.spanim.Play(_northToSouth);
		}
	}
}
