/*
 * Plays the Guardian's death. The parent's health Killed event activates this behavior, which
 * resets its counters. Perform then spawns ExplosionCount rolling explosions, spaced
 * ExplosionInterval apart, at random points around it. After the last explosion it starts a single
 * white fade at FadeSpeed and spawns the optional DeathFlash, parented to this transform. Perform
 * never returns true, so the behavior stays active until something else replaces or removes it.
 */
using UnityEngine;

public class RNRGuardianDeathBehavior : RNRActivateBehavior
{
    #region Vars
    private int _currentExplosions;
    private float _explosionTimer;
    private bool _isFadeStarted;

    public GameObject DeathFlash;

    public Vector3 DeathFlashOffset = new Vector3(0, 0, -200);

    public int ExplosionCount = 25;
    public float MaxExplosionDistance = 350;

    public GameObject RollingExplosionPrefab;

    public float ExplosionInterval = 0.25f;

    public float FadeSpeed = 10;
    #endregion

    protected override void Start()
    {
        base.Start();

        // Health is read from the parent transform, so this component must be on a child of the
        // object that dies.
        transform.parent.GetComponent<RNRHealthComponent>().Killed += ActivateDeathBehavior;
        BehaviorStarted += BeginDeath;
    }

    private void ActivateDeathBehavior()
    {
        Handler.ActivateBehavior<RNRGuardianDeathBehavior>();
    }

    private void BeginDeath(RNRAIBehavior aBehavior)
    {
        _explosionTimer = 0;
        _currentExplosions = 0;
    }

    public override bool Perform()
    {
        // This part handles spawning the final fade in and flash.
        if(_currentExplosions >= ExplosionCount)
        {
            // If the explosions are complete, but we haven't begun to fade, start fading.
            if(!_isFadeStarted)
            {
                RNRGameManager.BeginFade(Color.white, 1.0f, true, FadeSpeed);

                if(DeathFlash != null)
                {
                    // Spawn a player flash at the death position.
                    GameObject flash = (GameObject)Instantiate(DeathFlash,
                                                               (Vector3)transform.position + DeathFlashOffset,
                                                               Quaternion.identity);
                    flash.transform.parent = transform;
                }

                // This flag is never cleared, so the fade and the flash happen once per component.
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
        
        return false;
    }

    private void UndoFade()
    {
    }

    private void SpawnExplosion()
    {
        Vector3 position = transform.position + Random.insideUnitSphere * MaxExplosionDistance;
        // The point is random within MaxExplosionDistance of this transform, then moved 750 units
        // toward negative z.
        position -= Vector3.forward * 750;
        Instantiate(RollingExplosionPrefab,
                    position,
                    Quaternion.identity);

        _currentExplosions++;
    }
}
