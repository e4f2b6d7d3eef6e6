/*
 * Drives a sprite's animation from named states, each naming one clip per facing direction plus
 * enter, update and exit callbacks. Subclasses choose a state each frame through
 * DetermineCurrentState. SetCurrentState finds that state by name, runs the old state's exit and
 * the new state's enter, then raises StateChanged, and LateUpdate runs the current state's update
 * callback. When the actor reports a new facing direction, the controller plays the matching clip
 * from the frame that was showing. Eastward views mostly reuse westward clips by mirroring the
 * sprite's x scale, using two scales taken from the sprite in Start.
 */
using System;
using UnityEngine;

[Serializable]
public class RNRAnimationState
{
    /// <summary>
    /// Key used by SetCurrentState and GetAnimationState; when several states share a name, the
    /// first one in the array wins.
    /// </summary>
    public string Name = string.Empty;

    /// <summary>
    /// When set, facing changes choose among eight directions; otherwise they choose among four
    /// cardinal ones.
    /// </summary>
    public bool IsUseComplexFacingDirection;
    /// <summary>
    /// Start fills this with the owning controller if it is left empty.
    /// </summary>
    public RNRAnimationController Controller;
    /// <summary>
    /// Each callback receives the state itself; Update runs from the controller's LateUpdate on
    /// every frame while this state is current.
    /// </summary>
    public EventsDelegatesAndEnums.AnimationStateChange Enter;
    public EventsDelegatesAndEnums.AnimationStateChange Update;
    public EventsDelegatesAndEnums.AnimationStateChange Exit;

    //Facing Aniamtions
    public string NorthAnimation = string.Empty;
    /// <summary>
    /// There are no NorthEast or SouthEast fields; in eight-way facing those directions play the
    /// west-side clips mirrored.
    /// </summary>
    public string NorthWestAnimation = string.Empty;
    public string WestAnimation = string.Empty;
    public string SouthWestAnimation = string.Empty;
    public string SouthAnimation = string.Empty;
    /// <summary>
    /// Only the cardinal paths read this. When it is empty, East plays WestAnimation mirrored, and
    /// when WestAnimation is empty, West plays this clip mirrored.
    /// </summary>
    public string EastAnimation = string.Empty;

    /// <summary>
    /// SetNextState calls this after the state has become CurrentState.
    /// </summary>
    public void OnEnter()
    {
        if (Enter != null)
        {
            Enter(this);
        }
    }

    public void OnUpdate()
    {
        if (Update != null)
        {
            Update(this);
        }
    }

    /// <summary>
    /// SetNextState calls this before the next state replaces this one.
    /// </summary>
    public void OnExit()
    {
        if (Exit != null)
        {
            Exit(this);
        }
    }
}

public class RNRAnimationController : MonoBehaviour
{
    /// <summary>
    /// Raised after every SetNextState call, including a null request, with whichever state is
    /// current afterwards.
    /// </summary>
    public event EventsDelegatesAndEnums.AnimationStateChange StateChanged;
    protected RNRActor actor;
    protected RNRActorMotor motor;
    public RNRAnimationState CurrentState;
    public exSprite Sprite;
    public RNRAnimationState[] AnimationStates;

    /// <summary>
    /// Unflipped and x-mirrored sprite scales; Start replaces these defaults with the sprite's own
    /// scale and its mirror.
    /// </summary>
    protected Vector2 _westScale = new Vector2(1.0f, 1.0f);
    protected Vector2 _eastScale = new Vector2(-1.0f, 1.0f);

    /// <summary>
    /// When false, facing changes leave the current clip and flip untouched.
    /// </summary>
    public bool IsTrackFacingDireciton = true;

    // Use this for initialization
    public virtual void Start()
    {
        // The actor must be on the same GameObject, because Start subscribes to its facing event.
        actor = GetComponent<RNRActor>();
        motor = GetComponent<RNRActorMotor>();
        AssignStateController();
        actor.ComplexFacingDirectionChanged += UpdateAnimationFacingDirection;

        // A sprite authored at scale (2, 1) gives a west scale of (2, 1) and an east scale of (-2,
        // 1), so art drawn facing west is flipped to face east.
        _westScale = Sprite.scale;
        _eastScale = new Vector2(-Sprite.scale.x, Sprite.scale.y);
    }

