/*
 * Drives the Ruin boss's animation states by hooking handlers onto named states once the base
 * controller has started. Idle hides the Legs object, and leaving Idle shows it again. Shoot In
 * and Shoot Out count frame time in one shared timer and hand off to Shoot and to Walk once it
 * passes their lengths. Meditate plays a fixed south clip and is excluded from facing updates, so
 * it stays that way. CopyValuesFromOriginal lets this object mirror another object's state name
 * and sprite frame.
 */
using UnityEngine;

public class RNR_BOSS_Ruin_Anim_Controller : RNRAnimationController {
	//-------------------------------------------------------------------------
    #region Instance Fields
    //-------------------------------------------------------------------------
	public GameObject Legs;
	/// <summary>
	/// Seconds that Shoot In runs before MoveToShootState switches to Shoot; ShootOutLength does
	/// the same for Shoot Out to Walk. Both are compared with a strict greater-than.
	/// </summary>
	public float ShootInLength = 0.08f;
	public float ShootOutLength = 0.08f;
	//-------------------------------------------------------------------------
	private float _shootInTimer = 0;
	#endregion
	//-------------------------------------------------------------------------
	#region MonoBehavior Methods
    //-------------------------------------------------------------------------
    //INITIALIZATION
    public override void Start()
    {
		base.Start();

        // Starts the boss facing down (south).
        base.actor.SetDesiredFacingDirection(Vector3.down);

        RNRAnimationState idleState = GetAnimationState("Idle");
        // Only Idle is null-checked. Every later lookup is used directly, so those states must
        // exist on the controller or Start throws.
        if(idleState != null)
		{
            idleState.Enter += SetupIdleState;
            idleState.Exit += ActivateLegs;
		}

        RNRAnimationState walkState = GetAnimationState("Walk");
        walkState.Enter += SetAnimationByComplexFacingDirection;

        RNRAnimationState meditateState = GetAnimationState("Meditate");
        meditateState.Enter += SetDefaultAnimation;

        RNRAnimationState slashForwardState = GetAnimationState("Slash Forward");
        slashForwardState.Enter += SetAnimationByComplexFacingDirection;

        RNRAnimationState slashReverseState = GetAnimationState("Slash Reverse");
        slashReverseState.Enter += SetAnimationByComplexFacingDirection;

        RNRAnimationState shootInState = GetAnimationState("Shoot In");
        shootInState.Enter += SetAnimationByComplexFacingDirection;
        // This Update handler advances the shared _shootInTimer until Shoot In hands off to Shoot.
        shootInState.Update += MoveToShootState;

        RNRAnimationState shootState = GetAnimationState("Shoot");
        shootState.Enter += SetAnimationByComplexFacingDirection;

        RNRAnimationState shootOutState = GetAnimationState("Shoot Out");
        shootOutState.Enter += SetAnimationByComplexFacingDirection;
        shootOutState.Update += MoveToWalkState;

        RNRAnimationState bigCast = GetAnimationState("Big Cast");
        bigCast.Enter += ForceSetAnimByCardinalFacingDirection;
	}
	//-------------------------------------------------------------------------
    private void SetupIdleState(RNRAnimationState aState)
	{
        SetAnimationByCardinalFacingDirection(aState);
		// Legs is hidden while idle and ActivateLegs re-enables it on Exit, so Legs must be
		// assigned or both handlers throw.
		Legs.SetActive(false);
	}
	//-------------------------------------------------------------------------
    private void ActivateLegs(RNRAnimationState aState)
	{
		Legs.SetActive(true);
	}
	//-------------------------------------------------------------------------
    private void MoveToShootState(RNRAnimationState aState)
	{
        // The timer is checked before it is added to, so the switch happens on the first call
        // after it exceeds ShootInLength. At about 0.0167 s per frame with a length of 0.08, five
        // calls bring the timer to about 0.083, and the sixth call switches to Shoot and resets it
        // to zero for Shoot Out to reuse.
        if(_shootInTimer > ShootInLength)
		{
			SetCurrentState("Shoot");
			_shootInTimer = 0;
		}
		else
		{
			_shootInTimer += Time.deltaTime;
		}
	}
	//-------------------------------------------------------------------------
    private void MoveToWalkState(RNRAnimationState aState)
	{
        // Reuses _shootInTimer, which MoveToShootState reset to zero on the way into Shoot, so
        // Shoot Out counts up from zero to ShootOutLength before returning to Walk.
        if(_shootInTimer > ShootOutLength)
		{
			SetCurrentState("Walk");
			_shootInTimer = 0;
		}
		else
		{
			_shootInTimer += Time.deltaTime;
		}
	}
	//-------------------------------------------------------------------------
    private void SetDefaultAnimation(RNRAnimationState aState)
	{
		// Meditate always plays the south clip with the west scale, whatever the facing;
		// UpdateAnimationFacingDirection skips Meditate so this is not overwritten.
		Sprite.scale = _westScale;
		Sprite.spanim.Play(aState.SouthAnimation);
	}
	//-------------------------------------------------------------------------
    public void CopyValuesFromOriginal(GameObject aOriginal)
	{
		// Mirrors another object: first copies its current state by name, then its sprite frame
		// index.
		RNRAnimationController originalController = aOriginal.GetComponent<RNRAnimationController>();
		RNRAnimationController thisController = GetComponent<RNRAnimationController>();
		if(originalController != null && thisController != null)
		{
			thisController.SetCurrentState(originalController.CurrentState.Name);
		}
		
		exSprite originalSprite = aOriginal.GetComponent<exSprite>();
		exSprite thisSprite = GetComponent<exSprite>();
		if(originalSprite != null && thisSprite != null)
		{
			// Applies the original's frame index to this sprite's own atlas, so the two atlases
			// must share frame order for the copied frame to match.
			thisSprite.SetSprite(thisSprite.atlas, originalSprite.index, false);
		}
	}
	//-------------------------------------------------------------------------
    #endregion
	//-------------------------------------------------------------------------
    #region Protected Methods
    //-------------------------------------------------------------------------
    protected override void UpdateAnimationFacingDirection()
	{
		// Returning early keeps facing changes from replacing the fixed Meditate animation set by
		// SetDefaultAnimation.
		if(CurrentState.Name == "Meditate")
		{
			return;
		}

		base.UpdateAnimationFacingDirection();
	}
	//-------------------------------------------------------------------------
    #endregion
	//-------------------------------------------------------------------------
}
