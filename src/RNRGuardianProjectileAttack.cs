/*
 * Fires a burst of projectiles from the Guardian's mouth. On start it picks, with even odds,
 * either CrawlerCount lit crawlers every CrawlerInterval or BombShotCount bombs every
 * BombInterval, and asks the attack selector to open the mouth. Perform waits until the mouth is
 * fully open, then launches a projectile each time the timer passes the spin-adjusted interval
 * times the shots so far. It completes when all shots are fired. Each shot leaves MouthSpawn in a
 * random direction within ProjectileSpread degrees around straight down.
 */
using UnityEngine;

public class RNRGuardianProjectileAttack : RNRActivateBehavior
{
    #region Vars
    private int _totalShots;
    private int _currentShots;

    private float _interval;
    private float _attackTimer;

    private bool  _isLightning = true;

    private RNRGuardianAttackSelectBehavior _attackSelector;

    public GameObject LitCrawlerPrefab;
    public int CrawlerCount = 25;
    public float CrawlerInterval = 0.2f;
    public string CrawlerIdleAnim = string.Empty;

    public GameObject BombPrefab;
    public float MinBombForce = 2500;
    public float MaxBombForce = 4000;
    public int BombShotCount = 15;
    public float BombInterval = 0.2f;

    public float ProjectileSpread = 135;
    #endregion

    protected override void Start()
    {
        base.Start();

        BehaviorStarted += BeginProjectileAttack;

        _attackSelector = GetComponent<RNRGuardianAttackSelectBehavior>();
    }

    private void BeginProjectileAttack(RNRAIBehavior aBehavior)
    {
        // Random.value above 0.5 picks crawlers and anything else picks bombs, giving roughly even
        // odds.
        if (Random.value > 0.5f)
        {
            BeginLightningAttack();
        }
        else
        {
            BeginBombAttack();
        }

        _attackTimer = 0;

        _attackSelector.OpenMouth();
    }

    private void BeginLightningAttack()
    {
        _totalShots = CrawlerCount;
        _interval   = CrawlerInterval;
        _currentShots = 0;

        _isLightning = true;
    }

    private void BeginBombAttack()
    {
        _totalShots = BombShotCount;
        _interval = BombInterval;
        _currentShots = 0;

        _isLightning = false;
    }

    public override bool Perform()
    {
        if(_currentShots >= _totalShots)
        {
            return true;
        }

        // The timer advances only while the mouth is fully open, so the shot schedule starts from
        // the moment it opens.
        if(_attackSelector.IsMouthOpen)
        {
            // The interval is recomputed each frame from the current spin speed, and at most one
            // shot fires per frame. With interval 0.2 and modifier 0.5, the fourth shot (index 3)
            // is due once the timer exceeds 0.3.
            if (_attackTimer > _attackSelector.GetModifiedInterval(_interval) * _currentShots)
            {
                LaunchProjectile();
            }

            _attackTimer += Time.deltaTime;
        }

        return false;
    }

    private void LaunchProjectile()
    {
        // The direction is straight down plus a random offset of up to half the spread either way,
        // which is ±67.5 degrees for 135.
        float ShotAngle = UnityHelper.Vector2ToAngle(Vector3.down) + Random.Range(-ProjectileSpread / 2, ProjectileSpread / 2);

        Vector3 shotAxis = UnityHelper.AngleToXYVector(ShotAngle);

        if(_isLightning)
        {
            Instantiate(LitCrawlerPrefab,
                        _attackSelector.MouthSpawn.position,
                        RNRHelper.GetZRotation(shotAxis));
        }
        else
        {
            float shotForce = Random.Range(MinBombForce, MaxBombForce);

            GameObject bomb = (GameObject)Instantiate(BombPrefab,
                                                      _attackSelector.MouthSpawn.position,
                                                      Quaternion.identity);
            // The impulse is a random force between MinBombForce and MaxBombForce along the shot
            // direction.
            bomb.rigidbody.AddForce(shotAxis.normalized * shotForce, ForceMode.Impulse);
            // The bomb ignores collisions with the Guardian's own collider, so it does not hit the
            // actor it leaves.
            Physics.IgnoreCollision(bomb.collider, Handler.Actor.collider);
        }

        _currentShots++;
    }
}
