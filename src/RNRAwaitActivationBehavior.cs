/*
 * Holds an actor dormant until it is messaged to wake. While dormant it cannot be damaged, is
 * kinematic, is untargetable, hides its health bar and detector beam, is tinted, and is pinned to
 * its start position. Activate restores the normal tint, plays the power-on effects and lets
 * Perform complete after ActivationLength seconds; on completion or exit, Reactivate turns damage,
 * contact damage, physics, targeting and the beam back on. Deactivate forces the behavior back in,
 * and SetInactive re-applies the dormant state. Update keeps requesting the behavior every frame
 * while it is not activated.
 */
using UnityEngine;

/// <summary>
/// Like RNRIdleBehavior, except it starts out inactive and a call to Activate will start this behavior again.
/// </summary>
public class RNRAwaitActivationBehavior : RNRActivateBehavior
{
    public string ActivateState = "Activate";
    public Color InactiveMultiply = Color.white;
    public Color InactiveScreen = Color.gray;
    public string PowerOnSquashAnim = string.Empty;

    public AudioClip PowerOnSound;
    public GameObject DetectorBeam;
    public float ActivationLength = 0.9f;

    /// <summary>
    /// Captured in SetInactive; Perform writes it back each frame to hold the actor still.
    /// </summary>
    private Vector3 _startPosition = Vector3.zero;
    /// <summary>
    /// The sprite's own colours, captured in Start before the inactive tint overwrites them;
    /// Activate restores them.
    /// </summary>
    private Color _multiplyNormal = Color.white;
    private Color _screenNormal = Color.black;
    private bool _isActive = false;
    private float _activationLength = 0.0f;
    private float _timer = 0.0f;
    private RNRSpriteEffects _spriteEffects = null;
    private RNRHealthComponent _health = null;
    private RNRContactDamage _contactDamage = null;
    private RNRObjectRotater _rotator = null;

    protected override void Start()
    {
        base.Start();
        _spriteEffects = Handler.GetComponent<RNRSpriteEffects>();
        _rotator = GetComponentInChildren<RNRObjectRotater>();
        _health = Handler.GetComponent<RNRHealthComponent>();
        _contactDamage = Handler.GetComponent<RNRContactDamage>();

        BehaviorStarted += new EventsDelegatesAndEnums.BehaviorEventHandler(SetInactive);
        BehaviorExited += new EventsDelegatesAndEnums.BehaviorEventHandler(Reactivate);
        BehaviorCompleted += new EventsDelegatesAndEnums.BehaviorEventHandler(Reactivate);

        // The normal colours must be read before the inactive colours are assigned below, or they
        // would be lost.
        _multiplyNormal = _spriteEffects.Multiply;
        _screenNormal = _spriteEffects.Screen;

        _spriteEffects.Multiply = InactiveMultiply;
        _spriteEffects.Screen = InactiveScreen;
    }

    private void SetInactive(RNRAIBehavior aBehavior)
    {
        Handler.Actor.SetAnimationState("Inactive");
        _health.CanBeDamaged = false;
        _health.SetupHealthBar();
        
        if(_health.HealthBar != null)
            _health.HealthBar.gameObject.SetActive(false);

        _contactDamage.enabled = false;

        // Kinematic, so the rigidbody is not moved by physics while dormant.
        Handler.rigidbody.isKinematic = true;
        _startPosition = transform.localPosition;

        RNRTargetable aTargetable = Handler.GetComponent<RNRTargetable>();

        if (aTargetable != null)
            aTargetable.MakeTargetable(false);       

        _isActive = false;
        _timer = 0.0f;

        _spriteEffects.Multiply = InactiveMultiply;
        _spriteEffects.Screen = InactiveScreen;

        if (_rotator != null)
            _rotator.enabled = false;

        if (DetectorBeam != null)
            DetectorBeam.SetActive(false);
    }

    private void Reactivate(RNRAIBehavior aBehavior)
    {
        _health.CanBeDamaged = true;

        if (_health.HealthBar != null)
            _health.HealthBar.gameObject.SetActive(true);

        _contactDamage.enabled = true;

        Handler.rigidbody.isKinematic = false;

        RNRTargetable aTargetable = Handler.GetComponent<RNRTargetable>();

        if (aTargetable != null)
            aTargetable.MakeTargetable(true);        

        if (DetectorBeam != null)
            DetectorBeam.SetActive(true);
    }

    [RNRMessengableAttribute]
    public void Activate()
    {
        // Activate has no effect unless this behavior is the one currently running.
        if (Handler.CurrentBehavior != this)
            return;

        if (ActivateState != string.Empty)
            Handler.Actor.SetAnimationState(ActivateState);

        _timer = 0.0f;
        // The duration is copied at activation time; Perform compares _timer against this copy.
        _activationLength = ActivationLength;
        _isActive = true;

        if (_soundFX != null && PowerOnSound != null)
            _soundFX.PlayChildSFX(PowerOnSound);

        _spriteEffects.Multiply = _multiplyNormal;
        _spriteEffects.Screen = _screenNormal;

        Handler.Actor.PlaySquashStretch(PowerOnSquashAnim);
    }

    [RNRMessengableAttribute]
    public void Deactivate()
    {
        // Forces this behavior even over a running one, so SetInactive restores the dormant state.
        Handler.ForceActivateBehavior<RNRAwaitActivationBehavior>();
    }

    /// <summary>
    /// Never completes while dormant. After Activate with ActivationLength 0.9, it returns true on
    /// the first frame where _timer exceeds 0.9.
    /// </summary>
    public override bool Perform()
    {
        if (_isActive)
        {
            // _activationLength is set by Activate, so the behavior completes once that
            // duration has elapsed.
            if (_timer > _activationLength)
                return true;

            _timer += Time.deltaTime;
        }

        // Hides the health bar again on any frame where it has become visible while this behavior
        // runs.
        if (_health.HealthBar != null && _health.HealthBar.gameObject.activeSelf)
            _health.HealthBar.gameObject.SetActive(false);


        transform.localPosition = _startPosition;
        return false;
    }

    protected override void Update()
    {
        base.Update();

        // While not activated, this behavior is requested every frame, so another behavior that
        // takes over is followed by a request to return here.
        if (!_isActive)
            Handler.ActivateBehavior<RNRAwaitActivationBehavior>();

        // The beam is hidden while this behavior is current and shown otherwise; SetActive is only
        // called when the state must change.
        if (DetectorBeam != null)
        {
            if (Handler.CurrentBehavior == this && DetectorBeam.activeSelf)
                DetectorBeam.SetActive(false);
            else if (Handler.CurrentBehavior != this && DetectorBeam.activeSelf == false)
                DetectorBeam.SetActive(true);
        }


    }
}
