using System.Collections.Generic;
using UnityEngine;

public class RNROption : MonoBehaviour
{
    #region Instance Variables
    /// <summary>
    /// Bullet prefab spawned when the option fires.
    /// </summary>
    public GameObject BulletPrefab;

    /// <summary>
    /// True if the option is belongs to player.
    /// </summary>
    public bool IsPlayerOption = true;

    /// <summary>
    /// The minimum distance before the option is considered reached the desired position.
    /// </summary>
    public float ReachedDistance = 5;

    /// <summary>
    /// Duration option spawn to its final position.
    /// </summary>
    public float SpawnDuration = 0.25f;

    /// <summary>
    /// Option's fire radius relative to front ship.
    /// Option will only be active if an enemy is inside this radius.
    /// </summary>
    public float FireRadius = 2;

    /// <summary>
    /// Squash and stretch anim played when shoot.
    /// </summary>
    public string ShootSquashAnim = string.Empty;

    /// <summary>
    /// Fire bullet interval in unit of seconds.
    /// </summary>
    public float FireInterval = 0.5f;
    #endregion

    #region Variables
    int _playerProjectileLayer = 15;

    Vector3 _desiredPosition = Vector3.zero;

    Vector3 _startPosition = Vector3.zero;

    float _spawnTimer;

    RNRSquashStretchAnimator _squashStretch;

    RNRBulletSpawner _spawner;

    RNRSpriteEffects _spriteEffects;

    float _fireTimer;

    Transform _transform;

    RNRHealthComponent _health;
    #endregion

    #region Properties
    /// <summary>
    /// Gets or sets the desired position of the option.
    /// Option will change to this state after this property is set.
    /// </summary>
    public Vector3 DesiredPosition {
        get { return _desiredPosition; }
        set {
            // Each new target glides from the current local position, so retargeting mid-glide
            // does not jump.
            _startPosition = transform.localPosition;
            _desiredPosition = value;
            _spawnTimer = 0;
        }
    }
    #endregion

    #region Methods
    void Awake()
    {
        _transform = transform;
    }

    void Start()
    {
        _squashStretch = GetComponent<RNRSquashStretchAnimator>();
        _spawner = GetComponentInChildren<RNRBulletSpawner>();
        _spriteEffects = GetComponent<RNRSpriteEffects>();
        _health = GetComponent<RNRHealthComponent>();
        GetComponent<RNRHealthComponent>().Killed += RemoveOption;
    }

    void RemoveOption()
    {
        // Unparenting stops the option from following the ship after it is killed.
        _transform.parent = null;
        GlobalData.Player.OptionManager.Options.Remove(this);
    }

    void Update()
    {
        // The option neither moves nor fires once hit points reach zero.
        if (_health == null || _health.HitPoints == 0)
            return;
        UpdatePosition();
        if (_fireTimer > FireInterval && RNRGameManager.IsAllowInput)
            FireBullet();
        _fireTimer += Time.deltaTime;
    }

    void UpdatePosition()
    {
        // The timer is read before it advances, so the first frame sits at _startPosition. With
        // SpawnDuration 0.25, a timer of 0.125 places the option halfway; after that the clamp
        // holds it at _desiredPosition.
        transform.localPosition = _startPosition + (_desiredPosition - _startPosition)*_spawnTimer/SpawnDuration;
        _spawnTimer = Mathf.Min(_spawnTimer + Time.deltaTime, SpawnDuration);
    }

    void FireBullet()
    {
        // Find closest targetable actor.
        var actors = new List<RNRActor>();
        for (var i = 0; i < RNRActor.Actors.Count; ++i) {
            var actor = RNRActor.Actors[i];
            if (actor.gameObject.activeSelf && actor.IsTargetable)
                actors.Add(actor);
        }
        var targetActor = UnityHelper.GetClosestObject(transform.position, actors.ToArray(), false, "Enemy", "Boss");
        if (targetActor == null)
            return;

        // Cancel target if target is outside radius.
        if (Vector2.Distance(transform.position, targetActor.VisualCenter.position) > FireRadius)
            targetActor = null;

        if (targetActor != null) {
            _spawner.PlaySpawnAnim();
            _squashStretch.PlaySquashStretch(ShootSquashAnim, true);
            _spriteEffects.FlashHit();
            // The cast drops z, so aiming, like the radius check, works in the XY plane only.
            var direction = (Vector2)(targetActor.VisualCenter.position - transform.position);
            var bullet = (GameObject)Instantiate(BulletPrefab, transform.position, RNRHelper.GetZRotation(direction));
            if (IsPlayerOption)
                bullet.layer = _playerProjectileLayer;
        }
        // The timer resets even when the nearest target was outside FireRadius. When no target
        // exists at all, the early return skips this, so the option fires on the first frame a
        // target appears.
        _fireTimer = 0;
    }
    #endregion
}
