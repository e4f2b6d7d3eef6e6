/*
 * Tracks an object's hit points, elemental freeze state, temporary invincibility and death in a
 * Unity scene. TakeDamage is the entry point. It filters hits through guards and immunities, then
 * CalculateDamage scales the raw amount by type multipliers, frozen bonuses and hit-direction
 * requirements. ApplyDamage routes ice damage into a separate freeze pool before hit points, and
 * the DamageTaken event then fires per-type events and hit animations. Update counts down the
 * invincibility and freeze timers while alive, and drives the timed death sequence that KillObject
 * starts. Maximum values are read through mode-dependent properties, so GlobalData.IsHardMode
 * decides at read time which of each normal/hard pair applies.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RNRHealthComponent : MonoBehaviour
{
    /// <summary>
    /// Seconds of freeze left; any value above zero means frozen. OnFreezeBegin sets it, and
    /// OnFreezeRemoved, EndFreeze and, for permanent freezes, non-ice damage clear it.
    /// </summary>
    private float _freezeTimer;

    /// <summary>
    /// Seconds of invincibility left; Update counts it down only while the object is alive and not
    /// in its death sequence.
    /// </summary>
    private float _invincibilityTimer;

    private RNRActor _actor;

    private RNRSoundFX _soundFX;

    private RNRSquashStretchAnimator _squashStretch;

    private RNRPhysicsHandler _physics;

    /// <summary>
    /// Set by the two-argument MakeInvincible and checked for the player in the invincibility
    /// gained and lost handlers.
    /// </summary>
    private bool _isWispDustInvincible;

    /// <summary>
    /// For players this value is kept as set in the scene or by other code; Start resets it to
    /// MaxHP only for objects not tagged Player.
    /// </summary>
    public int HitPoints = 10;

    public int MaxHPNormal = 10;

    public int MaxHPHard = 20;

    /// <summary>
    /// When set, Update never counts the freeze timer down; the freeze can end through non-ice
    /// damage, EndFreeze, FreezeWiggle or a forced normal death.
    /// </summary>
    public bool IsPermaFreeze;

    public bool CanBeFrozen = true;

    public bool CanBeShattered = true;

    /// <summary>
    /// Freeze pool drained by ice damage; reaching zero starts a freeze, and OnFreezeRemoved
    /// refills it to MaxFreezeHP.
    /// </summary>
    public int FreezeHP = 3;

    public int MaxFreezeHPNormal = 3;

    public int MaxFreezeHPHard = 6;

    public float FreezeLengthMultiplier = 1f;

    public GameObject FreezeBeginParticle;

    public GameObject FreezeActiveObject;

    public string DeathAnim = string.Empty;

    /// <summary>
    /// Distance subtracted along z from Center when spawning freeze and death particles.
    /// </summary>
    public float ParticleSpawnOffset = 200f;

    public Transform Center;

    /// <summary>
    /// Backing field for CanBeDamaged and EditorCanBeDamaged; while it is false, TakeDamage ignores
    /// every hit.
    /// </summary>
    [SerializeField]
    private bool _canBeDamaged = true;

    public exSprite Sprite;

    public GameObject Shadow;

    public string HitSquashStretch = string.Empty;

    /// <summary>
    /// Squash-stretch animation used instead of HitSquashStretch when the last hit failed the
    /// Requirements check.
    /// </summary>
    public string HitReqsSquashStretch = string.Empty;

    public bool InvincibleOnHit;

    public bool IsPlaySoundOnHit = true;

    public float InvincibilityLength = 1f;

    public bool IsDestroyOnDeath = true;

    public bool IsFlipSpriteOnDeath;

    public string SquashStretchDeathAnim = string.Empty;

    public GameObject DeathParticleNormal;

    public GameObject DeathParticleFrozen;

    /// <summary>
    /// Candidate length for the death sequence when IsFlashOnDeath is set; the longest candidate
    /// wins in SetupDeathSequence.
    /// </summary>
    public float DeathFlashTime = 5f;

    public bool IsFlashOnDeath;

    /// <summary>
    /// Spawns RollingDeathSpawnCount particles from RollingDeathParticles, one every
    /// RollingDeathInterval seconds, at random points within RollingDeathSpawnRadius of Center.
    /// </summary>
    public bool IsRollingDeath;

    public List<GameObject> RollingDeathParticles = new List<GameObject>();

    public int RollingDeathSpawnCount = 5;

    public float RollingDeathInterval = 0.4f;

    public float RollingDeathSpawnRadius = 0.75f;

    /// <summary>
    /// Seconds elapsed since SetupDeathSequence; the sequence completes once this passes
    /// _deathLength.
    /// </summary>
    private float _deathTimer;

    private int _rollingDeathSpawns;

    private float _deathLength;

    /// <summary>
    /// Incremented before each spawn and wrapped by the particle count, so with three prefabs five
    /// spawns use indices 1, 2, 0, 1, 2.
    /// </summary>
    private int _rollingDeathSpawnIndex;

    /// <summary>
    /// True from SetupDeathSequence until completion or a reset; while it is true, Update runs only
    /// death logic and HealDamage is ignored.
    /// </summary>
    private bool _isDeathSequenceRunning;

    public bool IsSortForwardOnDeath;

    /// <summary>
    /// Amount the sprite moves toward negative z when IsSortForwardOnDeath is set.
    /// </summary>
    public float DeathSortOffset = 0.2f;

    public bool IsNormalImmune;

    public bool IsFireImmune;

    public bool IsIceImmune;

    public bool IsPoisonImmune;

    public bool IsShadowImmune;

    /// <summary>
    /// Checked for DamageType.Light hits, which IsImmune maps to this flag.
    /// </summary>
    public bool IsElectricImmune;

    public AudioClip KillSound;

    public float NormalMultiplier = 1f;

    public float FireMultiplier = 1f;

    public float IceMultiplier = 1f;

    /// <summary>
    /// Added to the type multiplier, not multiplied with it, when the target is frozen.
    /// </summary>
    public float FrozenMultiplier = 1f;

    public float PoisonMultiplier = 1f;

    public float ShadowMultiplier = 1f;

    public float ElectricMultiplier = 1f;

    public EventsDelegatesAndEnums.DamageRequirements Requirements;

    /// <summary>
    /// Full width in degrees of the frontal cone for FromFront; a hit counts as frontal within half
    /// of it on either side of the facing direction.
    /// </summary>
    public float AngleThreshold = 90f;

    /// <summary>
    /// Factor applied to damage when Requirements are not met; the result is kept at least 1 before
    /// truncation.
    /// </summary>
    public float RequirementDamageReduction = 0.5f;

    /// <summary>
    /// Written by CalculateDamage and read by RaiseSpecificEvent, which runs later in the same
    /// TakeDamage call.
    /// </summary>
    private bool _reqsFulfilledLastHit = true;

    public GameObject InvincibilityParticle;

    public bool IsUseHealthBar;

    public float HealthBarOffset = 1f;

    private RNRFloatingHealthBar _healthBar;

    /// <summary>
    /// Whether the health bar was active when this component was last disabled, so OnEnable shows
    /// it again only in that case.
    /// </summary>
    private bool _previousHPBarState;

    private RNRMessenger _messenger;

    public bool IsForceNormalDeath;

    public bool IsFrozen
    {
        get
        {
            return this._freezeTimer > 0f;
        }
    }

    public bool IsInvincible
    {
        get
        {
            return this._invincibilityTimer > 0f;
        }
    }

    public bool IsAlive
    {
        get
        {
            return this.HitPoints > 0;
        }
    }

    public int MaxHP
    {
        get
        {
            // Chosen on every read, so switching hard mode changes the value without touching the
            // stored fields.
            return (!GlobalData.IsHardMode) ? this.MaxHPNormal : this.MaxHPHard;
        }
        set
        {
            // Writes only the field for the current mode; the other mode's maximum is left
            // unchanged.
            if (GlobalData.IsHardMode)
            {
                this.MaxHPHard = value;
            }
            else
            {
                this.MaxHPNormal = value;
            }
        }
    }

    public int MaxFreezeHP
    {
        get
        {
            return (!GlobalData.IsHardMode) ? this.MaxFreezeHPNormal : this.MaxFreezeHPHard;
        }
        set
        {
            if (GlobalData.IsHardMode)
            {
                this.MaxFreezeHPHard = value;
            }
            else
            {
                this.MaxFreezeHPNormal = value;
            }
        }
    }

    public bool CanBeDamaged
    {
        get
        {
            return this._canBeDamaged;
        }
        set
        {
            this._canBeDamaged = value;
            // This setter also toggles the invincibility particle on while the object cannot be
            // damaged; EditorCanBeDamaged changes the flag alone.
            if (this.InvincibilityParticle != null)
            {
                this.InvincibilityParticle.SetActive(!this._canBeDamaged);
            }
        }
    }

    public bool EditorCanBeDamaged
    {
        get
        {
            return this._canBeDamaged;
        }
        set
        {
            this._canBeDamaged = value;
        }
    }

    public bool RequirementsFulfilledLastHit
    {
        get
        {
            return this._reqsFulfilledLastHit;
        }
    }

    public RNRFloatingHealthBar HealthBar
    {
        get
        {
            return this._healthBar;
        }
    }

    public float HealthRatio
    {
        get
        {
            // Float division, so 7 of 10 hit points gives 0.7; a MaxHP of zero yields infinity or
            // NaN instead of throwing.
            return (float)this.HitPoints / (float)this.MaxHP;
        }
    }

    public float MissingHealthRatio
    {
        get
        {
            return 1f - this.HealthRatio;
        }
    }

    public float DeathLength
    {
        get
        {
            return this._deathLength;
        }
    }

    public event EventsDelegatesAndEnums.DamageEvent DamageTaken;

    public event EventsDelegatesAndEnums.NotifyHandler DamageHealed;

    public event EventsDelegatesAndEnums.NotifyHandler Killed;

    public event EventsDelegatesAndEnums.NotifyHandler DeathSequenceComplete;

    public event EventsDelegatesAndEnums.NotifyHandler InvincibilityGained;

    public event EventsDelegatesAndEnums.NotifyHandler InvincibilityLost;

    public event EventsDelegatesAndEnums.NotifyHandler MaxHealthChanged;

    public event EventsDelegatesAndEnums.NotifyHandler FreezeApplied;

    public event EventsDelegatesAndEnums.NotifyHandler FreezeRemoved;

    public event EventsDelegatesAndEnums.NotifyHandler ElectricDamageTaken;

    public event EventsDelegatesAndEnums.NotifyHandler FireDamageTaken;

    public event EventsDelegatesAndEnums.NotifyHandler IceDamageTaken;

    public event EventsDelegatesAndEnums.NotifyHandler NormalDamageTaken;

    public event EventsDelegatesAndEnums.NotifyHandler PoisonDamageTaken;

    public event EventsDelegatesAndEnums.NotifyHandler ShadowDamageTaken;

    private void Awake()
    {
        // Subscribed in Awake, ahead of the perma-freeze handler that Start adds, so per-type
        // events and the hit squash-stretch run before that thaw on each hit.
        this.DamageTaken += new EventsDelegatesAndEnums.DamageEvent(this.RaiseSpecificEvent);
        this._messenger = base.GetComponent<RNRMessenger>();
        this._actor = base.GetComponent<RNRActor>();
        this._soundFX = base.GetComponent<RNRSoundFX>();
        this._squashStretch = base.GetComponent<RNRSquashStretchAnimator>();
        this._physics = base.GetComponent<RNRPhysicsHandler>();
        // Center falls back to the actor's visual center, then to this transform; Start checks
        // again in case VisualCenter was null.
        if (this.Center == null)
        {
            if (this._actor != null)
            {
                this.Center = this._actor.VisualCenter;
            }
            else
            {
                this.Center = base.transform;
            }
        }
    }

    private void Start()
    {
        RNRLayerElement component = base.GetComponent<RNRLayerElement>();
        if (this.Sprite == null)
        {
            this.Sprite = base.GetComponent<exSprite>();
        }
        this.SetupHealthBar();
        if (this.CanBeDamaged && this.InvincibilityParticle != null)
        {
            this.InvincibilityParticle.SetActive(false);
        }
        // Players keep their current HitPoints; everything else starts at the mode-dependent
        // maximum.
        if (!base.CompareTag("Player"))
        {
            this.HitPoints = this.MaxHP;
        }
        this.FreezeHP = this.MaxFreezeHP;
        // Permanent freezes never time out in Update, so this handler lets non-ice hits thaw the
        // object.
        if (this.IsPermaFreeze)
        {
            this.DamageTaken += new EventsDelegatesAndEnums.DamageEvent(this.RemoveFreezeOnDamage);
        }
        if (this.FreezeActiveObject != null)
        {
            this.FreezeActiveObject.SetActive(false);
        }
        // Awake normally sets Center already, so the sort-point fallback below runs only if the
        // actor's VisualCenter was null.
        if (this.Center != null)
        {
            return;
        }
        if (component != null && component.SortPoint != null)
        {
            this.Center = component.SortPoint;
        }
        else
        {
            this.Center = base.transform;
        }
    }

    private void OnEnable()
    {
        // Restores the bar only if it was active when disabled, so a bar hidden for other reasons
        // stays hidden.
        if (this.IsUseHealthBar && this._healthBar != null && this._previousHPBarState)
        {
            this._healthBar.gameObject.SetActive(true);
        }
    }

    private void OnDisable()
    {
        if (this.IsUseHealthBar && this._healthBar != null)
        {
            // Remembers the bar's own active flag before hiding it along with this object.
            this._previousHPBarState = this._healthBar.gameObject.activeSelf;
            this._healthBar.gameObject.SetActive(false);
        }
    }

    private void RemoveFreezeOnDamage(RNRDamageInfo aDamageInfo)
    {
        // Ice hits keep a permanent freeze; any other type clears the timer and restores FreezeHP
        // through OnFreezeRemoved.
        if (this.IsFrozen && aDamageInfo.DamageType != EventsDelegatesAndEnums.DamageType.Ice)
        {
            this._freezeTimer = 0f;
            this.OnFreezeRemoved();
        }
    }

    /// <summary>
    /// Stops the death sequence without healing or touching hit points; Revive does the same and
    /// then heals.
    /// </summary>
    public void ResetFromDeath()
    {
        this._isDeathSequenceRunning = false;
        this._deathTimer = 0f;
    }

    private void Update()
    {
        // Three states: death sequence running; dead with no sequence, where both timers stay
        // paused; or alive, where the invincibility and freeze timers count down.
        if (this._isDeathSequenceRunning)
        {
            // Completion is checked before the timer advances, so a 0.1-second sequence ends on
            // the first frame whose timer already exceeds 0.1.
            if (this._deathTimer > this._deathLength)
            {
                this.OnDeathSequenceComplete();
                if (this.IsDestroyOnDeath)
                {
                    UnityEngine.Object.Destroy(base.gameObject);
                }
                return;
            }
            // Spawn number n fires once the timer passes n times the interval. With interval 0.4
            // and count 5, spawns come after 0, 0.4, 0.8, 1.2 and 1.6 seconds, at most one per
            // frame.
            if (this.IsRollingDeath && this._rollingDeathSpawns < this.RollingDeathSpawnCount && this._deathTimer > this.RollingDeathInterval * this._rollingDeathSpawns)
            {
                // insideUnitCircle gives a point in the XY plane, so the offset leaves z
                // unchanged.
                Vector3 offset = UnityEngine.Random.insideUnitCircle * this.RollingDeathSpawnRadius;
                this._rollingDeathSpawnIndex = (this._rollingDeathSpawnIndex + 1) % this.RollingDeathParticles.Count;
                UnityEngine.Object.Instantiate(this.RollingDeathParticles[this._rollingDeathSpawnIndex], this.Center.position + offset, Quaternion.identity);
                this._rollingDeathSpawns++;
            }
            this._deathTimer += Time.deltaTime;
        }
        else if (this.HitPoints == 0)
        {
        }
        else
        {
            if (this.IsInvincible)
            {
                this._invincibilityTimer -= Time.deltaTime;
                if (this._invincibilityTimer <= 0f)
                {
                    this.OnInvincibilityLost();
                }
            }
            // Timed freezes pause while AnimatorTimeline reports it is playing, and never tick
            // down when IsPermaFreeze is set.
            if (this.IsFrozen && !this.IsPermaFreeze && !AnimatorTimeline.isPlaying)
            {
                this._freezeTimer -= Time.deltaTime;
                if (this._freezeTimer <= 0f)
                {
                    this.OnFreezeRemoved();
                }
            }
        }
    }

    /// <summary>
    /// Called by TakeDamage after hit points change, so listeners see the updated HitPoints and
    /// _reqsFulfilledLastHit.
    /// </summary>
    public void OnDamageTaken(RNRDamageInfo aDamageInfo)
    {
        if (this.DamageTaken != null)
        {
            this.DamageTaken.Invoke(aDamageInfo);
        }
    }

    public void OnDamageHealed()
    {
        if (this.DamageHealed != null)
        {
            this.DamageHealed.Invoke();
        }
    }

    public void OnKilled()
    {
        if (this.Killed != null)
        {
            this.Killed.Invoke();
        }
    }

    public void OnDeathSequenceComplete()
    {
        if (this.DeathSequenceComplete != null)
        {
            this.DeathSequenceComplete.Invoke();
        }
        // Cleared after listeners run, so a listener still sees the sequence as running.
        this._isDeathSequenceRunning = false;
    }

    public void OnMaxHealthChanged()
    {
        if (this.MaxHealthChanged != null)
        {
            this.MaxHealthChanged.Invoke();
        }
    }

    /// <summary>
    /// The timer is the requested length scaled by FreezeLengthMultiplier: a 3-second freeze with
    /// multiplier 1.5 lasts 4.5 seconds.
    /// </summary>
    private void OnFreezeBegin(float aLength)
    {
        this._freezeTimer = aLength * this.FreezeLengthMultiplier;
        if (this.FreezeBeginParticle != null)
        {
            UnityEngine.Object.Instantiate(this.FreezeBeginParticle, this.Center.position - Vector3.forward * this.ParticleSpawnOffset, this.FreezeBeginParticle.transform.rotation);
        }
        if (this.FreezeActiveObject != null)
        {
            this.FreezeActiveObject.SetActive(true);
        }
        if (this.FreezeApplied != null)
        {
            this.FreezeApplied.Invoke();
        }
        this._soundFX.PlaySFX(GlobalData.Instance.SFXFreezeStart);
    }

    public void OnFreezeRemoved()
    {
        // Refilling the freeze pool means the next freeze needs MaxFreezeHP more ice damage.
        this.FreezeHP = this.MaxFreezeHP;
        if (this.FreezeRemoved != null)
        {
            this.FreezeRemoved.Invoke();
        }
        if (this.FreezeActiveObject != null)
        {
            this.FreezeActiveObject.SetActive(false);
        }
        this._freezeTimer = 0f;
        this._soundFX.PlaySFX(GlobalData.Instance.SFXFreezeEnd);
    }

    public void TakeDamage(RNRDamageInfo aDamageInfo)
    {
        // Disabled components, invincible or already dead targets, and non-damageable objects take
        // no damage, events or sounds.
        if (!this.CanBeDamaged || this.IsInvincible || this.HitPoints <= 0 || !base.enabled)
        {
            return;
        }
        if (base.CompareTag("Player"))
        {
            // Players are also untouchable while teleporting, in a hole or on a ladder, while
            // dying, or during a level transition.
            if (GlobalData.Player.IsTeleporting || GlobalData.Player.CurrentAnimationState.Name.Contains("Teleport") || GlobalData.Player.IsInHole || GlobalData.Player.IsInLadder || GlobalData.Player.IsDying || RNRGameManager.IsLevelTransition)
            {
                return;
            }
        }
        if (this.IsImmune(aDamageInfo.DamageType))
        {
            // Blocked hits play the block sound only for enemies, players and bosses; other immune
            // objects stay silent.
            if (base.CompareTag("Enemy") || base.CompareTag("Player") || base.CompareTag("Boss"))
            {
                this._soundFX.PlaySFX(GlobalData.Instance.SFXBlock);
            }
            return;
        }
        if (base.CompareTag("Player") && (GlobalData.Player.IsTeleporting || GlobalData.Player.CurrentAnimationState.Name.Contains("Teleport")))
        {
            return;
        }
        // Order matters: damage is calculated, recording whether requirements were met, then
        // applied, and only then is DamageTaken raised.
        int finalDamage = this.CalculateDamage(aDamageInfo);
        this.ApplyDamage(finalDamage, aDamageInfo);
        this.OnDamageTaken(aDamageInfo);
        if (Debug.isDebugBuild && GlobalData.DebugConsole != null)
        {
            if (base.CompareTag("Player"))
            {
                GlobalData.DebugConsole.IncrementDamageTaken(finalDamage);
            }
            else if (base.CompareTag("Enemy") || base.CompareTag("Boss"))
            {
                GlobalData.DebugConsole.IncrementDamageDealt(finalDamage);
            }
        }
        // Post-hit invincibility is granted only when the target survives.
        if (this.InvincibleOnHit && this.HitPoints > 0)
        {
            this.MakeInvincible(this.InvincibilityLength);
        }
        if (this.HitPoints == 0)
        {
            // Only enemies and bosses raise the kill counters, but the achievement check runs on
            // every kill once the saved total reaches the threshold.
            if (base.CompareTag("Enemy") || base.CompareTag("Boss"))
            {
                GlobalData.Instance.ActiveSaveData.EnemiesKilled++;
                GlobalData.SteamAchievements.IncrementKills();
            }
            if (GlobalData.Instance.ActiveSaveData.EnemiesKilled >= RNRAchievementHandler.TotalEnemiesAchievementValue)
            {
                RNRAchievementHandler.GiveAchievement(EventsDelegatesAndEnums.RNRAchievement.LORD_OF_DEATH);
            }
            this.KillObject();
        }
    }

    private void ApplyDamage(int aFinalDamage, RNRDamageInfo aDamageInfo)
    {
        // Ice damage on a freezable, unfrozen target fills the freeze pool first. With FreezeHP 3,
        // a 5-damage hit leaves FreezeHP 0, starts the freeze and deals 2 to HitPoints; a 2-damage
        // hit leaves FreezeHP 1 and HitPoints untouched.
        if (this.CanBeFrozen && !this.IsFrozen && aDamageInfo.DamageType == EventsDelegatesAndEnums.DamageType.Ice)
        {
            int overflowDamage = aFinalDamage - this.FreezeHP;
            this.FreezeHP = Mathf.Max(0, this.FreezeHP - aFinalDamage);
            if (this.FreezeHP == 0 && !this.IsFrozen)
            {
                this.OnFreezeBegin(aDamageInfo.FreezeLength);
            }
            if (overflowDamage > 0)
            {
                this.HitPoints = Mathf.Max(0, this.HitPoints - overflowDamage);
            }
        }
        else
        {
            // All other hits, including ice on frozen or unfreezable targets, go straight to
            // HitPoints, floored at zero.
            this.HitPoints = Mathf.Max(0, this.HitPoints - aFinalDamage);
        }
    }

    /// <summary>
    /// Unlisted damage types are never blocked.
    /// </summary>
    private bool IsImmune(EventsDelegatesAndEnums.DamageType aDamageType)
    {
        switch (aDamageType)
        {
            case EventsDelegatesAndEnums.DamageType.Normal:
                return this.IsNormalImmune;
            case EventsDelegatesAndEnums.DamageType.Fire:
                return this.IsFireImmune;
            case EventsDelegatesAndEnums.DamageType.Ice:
                return this.IsIceImmune;
            case EventsDelegatesAndEnums.DamageType.Poison:
                return this.IsPoisonImmune;
            case EventsDelegatesAndEnums.DamageType.Shadow:
                return this.IsShadowImmune;
            case EventsDelegatesAndEnums.DamageType.Light:
                return this.IsElectricImmune;
        }
        return false;
    }

    private bool RequirementsFulfilled(RNRDamageInfo aDamageInfo)
    {
        // FromFront compares the facing direction with the vector to the damager; with
        // AngleThreshold 90, hits within 45 degrees of facing pass. Without an actor there is no
        // facing, so every hit passes.
        if (this.Requirements == EventsDelegatesAndEnums.DamageRequirements.FromFront)
        {
            if (this._actor == null)
            {
                return true;
            }
            Vector3 aVectorB = aDamageInfo.Damager.position - this.Center.position;
            float angleToDamager = Mathf.Abs(RNRHelper.SignedAngleBetweenXYVectors(RNRHelper.CardinalDirectionToXYVector(this._actor.CardinalFacingDirection), aVectorB));
            if (angleToDamager < this.AngleThreshold / 2f)
            {
                return true;
            }
            return false;
        }
        else
        {
            if (this.Requirements == EventsDelegatesAndEnums.DamageRequirements.FromBelow)
            {
                // FromBelow passes only when the damager is strictly lower than Center on y; any
                // other requirement value always passes.
                if (aDamageInfo.Damager.position.y < this.Center.position.y)
                {
                    return true;
                }
                return false;
            }
            return true;
        }
    }

    [RNRMessengable]
    public void KillObject()
    {
        // Forcing HitPoints to zero lets callers kill directly, bypassing the guards in
        // TakeDamage.
        this.HitPoints = 0;
        if (!base.CompareTag("Player"))
        {
            // Players keep their colliders, physics and AI; other objects are made inert before
            // any death effects.
            this.DisableComponents();
        }
        // With IsForceNormalDeath, the freeze is lifted first so the object takes the normal death
        // path below instead of shattering.
        if (this.IsForceNormalDeath && this.IsFrozen)
        {
            this.OnFreezeRemoved();
        }
        if (this.IsFrozen)
        {
            if (this.DeathParticleFrozen != null)
            {
                UnityEngine.Object.Instantiate(this.DeathParticleFrozen, this.Center.position - Vector3.forward * this.ParticleSpawnOffset, this.DeathParticleFrozen.transform.rotation);
            }
            this._soundFX.PlaySFX(GlobalData.Instance.SFXFreezeDeath);
        }
        // A frozen non-player shatters: it drops its inventory and is destroyed at once, skipping
        // the death sequence and DeathSequenceComplete. Everything else runs the timed sequence if
        // its object is active.
        if (this.IsFrozen && base.tag != "Player")
        {
            RNRDropInventory component = base.GetComponent<RNRDropInventory>();
            if (component != null)
            {
                component.PerformDrop();
            }
            if (this.IsDestroyOnDeath)
            {
                RNRHelper.DestroyObject(base.gameObject);
            }
        }
        else if (base.gameObject != null && base.gameObject.activeSelf)
        {
            base.StartCoroutine("BeginDeathSequence");
        }
        if (Debug.isDebugBuild && (base.tag == "Enemy" || base.tag == "Boss") && GlobalData.DebugConsole != null)
        {
            GlobalData.DebugConsole.IncrementKillCount();
        }
        if (this.IsSortForwardOnDeath && this.Sprite != null)
        {
            this.Sprite.transform.localPosition -= Vector3.forward * this.DeathSortOffset;
        }
        // Killed is raised last, after all death effects have started.
        this.OnKilled();
    }

    public void EndFreeze()
    {
        this._freezeTimer = 0f;
        this.OnFreezeRemoved();
    }

    /// <summary>
    /// Waits for the squash-stretch death animation, if one is set, before setting up the rest of
    /// the sequence; with none set, the wait is zero seconds.
    /// </summary>
    private IEnumerator BeginDeathSequence()
    {
        if (this.KillSound != null)
        {
            this._soundFX.PlaySFX(this.KillSound);
        }
        float squashStretchDelay = 0f;
        if (this._squashStretch != null && this.SquashStretchDeathAnim != string.Empty)
        {
            this._squashStretch.PlaySquashStretch(this.SquashStretchDeathAnim, true);
            squashStretchDelay = this._squashStretch.GetAnimLength(this.SquashStretchDeathAnim);
        }
        if (this.Sprite != null && this.Sprite.spanim != null)
        {
            this.Sprite.spanim.Stop();
        }
        yield return new WaitForSeconds(squashStretchDelay);
        this.SetupDeathSequence();
        yield break;
    }

    private void DisableComponents()
    {
        if (this.collider != null)
        {
            this.collider.enabled = false;
        }
        // Velocity is zeroed only on non-kinematic bodies.
        if (this.rigidbody != null && !this.rigidbody.isKinematic)
        {
            this.rigidbody.velocity = Vector3.zero;
        }
        if (this._physics != null)
        {
            this._physics.enabled = false;
        }
        if (this.Shadow != null)
        {
            this.Shadow.SetActive(false);
        }
        // Targeting is disabled through the first RNRTargetHandler among the children, and the AI
        // handler is reset before being disabled.
        RNRTargetHandler componentInChildren = base.GetComponentInChildren<RNRTargetHandler>();
        if (componentInChildren != null)
        {
            componentInChildren.DisableTargeting();
        }
        RNRAIBehaviorHandler component = base.GetComponent<RNRAIBehaviorHandler>();
        if (component != null)
        {
            component.Reset();
            component.enabled = false;
        }
        if (this._actor != null)
        {
            this._actor.ResetMotor();
        }
    }

    private void SetupDeathSequence()
    {
        if (this.KillSound != null)
        {
            this._soundFX.PlaySFX(this.KillSound);
        }
        // Collects candidate durations, and the longest sets _deathLength. For example, flash 5, a
        // 1.2-second death animation and rolling 0.4 × 5 give 5 seconds; with no effects the 0.1
        // floor applies.
        List<float> list = new List<float>();
        if (this.IsFlashOnDeath)
        {
            list.Add(this.DeathFlashTime);
        }
        if (this.DeathAnim != string.Empty && this.Sprite != null)
        {
            this.Sprite.spanim.Play(this.DeathAnim);
            list.Add(this.Sprite.spanim.GetAnimation(this.DeathAnim).length);
            Vector2 scale = ((exSpriteBase)this.Sprite).scale;
            // Flipping forces a negative x scale, otherwise a positive one, regardless of the
            // sprite's previous facing.
            scale.x = ((!this.IsFlipSpriteOnDeath) ? Mathf.Abs(scale.x) : (-Mathf.Abs(scale.x)));
            ((exSpriteBase)this.Sprite).scale = scale;
        }
        if (this.DeathParticleNormal != null)
        {
            UnityEngine.Object.Instantiate(this.DeathParticleNormal, this.Center.position - Vector3.forward * this.ParticleSpawnOffset, this.DeathParticleNormal.transform.rotation);
        }
        if (this.IsRollingDeath)
        {
            list.Add(this.RollingDeathInterval * (float)this.RollingDeathSpawnCount);
        }
        list.Add(0.1f);
        this._deathLength = Mathf.Max(list.ToArray());
        this._deathTimer = 0f;
        // Update takes over from here, spawning rolling particles and finishing once the timer
        // passes the death length.
        this._isDeathSequenceRunning = true;
    }

    public void HealDamage(int aAmount)
    {
        // Heals are ignored while the death sequence runs; Revive clears that flag first so its
        // heal goes through.
        if (this._isDeathSequenceRunning)
        {
            return;
        }
        // Clamped to MaxHP: healing 5 at 8 of 10 gives 10. DamageHealed fires even when nothing
        // was restored.
        this.HitPoints = Mathf.Min(this.HitPoints + aAmount, this.MaxHP);
        this.OnDamageHealed();
    }

    public void Revive(int aHealAmount)
    {
        this._isDeathSequenceRunning = false;
        this._deathTimer = 0f;
        this.HealDamage(aHealAmount);
    }

    public void MakeInvincible(float aSeconds, bool aIsWispDust)
    {
        // The flag persists until the next two-argument call; the one-argument overload leaves it
        // as it was.
        this._isWispDustInvincible = aIsWispDust;
        this.MakeInvincible(aSeconds);
    }

    public void MakeInvincible(float aLength)
    {
        // Overwrites rather than extends any remaining invincibility.
        this._invincibilityTimer = aLength;
        this.OnInvincibilityGained();
    }

    public void FreezeWiggle(float aWiggleSpeed)
    {
        if (!this.IsFrozen)
        {
            return;
        }
        // Each call drains freeze time in proportion to aWiggleSpeed: at 60 frames per second, a
        // speed of 3 removes about 0.05 seconds per call. It also drains permanent freezes.
        this._freezeTimer -= Time.deltaTime * aWiggleSpeed;
        if (this._freezeTimer <= 0f)
        {
            this.OnFreezeRemoved();
        }
    }

    public void ShatterOrFreeze()
    {
        // Players are never affected, and frozen bosses cannot be shattered this way.
        if (base.CompareTag("Player") || (base.CompareTag("Boss") && this.IsFrozen))
        {
            return;
        }
        // A frozen target that cannot shatter but can be frozen is frozen again, restarting its
        // freeze timer.
        if (this.IsFrozen && this.CanBeShattered)
        {
            this.KillObject();
        }
        else if (this.CanBeFrozen)
        {
            this.FreezeHP = 0;
            // Freeze length comes from the item's explosion damage info for ordinary targets and
            // from its boss duration for bosses.
            INVEssenceOfIce intem = GlobalData.GetItem("Essence of Ice") as INVEssenceOfIce;
            float aLength = (!base.CompareTag("Boss")) ? intem.ExplosionInfo.DamageInfo.FreezeLength : intem.BossFreezeDuration;
            this.OnFreezeBegin(aLength);
        }
    }

    public void SetupHealthBar()
    {
        // Registers at most one bar per component; called from Start, and calling it again does
        // nothing once a bar exists.
        if (this.IsUseHealthBar && this._healthBar == null)
        {
            this._healthBar = GlobalData.UIManager.HealthBarManager.AddHealthBar(this);
        }
    }

    private int CalculateDamage(RNRDamageInfo aDamageInfo)
    {
        // The base amount comes from the damage info, which receives this component.
        int baseDamage = aDamageInfo.GetDamageAmount(this);
        float multiplier = 1f;
        int frozenBonus = 0;
        AudioClip audioClip = null;
        // Normal damage uses NormalMultiplier with no frozen bonus or hit sound; the other listed
        // types set all three.
        switch (aDamageInfo.DamageType)
        {
            case EventsDelegatesAndEnums.DamageType.Normal:
                multiplier = this.NormalMultiplier;
                break;
            case EventsDelegatesAndEnums.DamageType.Fire:
                multiplier = this.FireMultiplier;
                audioClip = GlobalData.Instance.SFXDamageFire;
                frozenBonus = GlobalData.Instance.FreezeDamageNormal;
                break;
            case EventsDelegatesAndEnums.DamageType.Ice:
                multiplier = this.IceMultiplier;
                audioClip = GlobalData.Instance.SFXDamageIce;
                frozenBonus = GlobalData.Instance.FreezeDamageIce;
                break;
            case EventsDelegatesAndEnums.DamageType.Poison:
                multiplier = this.PoisonMultiplier;
                audioClip = GlobalData.Instance.SFXDamagePoison;
                frozenBonus = GlobalData.Instance.FreezeDamagePoison;
                break;
            case EventsDelegatesAndEnums.DamageType.Shadow:
                multiplier = this.ShadowMultiplier;
                audioClip = GlobalData.Instance.SFXDamageShadow;
                frozenBonus = GlobalData.Instance.FreezeDamageShadow;
                break;
            case EventsDelegatesAndEnums.DamageType.Light:
                multiplier = this.ElectricMultiplier;
                audioClip = GlobalData.Instance.SFXDamageLight;
                frozenBonus = GlobalData.Instance.FreezeDamageLight;
                break;
        }
        float damage = baseDamage;
        // Frozen targets add the bonus before scaling and add FrozenMultiplier to the multiplier.
        // Base 4 fire damage, FireMultiplier 1.5, FrozenMultiplier 1 and a bonus of 2 give (4 + 2)
        // × 2.5 = 15.
        if (this.IsFrozen)
        {
            multiplier += this.FrozenMultiplier;
            damage += frozenBonus;
        }
        damage *= multiplier;
        // Failed requirements scale damage down but never below 1: 15 × 0.5 = 7.5. The final cast
        // truncates, so 7.5 deals 7.
        if (!this.RequirementsFulfilled(aDamageInfo))
        {
            damage *= this.RequirementDamageReduction;
            damage = Mathf.Max(damage, 1f);
            this._reqsFulfilledLastHit = false;
        }
        else
        {
            this._reqsFulfilledLastHit = true;
        }
        if (this.IsPlaySoundOnHit && audioClip != null)
        {
            this._soundFX.PlaySFX(audioClip);
        }
        return (int)damage;
    }

    private void RaiseSpecificEvent(RNRDamageInfo aDamageInfo)
    {
        switch (aDamageInfo.DamageType)
        {
            case EventsDelegatesAndEnums.DamageType.Normal:
                this.OnNormalDamageTaken();
                break;
            case EventsDelegatesAndEnums.DamageType.Fire:
                this.OnFireDamageTaken();
                break;
            case EventsDelegatesAndEnums.DamageType.Ice:
                this.OnIceDamageTaken();
                break;
            case EventsDelegatesAndEnums.DamageType.Poison:
                this.OnPoisonDamageTaken();
                break;
            case EventsDelegatesAndEnums.DamageType.Shadow:
                this.OnShadowDamageTaken();
                break;
            case EventsDelegatesAndEnums.DamageType.Light:
                this.OnElectricDamageTaken();
                break;
        }
        // Relies on CalculateDamage having already run for this hit to pick the squash-stretch
        // variant.
        string aAnimationName = (!this._reqsFulfilledLastHit) ? this.HitReqsSquashStretch : this.HitSquashStretch;
        if (this._squashStretch != null && aAnimationName != string.Empty)
        {
            this._squashStretch.PlaySquashStretch(aAnimationName);
        }
    }

    public void OnElectricDamageTaken()
    {
        if (this.ElectricDamageTaken != null)
        {
            this.ElectricDamageTaken.Invoke();
        }
    }

    public void OnFireDamageTaken()
    {
        if (this.FireDamageTaken != null)
        {
            this.FireDamageTaken.Invoke();
        }
    }

    public void OnIceDamageTaken()
    {
        if (this.IceDamageTaken != null)
        {
            this.IceDamageTaken.Invoke();
        }
    }

    public void OnNormalDamageTaken()
    {
        if (this.NormalDamageTaken != null)
        {
            this.NormalDamageTaken.Invoke();
        }
    }

    public void OnPoisonDamageTaken()
    {
        if (this.PoisonDamageTaken != null)
        {
            this.PoisonDamageTaken.Invoke();
        }
    }

    public void OnShadowDamageTaken()
    {
        if (this.ShadowDamageTaken != null)
        {
            this.ShadowDamageTaken.Invoke();
        }
    }

    public void OnInvincibilityGained()
    {
        if (this.InvincibilityGained != null)
        {
            this.InvincibilityGained.Invoke();
        }
        if (base.CompareTag("Player"))
        {
            if (this._isWispDustInvincible)
            {
            }
        }
    }

    public void OnInvincibilityLost()
    {
        if (this.InvincibilityLost != null)
        {
            this.InvincibilityLost.Invoke();
        }
        if (base.CompareTag("Player"))
        {
            if (this._isWispDustInvincible)
            {
            }
        }
    }

    public void SetMaxLifetime(float aSeconds)
    {
        base.StartCoroutine("KillAfterSeconds", aSeconds);
    }

    private IEnumerator KillAfterSeconds(float aSeconds)
    {
        yield return new WaitForSeconds(aSeconds);
        // Kills only if the object is still alive when the wait ends, so an earlier death is not
        // repeated.
        if (this.HitPoints > 0)
        {
            this.KillObject();
        }
        yield break;
    }
}