    protected void AssignStateController()
    {
        // States that already name a controller keep it.
        for (int i = 0; i < AnimationStates.Length; ++i)
        {
            if (AnimationStates[i].Controller == null)
            {
                AnimationStates[i].Controller = this;
            }
        }
    }

    // Update is called once per frame
    protected virtual void Update()
    {
        if (!enabled)
        {
            return;
        }

        // Subclasses choose the state here; LateUpdate then runs that state's update callback, so
        // the callback sees this frame's choice.
        DetermineCurrentState();
    }

    private void LateUpdate()
    {
        if (!enabled)
        {
            return;
        }

        if (CurrentState != null)
        {
            CurrentState.OnUpdate();
        }
    }

    public void SetCurrentState(string aStateName)
    {
        SetCurrentState(aStateName, false);
    }

    public void SetCurrentState(string aStateName, bool aIsForceChange)
    {
        // A dead actor, or the player object while GlobalData.Player is dying, ignores every state
        // request, forced ones included.
        if (actor != null && actor.HitPoints <= 0)
        {
            return;
        }

        if (CompareTag("Player"))
        {
            if (GlobalData.Player != null && GlobalData.Player.IsDying)
            {
                return;
            }
        }   

        // Requesting the current state again does nothing unless forced; forcing reruns its exit
        // and enter callbacks. CurrentState must already be set, because its Name is read here.
        if (aStateName == CurrentState.Name && !aIsForceChange)
        {
            return;
        }

        // A null name runs the current state's exit but leaves it as CurrentState, logs a warning
        // and still raises StateChanged.
        if (aStateName == null)
        {
            SetNextState(null);
            return;
        }

        for (int i = 0; i < AnimationStates.Length; ++i)
        {
            RNRAnimationState state = AnimationStates[i];

            if (state.Name == aStateName)
            {
                SetNextState(state);

                return;
            }
        }

        // An unknown name leaves the current state untouched.
        Debug.LogWarning("The " + aStateName + " state was not added to the Animation States Array");
    }

    /// <summary>
    /// The order is exit the old state, assign, enter the new state, then notify, so enter
    /// callbacks already see the new CurrentState.
    /// </summary>
    private void SetNextState(RNRAnimationState aNextState)
    {
        if (CurrentState != null)
        {
            CurrentState.OnExit();
        }

        if (aNextState != null)
        {
            CurrentState = aNextState;

            CurrentState.OnEnter();
        }
        else
        {
            Debug.LogWarning("The state you are attempting to set on " + gameObject.name + " is null");
        }
        
        OnStateChanged(CurrentState);
    }

    /// <summary>
    /// Returns the first state with this name, or null if there is none.
    /// </summary>
    public RNRAnimationState GetAnimationState(string aStateName)
    {
        for (int i = 0; i < AnimationStates.Length; ++i)
        {
            RNRAnimationState state = AnimationStates[i];

            if (state.Name == aStateName)
            {
                return state;
            }
        }

        return null;
    }

    /// <summary>
    /// Hook for subclasses, called from Update; it does nothing here.
    /// </summary>
    public virtual void DetermineCurrentState()
    {
        
    }

    protected void SetAnimationByComplexFacingDirection (RNRAnimationState aCurrentState)
    {
        SetAnimationByComplexFacingDirection(aCurrentState, 0);
    }

