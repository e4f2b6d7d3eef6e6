using UnityEngine;

/// <summary>
/// Fires PlayerEnter and PlayerExit only for colliders tagged Player, and only while the trigger is
/// active.
/// </summary>
public class RNRPlayerTrigger : MonoBehaviour
{
    // Whether or not the trigger is activate at the beginning
    public bool IsBeginActive = true;

    // should the trigger activate only once
    public bool IsActivateOnce;

    // the messenger associated with the game object
    private RNRMessenger _messenger;

    // whether or not the trigger is activated
    private bool _isTriggerActive;

    // whether or not the trigger is initialized
    private bool _isIntialized;

    /// <summary>
    /// Initializes on first read so callers that run before Start still see the correct state.
    /// </summary>
    public bool IsTriggerActive
    {
        get
        {
            Initialize();

            return _isTriggerActive;
        }
    }

    // Callbacks
    public event EventsDelegatesAndEnums.NotifyHandler PlayerEnter;
    public event EventsDelegatesAndEnums.NotifyHandler PlayerExit;

    /// <summary>
    /// Safe to call more than once; only the first call applies IsBeginActive.
    /// </summary>
    private void Initialize()
    {
        if (_isIntialized)
        {
            return;
        }

        _messenger = GetComponent<RNRMessenger>();

        if (IsBeginActive)
        {
            EnableTrigger();
        }
        else
        {
            DisableTrigger();
        }

        _isIntialized = true;
    }

    // Use this for initialization
    private void Start()
    {
        Initialize();
    }

    // Called when a game object collides with the trigger
    private void OnTriggerEnter(Collider aOther)
    {
        // Blocks events even if the collider was enabled by some other path.
        if (!_isTriggerActive)
        {
            return;
        }

        // Let only the player trigger the event
        if (aOther.CompareTag("Player"))
        {
            // call the event
            OnPlayerEnter();
        }
    }

    // Called when a game object collides with the trigger
    private void OnTriggerExit(Collider aOther)
    {
        if (!_isTriggerActive)
        {
            return;
        }

        if (aOther.CompareTag("Player"))
        {
            // call the event
            OnPlayerExit();
        }
    }

    // Causes the player enter trigger event to be fired
    public void OnPlayerEnter()
    {
        if (PlayerEnter != null)
        {
            PlayerEnter();
        }
        // Disabled after the handlers run, so a handler can still read the trigger as active
        // during the call.
        if (IsActivateOnce)
        {
            DisableTrigger();
        }
    }

    // Causes the player exit trigger event to be called
    public void OnPlayerExit()
    {
        if (PlayerExit != null)
        {
            PlayerExit();
        }
    }

    // Enables the trigger
    [RNRMessengable]
    public void EnableTrigger()
    {
        // Turning the collider off too means the physics engine stops sending trigger callbacks.
        if (collider != null)
        {
            collider.enabled = true;
        }
        _isTriggerActive = true;
    }

    // Disables the trigger
    [RNRMessengable]
    public void DisableTrigger()
    {
        if (collider != null)
        {
            collider.enabled = false;
        }
        _isTriggerActive = false;
    }
}
