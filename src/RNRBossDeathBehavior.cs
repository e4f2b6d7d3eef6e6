/*
 * Runs a boss's death sequence. When the parent's health component reports Killed, this behavior
 * is activated, the boss HUD is cleared, and the actor plays its Death animation. Perform then
 * spawns ExplosionCount rolling explosions, spaced ExplosionInterval apart, at random points
 * around the boss. Once all have spawned, it starts a white fade, spawns the optional DeathFlash
 * and sends FlashDeath upward. When the UI reports that the fade target is reached, UndoFade fades
 * back, raises DeathSequenceComplete, restarts the level's default music and destroys the
 * handler's object.
 */
using UnityEngine;

public class RNRBossDeathBehavior : RNRActivateBehavior
{
    #region Vars
    private int _currentExplosions;
    private float _explosionTimer;
    private bool  _isFadeStarted;

    private RNRMessenger _messenger;

    public RNRLevelData LevelData;

    public GameObject DeathFlash;

    public Vector3 DeathFlashOffset    = new Vector3(0, 0, -200);

    public int ExplosionCount          = 25;
    public float MaxExplosionDistance  = 350;

    public GameObject RollingExplosionPrefab;

    public float ExplosionInterval = 0.25f;

    public float FadeOutSpeed = 0.25f;
    public float FadeInSpeed  = 0.35f;
    #endregion

    public event EventsDelegatesAndEnums.NotifyHandler DeathSequenceComplete;

    protected override void Start()
    {
        _messenger = GetComponent<RNRMessenger>();

        base.Start();

        // The health component is looked up on the parent transform, so this component must sit on
        // a child of the object that dies.
        transform.parent.GetComponent<RNRHealthComponent>().Killed += ActivateDeathBehavior;
        BehaviorStarted += BeginDeath;
    }

    private void ActivateDeathBehavior()
    {
        Handler.ActivateBehavior<RNRBossDeathBehavior>();

        // Remove the boss health bar.
        RNRGameManager.SetBossHUD(null);
    }

    private void BeginDeath(RNRAIBehavior aBehavior)
    {
        _explosionTimer = 0;
        _currentExplosions = 0;

        // BeginDeath resets the explosion counters each time the behavior starts, so a restarted
        // sequence spawns the full ExplosionCount again.
        Handler.Actor.SetAnimationState("Death");
    }

    public override bool Perform()
    {
        // This part handles spawning the final fade in and flash.
        if(_currentExplosions >= ExplosionCount)
        {
            // If the explosions are complete, but we haven't begun to fade, start fading.
            if(!_isFadeStarted)
            {
                RNRGameManager.BeginFade(Color.white, 1.0f, true, FadeOutSpeed);
                // UndoFade runs once the fade reaches its target, and it unsubscribes itself
                // there.
                GlobalData.UIManager.DesiredFadeReached += UndoFade;

                if(DeathFlash != null)
                {
                    // Spawn a player flash at the death position.
                    GameObject flash = (GameObject)Instantiate(DeathFlash,
                                                               (Vector3)transform.position + DeathFlashOffset,
                                                               Quaternion.identity);
                    flash.transform.parent = transform;

                    SendMessageUpwards("FlashDeath");
                }

                // This flag is never cleared here, so the fade, the flash and the FlashDeath
                // message happen only once per component.
                _isFadeStarted = true;
            }
        }
        // If there are still explosions to spawn,
        else
        {
            // Should we spawn another particle?
            if (_explosionTimer > ExplosionInterval * _currentExplosions)
            {
                SpawnExplosion();
            }

            _explosionTimer += Time.deltaTime;
        }
        
        // This always returns false. The sequence ends through UndoFade destroying the handler's
        // object instead.
        return false;
    }

    private void UndoFade()
    {
        RNRGameManager.BeginFade(Color.white, 0.0f, true, FadeOutSpeed);
        GlobalData.UIManager.DesiredFadeReached -= UndoFade;

        OnDeathSequenceComplete();

        LevelData.PlayDefaultMusic();

        // The destroy comes after the event and the music call, so listeners run while the boss
        // still exists.
        Destroy(Handler.gameObject);
    }

    // Notifies Listeners about DeathSequenceComplete event.
    public void OnDeathSequenceComplete()
    {
        if(DeathSequenceComplete != null)
        {
            DeathSequenceComplete();
        }
    }

    private void SpawnExplosion()
    {
        // The point is random within a sphere of radius MaxExplosionDistance, then moved 750 units
        // toward negative z.
        Vector3 position = transform.position + Random.insideUnitSphere * MaxExplosionDistance;
        position -= Vector3.forward * 750;
        Instantiate(RollingExplosionPrefab,
                    position,
                    Quaternion.identity);

        _currentExplosions++;
    }
}