    /// <summary>
    /// The three east-side directions play their west-side counterparts with the mirrored scale.
    /// The clip is restarted at aStartFrame only when its name differs from the clip now playing,
    /// so repeated calls keep the running clip going.
    /// </summary>
    protected void SetAnimationByComplexFacingDirection(RNRAnimationState aCurrentState, int aStartFrame)
    {
        string oldAnimation = string.Empty;
        exSpriteAnimState currentAnim = Sprite.spanim.GetCurrentAnimation();
        string newAnimation = string.Empty;
        Vector2 scale = Sprite.scale;

        if (currentAnim != null)
        {
            oldAnimation = currentAnim.name;
        }

        switch (actor.ComplexFacingDirection)
        {
            case EventsDelegatesAndEnums.ComplexDirection.East:
                scale = _eastScale;
                newAnimation = aCurrentState.WestAnimation;
                break;

            case EventsDelegatesAndEnums.ComplexDirection.NorthEast:
                scale = _eastScale;
                newAnimation = aCurrentState.NorthWestAnimation;
                break;

            case EventsDelegatesAndEnums.ComplexDirection.North:
                scale = _westScale;
                newAnimation = aCurrentState.NorthAnimation;
                break;

            case EventsDelegatesAndEnums.ComplexDirection.NorthWest:
                scale = _westScale;
                newAnimation = aCurrentState.NorthWestAnimation;
                break;

            case EventsDelegatesAndEnums.ComplexDirection.West:
                scale = _westScale;
                newAnimation = aCurrentState.WestAnimation;
                break;

            case EventsDelegatesAndEnums.ComplexDirection.SouthWest:
                scale = _westScale;
                newAnimation = aCurrentState.SouthWestAnimation;
                break;

            case EventsDelegatesAndEnums.ComplexDirection.South:
                scale = _westScale;
                newAnimation = aCurrentState.SouthAnimation;
                break;

            case EventsDelegatesAndEnums.ComplexDirection.SouthEast:
                scale = _eastScale;
                newAnimation = aCurrentState.SouthWestAnimation;
                break;
        }

        if (Sprite.scale != scale)
        {
            Sprite.scale = scale;
        }

        if (oldAnimation != newAnimation)
        {
            Sprite.spanim.Play(newAnimation, aStartFrame);
        }
    }
    
    protected void SetAnimationByCardinalFacingDirection(RNRAnimationState aCurrentState)
    {
        SetAnimationByCardinalFacingDirection(aCurrentState, 0);
    }

    /// <summary>
    /// Unlike SetAnimationByCardinalFacingDirection, this calls Play without comparing against the
    /// playing clip and without a start frame or a clip lookup, and it reads clip names from
    /// CurrentState.
    /// </summary>
    protected void ForceSetAnimByCardinalFacingDirection(RNRAnimationState aState)
    {
        string newAnimation = string.Empty;

        switch (actor.CardinalFacingDirection)
        {
            case EventsDelegatesAndEnums.CardinalDirection.East:
                // East uses its own clip unflipped when one is named, and otherwise the west clip
                // mirrored; West mirrors the east clip in the same way when it has no clip of its
                // own.
                if (CurrentState.EastAnimation == string.Empty)
                {
                    newAnimation = CurrentState.WestAnimation;

                    Sprite.scale = _eastScale;
                }
                else
                {
                    newAnimation = CurrentState.EastAnimation;

                    Sprite.scale = _westScale;
                }

                break;

            case EventsDelegatesAndEnums.CardinalDirection.North:
                newAnimation = CurrentState.NorthAnimation;

                Sprite.scale = _westScale;
                
                break;

            case EventsDelegatesAndEnums.CardinalDirection.West:
                if (CurrentState.WestAnimation == string.Empty)
                {
                    newAnimation = CurrentState.EastAnimation;

                    Sprite.scale = _eastScale;
                }
                else
                {
                    newAnimation = CurrentState.WestAnimation;

                    Sprite.scale = _westScale;
                }

                break;

            case EventsDelegatesAndEnums.CardinalDirection.South:
                newAnimation = CurrentState.SouthAnimation;

                Sprite.scale = _westScale;

                break;
        }

        Sprite.spanim.Play(newAnimation);
    }

