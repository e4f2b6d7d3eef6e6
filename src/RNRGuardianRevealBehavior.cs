/*
 * Drives the Guardian's entrance. Start makes it unable to take damage and activates this
 * behavior, which sets the actor's speed and disables the handler's collider. Nothing moves until
 * RevealGuardian is called. Then, after StartDelay seconds, the actor drops until it is within
 * ReachedDistance of LandPoint, where OnRevealComplete enables damage and the collider, shakes the
 * camera and raises RevealComplete once. After RevealDelay more seconds it refills the spin
 * behavior's totems, adds a layer element starting on the Ground layer, shows the Guardian's
 * health bar and completes.
 */
using UnityEngine;

public class RNRGuardianRevealBehavior : RNRActivateBehavior
{
    #region Vars
    private bool  _isRevealed;
    private bool  _isRevealEvent = true;

    private float _timer;

    private RNRHealthComponent _health;
    private RNRBossSpinBounceBehavior _spinBehavior;

    private RNRMessenger _messenger;

    public float StartDelay    = 10;

    public float Speed         = 10;

    public float ReachedDistance = 20;
    public float RevealDelay   = 1;

    public float CameraShake = 250;

    public Transform LandPoint;

    public event EventsDelegatesAndEnums.NotifyHandler RevealComplete;
    #endregion

    protected override void Start()
    {
        _messenger = GetComponent<RNRMessenger>();

        base.Start();

        _health = Handler.Actor.GetComponent<RNRHealthComponent>();
        _health.CanBeDamaged = false;

        _spinBehavior = GetComponent<RNRBossSpinBounceBehavior>();

        BehaviorStarted += SetupBehavior;

        // The behavior is activated from Start but stays idle until RevealGuardian sets the flag.
        Handler.ActivateBehavior<RNRGuardianRevealBehavior>();
    }

    private void SetupBehavior(RNRAIBehavior aBehavior)
    {
        Handler.Actor.SetSpeed(Speed);
        Handler.collider.enabled = false;
    }

    public override bool Perform()
    {
        ///// Perform script tasks.
        if (_isRevealed)
        {
            // _timer counts only after RevealGuardian, so StartDelay 10 means ten seconds of
            // waiting after the reveal call.
            if (_timer > StartDelay)
            {
                // Keep moving till you reach the ground.
                if (Vector2.Distance(Handler.Actor.VisualCenter.position,
                                     LandPoint.position) < ReachedDistance)
                {
                    // OnRevealComplete clears _isRevealEvent, so the event fires once even though
                    // this branch runs every frame near the ground.
                    if (_isRevealEvent)
                    {
                        OnRevealComplete();
                    }
                    // Both delays share one timer. With StartDelay 10 and RevealDelay 1,
                    // completion comes on the first frame near the ground after 11 seconds.
                    if (_timer > RevealDelay + StartDelay)
                    {
                        _spinBehavior.RefillTotems();

                        // Drop below the Guardian.
                        RNRLayerElement myLayer = Handler.gameObject.AddComponent<RNRLayerElement>();

                        myLayer.SortPoint = transform;
                        myLayer.StartLayerName = "Ground";

                        // Set the HUD to show the Guardian's health bar.
                        RNRGameManager.SetBossHUD(Handler.GetComponent<RNRHealthComponent>());

                        return true;
                    }
                }
                else
                {
                    // Continue to drop till you hit the ground.
                    Handler.Actor.transform.position += Vector3.down * Speed;
                }
            }

            _timer += Time.deltaTime;
        }

        return false;
    }

    #region Invoke Methods
    public void OnRevealComplete()
    {
        _health.CanBeDamaged = true;
        _isRevealEvent = false;
        Handler.collider.enabled = true;

        GlobalData.GameCamera.Shake(CameraShake);

        // Invoke the RevealComplete event.
        if (RevealComplete != null)
        {
            RevealComplete();
        }
    }
    #endregion

    public void RevealGuardian()
    {
        _isRevealed = true;
    }
}
