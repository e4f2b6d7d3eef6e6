/*
 * Lets the player steer this demon while an interactable interaction lasts, draining mana as it
 * moves. Initialize hooks the interactable's begin, update and end events to BeginControl,
 * UpdateControlInteraction and ReleaseDemon. The update handler moves the motor from input, keeps
 * the demon within MaxControlRange of the player and charges mana on a timer. Releasing plays the
 * death animation, whose animation event calls DestroyThis.
 */
using UnityEngine;

public class RNRBlackCurseDemon : MonoBehaviour 
{
    private bool _isInitialized;

    public RNRInteractableObject Interactable;
    public RNRActorMotor Motor;

    private float _manaConsumeTimer;
    public float MaxControlRange = 10f;
    public float ManaConsumeInterval = 0.5f;
    public int ManaCostPerTick = 1;

    public float RoamSpeed = 10f;
    public float ControlSpeed = 5f;

    private bool _isBeingControlled;

    public Animation CurrentAnimation;

    public string DeathAnimation;

    // Use this for initialization
	void Start () 
    {
        Initialize();
	}

    public void Initialize()
    {
        // Guards against subscribing the handlers a second time if Initialize is called again
        // after Start.
        if (_isInitialized)
            return;

        Interactable.InteractionBegin += BeginControl;
        Interactable.InteractionUpdate += UpdateControlInteraction;
        Interactable.InteractionEnd += ReleaseDemon;

        _isInitialized = true;
    }

    private void BeginControl()
    {
        _isBeingControlled = true;
        Motor.Speed = ControlSpeed;
    }

    private Vector3 _lastMoveDirection = Vector3.zero;

    public void UpdateControlInteraction()
    {
        if (animation.isPlaying)
            return;

        Motor.Speed = ControlSpeed;

        Vector3 moveDirection = RNRInputHandler.GetMovement();
        Motor.Move(moveDirection);

        Vector3 playerPosition = GlobalData.Player.VisualCenter.position;
        // Distance is measured in x and y only, since the Vector3s convert to Vector2. Beyond the
        // range, the transform is placed exactly MaxControlRange from the player along the same
        // direction, and the motor is reset.
        if (Vector2.Distance(playerPosition, Motor.VisualCenter.position) > MaxControlRange)
        {
            transform.position = playerPosition + (Motor.VisualCenter.position - playerPosition).normalized * MaxControlRange;
            Motor.Reset();
        }

        // Mana ticks once the timer passes the interval. At 60 frames per second it crosses 0.5
        // after about 31 updates, spends ManaCostPerTick and restarts from zero.
        if (_manaConsumeTimer > ManaConsumeInterval)
        {
            GlobalData.Player.SpendMana(ManaCostPerTick);
            _manaConsumeTimer = 0;
        }

        _manaConsumeTimer += Time.deltaTime;

        if (moveDirection != Vector3.zero)
            _lastMoveDirection = moveDirection;
    }

    private void FixedUpdate()
    {
        if (_isBeingControlled)
            return;
    }


    public void ReleaseDemon()
    {
        _isBeingControlled = false;
        Motor.Speed = RoamSpeed;
        CurrentAnimation.Play(DeathAnimation);
    }

    /// <summary>
    /// Animation Event
    /// </summary>
    private void DestroyThis()
    {
        GameObject.Destroy(gameObject);
    }
}