    /// <summary>
    /// Four-direction version that keeps the running clip when its name is unchanged and skips
    /// empty clip names.
    /// </summary>
    protected void SetAnimationByCardinalFacingDirection(RNRAnimationState aCurrentState, int aStartFrame)
    {
        string oldAnimation = string.Empty;
        exSpriteAnimState currentAnim = Sprite.spanim.GetCurrentAnimation();
        string newAnimation = string.Empty;
        Vector2 scale = Sprite.scale;

        if (currentAnim != null)
        {
            oldAnimation = currentAnim.name;
        }

        switch (actor.CardinalFacingDirection)
        {
            case EventsDelegatesAndEnums.CardinalDirection.East:
                if (aCurrentState.EastAnimation != string.Empty)
                {
                    scale = _westScale;

                    newAnimation = aCurrentState.EastAnimation;
                }
                else
                {
                    scale = _eastScale;

                    newAnimation = aCurrentState.WestAnimation;
                }

                break;

            case EventsDelegatesAndEnums.CardinalDirection.North:
                scale = _westScale;

                newAnimation = aCurrentState.NorthAnimation;
                break;

            case EventsDelegatesAndEnums.CardinalDirection.West:
                if (CurrentState.WestAnimation == string.Empty)
                {
                    scale = _eastScale;

                    newAnimation = aCurrentState.EastAnimation;
                }
                else
                {
                    scale = _westScale;

                    newAnimation = aCurrentState.WestAnimation;
                }
                break;

            case EventsDelegatesAndEnums.CardinalDirection.South:
                scale = _westScale;

                newAnimation = aCurrentState.SouthAnimation;
                break;
        }

        if (Sprite.scale != scale)
        {
            Sprite.scale = scale;
        }

        // The scale is already applied above, even if the clip lookup below fails.
        if (oldAnimation != newAnimation && newAnimation != string.Empty)
        {
            exSpriteAnimState anim = Sprite.spanim.GetAnimation(newAnimation);
            
            if(anim == null)
            {
                Debug.LogWarning("Animation " + newAnimation + " is not valid in " + name);
                return;
            }

            // Clamping keeps the carried-over frame inside the new clip: frame 7 passed to a
            // 4-frame clip starts it at frame 3.
            Sprite.spanim.Play(newAnimation, Mathf.Clamp(aStartFrame, 0, anim.frameTimes.Count - 1));
        }
    }

    /// <summary>
    /// The unused state parameter gives this the state callback signature, so it can be attached to
    /// a state's Enter, Update or Exit, as can ResumeAnimation.
    /// </summary>
    protected void PauseAnimation(RNRAnimationState aCurrentState)
    {
        Sprite.spanim.Pause();
    }

    protected void ResumeAnimation(RNRAnimationState aCurrentState)
    {
        Sprite.spanim.Resume();
    }

    public void OnStateChanged(RNRAnimationState aNextState)
    {
        if (StateChanged != null)
        {
            StateChanged(aNextState);
        }
    }

    /// <summary>
    /// Start subscribes this to the actor's facing-change event.
    /// </summary>
    protected virtual void UpdateAnimationFacingDirection()
    {
        if (!IsTrackFacingDireciton)
        {
            return;
        }

        // These named states keep their clip and flip while the actor turns.
        if (CurrentState.Name == "Big Cast In" || CurrentState.Name == "Big Cast Loop" || CurrentState.Name == "Big Cast Out" || CurrentState.Name == "Death")
        {
            return;
        }

        // Passing the current frame along lets the turned clip continue from the same point
        // instead of starting again at frame 0.
        int frame = 0;

        if (Sprite.spanim.GetCurrentAnimation() != null)
        {
            frame = Sprite.spanim.GetCurFrameIndex();      
        }

        if (CurrentState.IsUseComplexFacingDirection)
        {
            SetAnimationByComplexFacingDirection(CurrentState, frame);
        }
        else
        {
            SetAnimationByCardinalFacingDirection(CurrentState, frame);
        }
    }

    public virtual void Move(Vector3 aDirection)
    {
        actor.Move(aDirection);
    }

    /// <summary>
    /// If the state's clip is already playing, it is not restarted, so the pause holds whatever
    /// frame it was on; otherwise the clip starts at frame 0 and pauses there.
    /// </summary>
    public void SetAndPauseAnimation(RNRAnimationState aState)
    {
        SetAnimationByCardinalFacingDirection(aState);

        Sprite.spanim.Pause();
    }

}
