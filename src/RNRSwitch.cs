using UnityEngine;

public class RNRSwitch : MonoBehaviour 
{
    /// <summary>
    /// The texture to use when the Damage Switch is On - must be in RNRMasterSpriteSheet
    /// </summary>
    public string OnTexture = string.Empty;
    /// <summary>
    /// The texture to use when the Damage Switch is Off - must be in RNRMasterSpriteSheet
    /// </summary>
    public string OffTexture = string.Empty;

    /// <summary>
    /// The time it takes for the Damage Switch to turn itself off (turned on by dealt damage)
    /// </summary>
    public float DeactivateTime = 5;
    float _deactivationTimer;

    /// <summary>
    /// Is this switch able to be activated or deactivated? - Some situations this is false
    /// </summary>
    bool _isActivatable = true;

    /// <summary>
    /// Is this switch able to be activated or deactivated?
    /// </summary>
    public bool IsActivatable
    {
        get { return _isActivatable; }
    }

    bool _isActive;
    /// <summary>
    /// Is this switch active or unactive.
    /// </summary>
    public bool IsActive
    {
        get { return _isActive; }
    }

    /// <summary>
    /// Is the switch currently in its deactivation countdown.
    /// </summary>
    public bool IsDeactivating
    {
        // A timed switch counts down whenever it is active, not only after Deactivate was called.
        get { return _isActive && IsTimedDeactivate; }
    }

    /// <summary>
    /// Alarm indicator reference
    /// </summary>
    public RNRAlarmTimer AlarmTimer;

    /// <summary>
    /// Should this switch start activated or not?
    /// </summary>
    public bool IsBeginActivated = true;

    /// <summary>
    /// Handles all of the squash stretch animations
    /// </summary>
    private RNRSquashStretchAnimator _squashStretch;

    public string EnableSquashAnim = string.Empty;
    public string DisableSquashAnim = string.Empty;
    public string ActivateSquashAnim = string.Empty;
    public string DeactivateSquashAnim = string.Empty;
    public bool IsTimedDeactivate;
    public exSprite Sprite;

    /// <summary>
    /// Event for when the switch becomes activated
    /// </summary>
    public event EventsDelegatesAndEnums.NotifyHandler Activated;

    /// <summary>
    /// Event for when the switch becomes deactivated
    /// </summary>
    public event EventsDelegatesAndEnums.NotifyHandler Deactivated;

    public AudioClip ActivatedSound;
    public AudioClip DeactivatedSound;

    RNRMessenger _messenger;

	// Use this for initialization
	protected virtual void Start () 
    {
        _squashStretch = GetComponent<RNRSquashStretchAnimator>();
        _messenger = GetComponent<RNRMessenger>();

        // Setup begin active
        if (IsBeginActivated)
        {
            Enable();
        }
        else
        {
            Disable();
        }
	}

    protected virtual void Update()
    {
        // Timed Deactivation
        if (IsDeactivating)
        {
            if (_deactivationTimer > DeactivateTime)
            {
                // OnDeactivated does not reset the timer; it is next zeroed when the switch is
                // activated again.
                OnDeactivated();
            }
            else
            {
                if (AlarmTimer != null)
                {
                    // Alarm updates happen only while counting down, with the full duration and
                    // time elapsed so far.
                    AlarmTimer.UpdateAlarmTimer(DeactivateTime, _deactivationTimer);
                }
                _deactivationTimer += Time.deltaTime;
            }
        }
    }

    [RNRMessengable]
    public void DummyActivate() { OnActivated(false); }

    [RNRMessengable]
    public void DummyDeactivate() { OnDeactivated(false); }

    public void OnActivated()
    {
        OnActivated(true);
    }
    void OnActivated(bool aIsFireEvents)
    {
        _isActive = true;

        _deactivationTimer = 0;

        if (Sprite != null)
        {
            // The texture name must exist in the sprite's atlas; the lookup result is passed
            // straight to SetSprite.
            Sprite.SetSprite(Sprite.atlas, Sprite.atlas.GetIndexByName(OnTexture), false);
            Sprite.Commit();
        }

        if (Activated != null && aIsFireEvents)
        {
            Activated();
        }

        if (ActivatedSound != null)
        {
            // Uses the component's audio source, so the object needs one whenever a sound is
            // assigned.
            audio.PlayOneShot(ActivatedSound);
        }

        if (IsTimedDeactivate && AlarmTimer != null)
        {
            AlarmTimer.BeginAlarmTimer();
        }

        if (ActivateSquashAnim != string.Empty)
        {
            // A squash animation name requires a RNRSquashStretchAnimator on the object, since the
            // component is read once in Start.
            _squashStretch.PlaySquashStretch(ActivateSquashAnim);
        }
    }

    public void OnDeactivated()
    {
        OnDeactivated(true);
    }
    void OnDeactivated(bool aIsFireEvents)
    {
        _isActive = false;

        if (Sprite != null)
        {
            Sprite.SetSprite(Sprite.atlas, Sprite.atlas.GetIndexByName(OffTexture), false);
            Sprite.Commit();
        }

        if (Deactivated != null && aIsFireEvents)
        {
            Deactivated();
        }

        if (AlarmTimer != null)
        {
            AlarmTimer.PlayCompleteSound();
            AlarmTimer.StopAlarmTimer();
        }

        if (DeactivatedSound != null)
        {
            audio.PlayOneShot(DeactivatedSound);
        }

        if (DeactivateSquashAnim != string.Empty)
        {
            _squashStretch.PlaySquashStretch(DeactivateSquashAnim);
        }
    }

    public void Activate()
    {
        // Deactivate has no such check, so a disabled switch can still be turned off.
        if (IsActivatable)
        {
            OnActivated();
        }
    }

    public void Deactivate()
    {
        // For timed switches Deactivate only restarts the countdown; the switch turns off when
        // Update sees the timer pass DeactivateTime.
        if (IsTimedDeactivate)
        {
            _deactivationTimer = 0;
        }
        else
        {
            OnDeactivated();
        }
    }

    [RNRMessengable]
    public void Enable()
    {
        _isActivatable = true;

        if (EnableSquashAnim != string.Empty)
        {
            _squashStretch.PlaySquashStretch(EnableSquashAnim);
        }
    }

    [RNRMessengable]
    public void Disable()
    {
        _isActivatable = false;

        if (DisableSquashAnim != string.Empty)
        {
            _squashStretch.PlaySquashStretch(DisableSquashAnim);
        }
    }

    public void ResetDeactivationTime()
    {
        _deactivationTimer = 0;
    }
}
