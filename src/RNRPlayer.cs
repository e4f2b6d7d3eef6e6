/*
 * Drives the player character: Awake caches sibling and child components, and Start wires their
 * events to local handlers, restores state from the global save through LoadSaveData and hooks up
 * the HUD. Each LateUpdate regenerates mana on a timer, updates fireball use, times out contact
 * damage, hides the ability spawner after a spellbook close and reshows the legs. Stun and freeze
 * events from the freeze effect and the health component all go through DetermineStunFreezeEnd,
 * which keeps one shared flag and cancels running actions when either begins. Most public methods
 * forward to the cached components; the rest drive the shared AbilitySpawner sprite used by the
 * lightning, fireball, ice and spellbook animations.
 */
using UnityEngine;

// Represents the player character
public class RNRPlayer : MonoBehaviour
{
    // CACHE
    private RNRTargetHandler _targetHandler = null;
    private RNRActor _actor = null;
    private RNRInventory _inventory = null;
    private RNRHealthComponent _healthComponent = null;
    /// <summary>
    /// Body sprite, taken in Awake from the body anim controller; HideSprites, ShowBody and
    /// SetSpriteOffset act on it together with the leg sprite.
    /// </summary>
    private exSprite _sprite = null;
    /// <summary>
    /// Leg sprite, taken from the leg anim controller found in children; LateUpdate reshows it
    /// during Walk and Idle.
    /// </summary>
    private exSprite _legSprite = null;
    private RNRAnimationController _animController = null;
	private RNRInteractionHandler _interaction = null;
	private RNRSpriteEffects _spriteEffects = null;
    private RNRSoundFX _soundFX = null;
    private RNRGhosting _ghosting = null;
    private RNRActorMotor _motor = null;
    private RNRContactDamage _damage = null;
    private RNRFreezeEffect _freezeEffect = null;
    private RNRStatusEffectHandler _statusEffects = null;
    private RNRPlayerDeathHandler _deathHandler = null;
    private RNRHangoverHandler _hangoverHandler = null;

	public RNROptionManager OptionManager = null;
    public RNRHourglass Hourglass = null;
    public Transform SpawnerOrigin = null;

    /// <summary>
    /// Seconds since the last regenerated mana point; LateUpdate resets it to zero each time a
    /// point is granted.
    /// </summary>
    private float _manaRegenTimer = 0.0f;
    public Transform LightningOrigin = null;

    // DATA
    public Vector3 UseParticleOffset = Vector3.zero;

    // MANA
    public int Mana = 10;
    /// <summary>
    /// When false, LateUpdate skips regeneration entirely; PauseManaRegen and ResumeManaRegen
    /// toggle it.
    /// </summary>
    public bool IsRegenMana = true;
    public float ManaRegenInterval = 1.0f;
    /// <summary>
    /// Slower interval used instead of ManaRegenInterval while Mana is exactly zero, so refilling
    /// from empty takes longer per point.
    /// </summary>
    public float ManaRegenIntervalFromZero = 3.0f;
    /// <summary>
    /// Fractions of MaxHealth that regeneration may fill up to; ManaRegenPercent chooses between
    /// these and 1.0 by amulet.
    /// </summary>
    public float ManaRegenNormal = 0.25f;
    public float ManaRegenUpgraded = 0.4f;
	public bool IsInfiniteMana = false;

    public float SpeedBoostMax = 2.0f;
    public float SpeedDampingMax = 0.5f;

	// CACHE FOR UNITY
	// AUDIO
	public AudioClip HitSound1 = null;
	public AudioClip HitSound2 = null;
	public AudioClip HitSound3 = null;

	// EFFECTS/PARTICLES
	public exSprite AbilitySpawner = null;

    /// <summary>
    /// Stream sprite shown by BeginMagicStream for any slot B item except Black Curse;
    /// EndMagicStream uses its enabled flag to tell which visual is running.
    /// </summary>
    public exSprite MagicStream = null;
    public Vector3 SpellbookOffset = Vector3.zero;
    public string LightningSpawnAnim = string.Empty;
    public string FireballSpawnAnim = string.Empty;
    public string IceSpawnAnim = string.Empty;
    public string SpellbookOpenAnim = string.Empty;
    public string SpellbookCloseAnim = string.Empty;

    public string WiggleSquashStretchLeft = string.Empty;
    public string WiggleSquashStretchRight = string.Empty;

    public ParticleSystem DemonTornadoParticle = null;

    public string StreamEnterAnim = string.Empty;
    public string StreamLoopAnim = string.Empty;
    public string StreamEndAnim = string.Empty;

    /// <summary>
    /// Distance toward the camera along negative Z at which SpawnParticle places status particles
    /// in front of the visual center.
    /// </summary>
    public float StatusParticleOffset = 2.0f;

    // CACHED ANIMATION
    private exSpriteAnimState _spellBookOpenAnim = null;
    
    // TIMERS
    private bool _isSpellbookClosing = false;
    /// <summary>
    /// Fireball item looked up lazily by HandleFireballUse; stays null while the inventory has no
    /// Fireball, so the lookup repeats each frame until one exists.
    /// </summary>
    private INVFireball _fireball = null;

    
    // POWERS
    public RNRIceShot IceShot = null;
    public RNRShield Shield = null;
    public RNRMinion Minion = null;

    // KICK
    private float _damageTimer = 0.0f;

    // CACHED
    private bool _isStunnedOrFrozen = false;

    /// <summary>
    /// Set from outside; while true LateUpdate returns before the leg-showing step.
    /// </summary>
    private bool _isInHole = false;
    public float SoulSuckNormal = 1.5f;
    public float SoulSuckMeditate = 3.0f;

    private bool _isLoadingPlayer = false;
    
    /// <summary>
    /// Amulet, bag and relic flags are filled from save data in LoadSaveData rather than by Unity
    /// serialization; the amulets feed ManaRegenPercent and the ring feeds SoulGainUpgrade.
    /// </summary>
    [System.NonSerialized]
    public bool HasGreenAmulet = false;
    [System.NonSerialized]
    public bool HasRedAmulet = false;
    [System.NonSerialized]
    public bool HasItemBag = false;
    [System.NonSerialized]
    public bool HasDeadFinger = false;
    [System.NonSerialized]
    public bool HasGodEye = false;
    [System.NonSerialized]
    public bool HasTattoo = false;
    [System.NonSerialized]
    public bool HasVampiricRing = false;

    /// <summary>
    /// Base local positions of the body art and shadow captured in Awake, so OffsetArtDepth shifts
    /// relative to them and ResetArtDepth restores them exactly.
    /// </summary>
    private Vector3 _bodyOffset = Vector3.zero;
    private Vector3 _shadowoffset = Vector3.zero;

    /// <summary>
    /// Reused by DetermineFacingDirection; a zero vector there means no facing change is requested.
    /// </summary>
    private Vector3 _desiredFacing = Vector3.zero;

    private bool _isInLadder = false;

    public AudioClip SpellBookLoop = null;

    public float SoulGainBonus = 1.5f;

    // HACK!!!
    public bool IsTeleporting = false;

    private RNRBoomerang _boomerang = null;

    public RNRDamageInfo PoisonBumpDamage = new RNRDamageInfo();

    #region Events

    /// <summary>
    /// Raised by OnMaxManaChanged, OnManaSpent and OnManaHealed; SpendMana and HealMana raise
    /// theirs after every mana change.
    /// </summary>
    public event EventsDelegatesAndEnums.NotifyHandler MaxManaChanged;
    public event EventsDelegatesAndEnums.NotifyHandler ManaSpent;
    public event EventsDelegatesAndEnums.NotifyHandler ManaHealed;

    #endregion

    #region Properties

    /// <summary>
    /// Share of MaxHealth that passive regeneration fills to. The red amulet wins over the green
    /// one: with MaxHealth 20, the result is 5 normally, 8 with the green amulet and 20 with the
    /// red.
    /// </summary>
    public float ManaRegenPercent
    {
        get
        {
            if (HasRedAmulet)
            { return 1.0f; }
            else if (HasGreenAmulet)
            { return ManaRegenUpgraded; }
            else
            { return ManaRegenNormal; }
        }
    }

    /// <summary>
    /// Multiplier for soul gains, 1.5 by default with the vampiric ring and 1.0 without it.
    /// </summary>
    public float SoulGainUpgrade
    {
        get { return HasVampiricRing ? SoulGainBonus : 1.0f; }
    }

    public bool IsInHole
    {
        get { return _isInHole; }
        set { _isInHole = value; }
    }

    /// <summary>
    /// Read from the death handler; LateUpdate skips its input-only steps while this is true.
    /// </summary>
    public bool IsDying
    {
        get { return _deathHandler.IsPlayerDying; }
    }

    public bool IsInLadder
    {
        get { return _isInLadder; }
        set { _isInLadder = value; }
    }

    /// <summary>
    /// True only while LoadSaveData runs, so code triggered by restoring items can tell a load
    /// apart from normal play.
    /// </summary>
    public bool IsLoadingPlayer
    {
        get { return _isLoadingPlayer; }
    }

    public int HangoverLevel
    {
        get { return _hangoverHandler.HangoverLevel; }
    }

    public float RecoveryTimer
    {
        get { return _hangoverHandler.RecoveryTimer; }
    }

    public RNRHangoverInfo ActiveHangoverInfo
    {
        get { return _hangoverHandler.ActiveInfo; }
    }

    /// <summary>
    /// Wisp dust counts as active exactly while the hangover handler's audio source is playing.
    /// </summary>
    public bool IsWispDustActive
    {
        get { return _hangoverHandler.AudioSource.isPlaying; }
    }

    #endregion

    #region MonoBehaviour Methods

    /// <summary>
    /// Caches components once; several properties and handlers read these fields without null
    /// checks, so Awake has to run before them.
    /// </summary>
    private void Awake()
    {
        _targetHandler = GetComponentInChildren<RNRTargetHandler>();
        _actor = GetComponent<RNRActor>();
        _inventory = GetComponent<RNRInventory>();
        _healthComponent = GetComponent<RNRHealthComponent>();
        // Leg and body sprites come from separate child and sibling anim controllers rather than
        // from this object directly.
        _legSprite = GetComponentInChildren<RNR_Rack_Leg_Anim_Controller>().LegSprite;
        _animController = GetComponent<RNRAnimationController>();
        _interaction = GetComponent<RNRInteractionHandler>();
        _spriteEffects = GetComponent<RNRSpriteEffects>();
        _soundFX = GetComponent<RNRSoundFX>();
        _motor = GetComponent<RNRActorMotor>();
        _ghosting = GetComponent<RNRGhosting>();
        _damage = GetComponent<RNRContactDamage>();
        _freezeEffect = GetComponent<RNRFreezeEffect>();
        _statusEffects = GetComponent<RNRStatusEffectHandler>();
        _sprite = GetComponent<RNR_Rack_Body_Anim_Controller>().Sprite;
        _deathHandler = GetComponent<RNRPlayerDeathHandler>();
        _hangoverHandler = GetComponent<RNRHangoverHandler>();

        // Must follow the component lookups because it reads the health component's shadow.
        _bodyOffset = SpriteAnimation.transform.localPosition;
        _shadowoffset = _healthComponent.Shadow.transform.localPosition;
    }

	// Use this for initialization
	private void Start()
    {
        // Taking damage plays the hit animation and sound; losing invincibility may end ghosting
        // if no speed boost is running.
        _healthComponent.DamageTaken += PlayHitEffects;
        _healthComponent.InvincibilityLost += DisableGhosting;

        EndSpawner();
        MagicStream.enabled = false;

        // On death, targeting is turned off so no target stays locked.
        _healthComponent.Killed += DisableTargeting;

        _motor.SpeedBoostEnd += EndGhosting;

        OptionManager = GetComponentInChildren<RNROptionManager>();

        LoadSaveData();

        RNRGameManager.SetupHUDEvents(this);

        // The spawner object is activated but its sprite is hidden until one of the Begin spawner
        // methods enables it.
        AbilitySpawner.gameObject.SetActive(true);
        AbilitySpawner.enabled = false;

        // Get reference to hour glass
        Hourglass = GetComponentInChildren<RNRHourglass>();
        // The hourglass stays hidden until something else activates it.
        Hourglass.gameObject.SetActive(false);

        // Get reference to spellbook anim
        _spellBookOpenAnim = AbilitySpawner.spanim.GetAnimation((SpellbookOpenAnim));
        // Speed boost end is routed both to EndGhosting and to DisableGhosting, which ends
        // ghosting only if invincibility is not still running.
        _motor.SpeedBoostEnd += DisableGhosting;

        // Negative sentinel means no timed contact damage is running; LateUpdate only counts down
        // while the length is positive.
        _damageLength = -1000.0f;
        _damage.enabled = false;

        // DetermineStunFreezeEnd is subscribed to begin and end of both stun and freeze, so the
        // shared flag is recomputed on every transition.
        _freezeEffect.StunBegin += DetermineStunFreezeEnd;
        _freezeEffect.StunBegin += ApplyStunIcon;

        _freezeEffect.StunEnd += DetermineStunFreezeEnd;
        _freezeEffect.StunEnd += RemoveStunIcon;

        _healthComponent.FreezeApplied += DetermineStunFreezeEnd;
        _healthComponent.FreezeApplied += ApplyFreezeIcon;

        _healthComponent.FreezeRemoved += DetermineStunFreezeEnd;
        _healthComponent.FreezeRemoved += RemoveFreezeIcon;

        _healthComponent.InvincibilityLost += RemoveInvincibilityIcon;

        _motor.SpeedBoostEnd += RemoveSpeedBoostIcon;

        DemonTornadoParticle.Stop();
    }

    /// <summary>
    /// Recomputes IsStunnedOrFrozen from both sources. Entering either state cancels all player
    /// actions; the flag only clears once neither stun nor freeze remains, so ending a stun while
    /// still frozen keeps it true.
    /// </summary>
    private void DetermineStunFreezeEnd()
    {
        // Both begin events pass this test, so a second stun or freeze also cancels whatever
        // started in between.
        if (_freezeEffect.IsStunned || _healthComponent.IsFrozen)
        {
            _isStunnedOrFrozen = true;
            EndAllPlayerActions();
        }
        else if (!_freezeEffect.IsStunned && !_healthComponent.IsFrozen)
        {
            _isStunnedOrFrozen = false;
        }
    }

    /// <summary>
    /// Cancels everything the player may be doing: item use, interaction, targeting, the meditation
    /// shield, the spawner sprite and an active boomerang, then returns to Idle.
    /// </summary>
    public void EndAllPlayerActions()
    {
        // Goes through the lazy Inventory getter, so it works even if called before Awake filled
        // the field.
        Inventory.ForceEndAllItemUse();

        if (InteractionHandler.IsInteracting)
        {
            InteractionHandler.EndInteraction();
        }

        TargetHandler.EndTargeting();

        // The shield object is destroyed, not hidden, and the reference cleared so SoulSuckRadius
        // drops back to the normal radius.
        if (Shield != null)
        {
            Destroy(Shield.gameObject);
            Shield = null;
        }

        EndSpawner();

        // The boomerang is only deactivated; the reference is kept for later reuse.
        if (_boomerang != null)
        {
            _boomerang.gameObject.SetActive(false);
        }

        // Skipped by SetAnimationState when hit points are zero or below.
        SetAnimationState("Idle");
    }

    public void SetBoomerang(RNRBoomerang aBoomerang)
    {
        _boomerang = aBoomerang;
    }

    private void ApplyStunIcon()
    {
        GlobalData.UIManager.StatusEffectsUI.AddStatusIcon("STATUS_Paralyze");
    }

    private void RemoveStunIcon()
    {
        GlobalData.UIManager.StatusEffectsUI.RemoveStatusIcon("STATUS_Paralyze");
    }

    private void ApplyFreezeIcon()
    {
        GlobalData.UIManager.StatusEffectsUI.AddStatusIcon("STATUS_Froze");
    }

    private void RemoveFreezeIcon()
    {
        GlobalData.UIManager.StatusEffectsUI.RemoveStatusIcon("STATUS_Froze");
    }

    private void RemoveInvincibilityIcon()
    {
        GlobalData.UIManager.StatusEffectsUI.RemoveStatusIcon("STATUS_Smiley");
    }

    private void RemoveSpeedBoostIcon()
    {
        GlobalData.UIManager.StatusEffectsUI.RemoveStatusIcon("STATUS_SpeedUp");
    }

    private void DisableGhosting()
    {
        if (_ghosting.IsGhosting && !_healthComponent.IsInvincible && !_motor.IsBoosting)
        { _ghosting.EndGhosting(); }
    }

    private void DisableTargeting()
    {
        _targetHandler.enabled = false;
        _targetHandler.DisableTargeting();
    }

    // Read save data and setup player
    private void LoadSaveData()
    {

        // A null global save falls back to a fresh RNRGameSave, so a new game loads its default
        // values through the same path.
        RNRGameSave saveData = GlobalData.SaveData;

        if (saveData == null)
        { saveData = new RNRGameSave(); }

        // Cleared again at the end; an exception part way through would leave it set.
        _isLoadingPlayer = true;

        // Setup Health
        HealthComponent.MaxHPNormal = saveData.MaxHealth;
        // Both max HP values take the saved maximum before the change is announced, then current
        // HP is set so it is applied against the new maximum.
        HealthComponent.MaxHPHard = saveData.MaxHealth;

        HealthComponent.OnMaxHealthChanged();
        _healthComponent.HitPoints = saveData.Health;

        // Setup Mana
        Mana = saveData.Mana;

		// Hangover level and its recovery timer are restored together in one call.
		_hangoverHandler.InitializeHangoverLevel(saveData.HangoverLevel, saveData.RecoveryTimer);
        
        // Setup Player Inventory
        _inventory.SoulCount = saveData.SoulCount;
        _inventory.KeyCount = saveData.KeyCount;
        _inventory.SoulOfTheInnocentCount = saveData.SOTICount;
        _inventory.HasShield = saveData.PlayerHasShield;
        _inventory.HasShieldUpgradePrimary = saveData.ShieldUpgradePrimary;
        _inventory.HasShieldUpgradeSecondary = saveData.ShieldUpgradeSecondary;

        // Loaded before mana regeneration runs in LateUpdate, so the first frame already uses the
        // right regen cap.
        HasGreenAmulet = saveData.HasGreenAmulet;
        HasRedAmulet = saveData.HasRedAmulet;

        HasItemBag = saveData.HasItemBag;

        HasDeadFinger = saveData.HasDeadFinger;
        HasGodEye = saveData.HasGodEye;
        HasTattoo = saveData.HasTattoo;
        HasVampiricRing = saveData.HasVampiricRing;

        // Options are restored by count only, one AddOption call per saved option.
        for (int i = 0; i < saveData.OptionCount; i++)
        { OptionManager.AddOption(); }

        // Restore items in inventory.
        // Nasty hack but we need to update HP Potion's count first.
        int potionCount = 0;

        // InventoryItems and ItemCounts are parallel lists indexed together; the saved potion
        // count is remembered here because its true value is checked again after the upgrade level
        // is set below.
        for (int i = 0; i < saveData.InventoryItems.Count; i++)
        {
            string itemName = saveData.InventoryItems[i];
            int count = saveData.ItemCounts[i];

            if (itemName == "Blood of the Innocent")
            { potionCount = count; }

            _inventory.AddItem(itemName, count, false);
        }

        // Empty names mean that slot was unassigned when saved, so no selection is made.
        if (saveData.SlotAItem != string.Empty)
        { Inventory.SelectSlotAItem(saveData.SlotAItem); }

        if (saveData.SlotBItem != string.Empty)
        { Inventory.SelectSlotBItem(saveData.SlotBItem); }
        

        // Hotkey slots are assigned by array index, slot i receiving the i-th saved item name.
        for (int i = 0; i < saveData.HotkeyItems.Length; i++)
        {
            Inventory.AssignHotkey(i, saveData.HotkeyItems[i]);
        }

        // If nothing is in slot A after loading and at least one ability exists, the first ability
        // is selected so slot A is not left empty.
        if (Inventory.SlotAItem == null
            && Inventory.Abilities.Count > 0)
        {
            Inventory.SelectSlotAItem(Inventory.Abilities[0].Name);
        }

        // Upgrade flags are matched to abilities by exact name; abilities with other names keep
        // their current flags.
        for (int i = 0; i < _inventory.Abilities.Count; i++)
        {
            INVAbility ability = _inventory.Abilities[i];

            if (ability.Name == "Fireball")
            {
                ability.HasPrimaryUpgrade = saveData.FireballUpgradePrimary;
                ability.HasSecondaryUpgrade = saveData.FireballUpgradeSecondary;
            }
            else if (ability.Name == "Black Blade")
            {
                ability.HasPrimaryUpgrade = saveData.BladeUpgradePrimary;
                ability.HasSecondaryUpgrade = saveData.BladeUpgradeSecondary;
            }
            else if (ability.Name == "Ice Shot")
            {
                ability.HasPrimaryUpgrade = saveData.IceUpgradePrimary;
                ability.HasSecondaryUpgrade = saveData.IceUpgradeSecondary;
            }
            else if (ability.Name == "Lightning")
            {
                ability.HasPrimaryUpgrade = saveData.LightningUpgradePrimary;
                ability.HasSecondaryUpgrade = saveData.LightningUpgradeSecondary;
            }
        }

        // After the upgrade level is applied, the potion count is compared with the saved one and
        // topped up. Example: saved count 5, GetCount now reports 3, so AddItem adds 2 more to
        // reach 5.
        INVBloodOfTheInnocent potionItem = Inventory.GetItem("Blood of the Innocent") as INVBloodOfTheInnocent;

        if (potionItem != null)
        {
            potionItem.UpgradeLevel = saveData.HealthPotionLevel;
            int newPotion = potionItem.GetCount();

            if (potionCount > newPotion)
            { Inventory.AddItem("Blood of the Innocent", potionCount - newPotion, false); }
        }

        // From here on item changes are treated as normal gameplay again.
        _isLoadingPlayer = false;
    }

    /// <summary>
    /// Unhooks the stun, freeze and icon handlers added in Start; HUD events are only removed while
    /// the UI manager still exists.
    /// </summary>
    private void OnDestroy()
    {
        if (GlobalData.UIManager != null)
        { RNRGameManager.RemoveHUDEvents(this); }

        _freezeEffect.StunBegin -= DetermineStunFreezeEnd;
        _freezeEffect.StunBegin -= ApplyStunIcon;

        _freezeEffect.StunEnd -= DetermineStunFreezeEnd;
        _freezeEffect.StunEnd -= RemoveStunIcon;

        _healthComponent.FreezeApplied -= DetermineStunFreezeEnd;
        _healthComponent.FreezeApplied -= ApplyFreezeIcon;

        _healthComponent.FreezeRemoved -= DetermineStunFreezeEnd;
        _healthComponent.FreezeRemoved -= RemoveFreezeIcon;

        _healthComponent.InvincibilityLost -= RemoveInvincibilityIcon;
    }

    /// <summary>
    /// Null prefabs are ignored. The copy is placed StatusParticleOffset units toward negative Z
    /// from the visual center and parented to it so it follows the character; with the default 2.0
    /// it sits 2 units in front along Z.
    /// </summary>
    private void SpawnParticle(GameObject aParticle)
    {
        if (aParticle != null)
        {
            // Get rendering center of character.
            Transform center = _actor.VisualCenter;

            // Instantiate a in front of it and parent n to this transform.
            GameObject go = (GameObject)Instantiate(aParticle,
                center.position - Vector3.forward * StatusParticleOffset, Quaternion.identity);

            go.transform.parent = center;
        }
    }

    // Determine which hit effects to play
    // Invoked by RNRHealthComponent.DamageTaken event.
    private void PlayHitEffects(RNRDamageInfo aDamageInfo)
    {
        // The hit animation is not played over states whose names contain Big Cast, Jump or Shoot,
        // so those actions are not interrupted by damage.
        if (!_animController.CurrentState.Name.Contains("Big Cast")
            && !_animController.CurrentState.Name.Contains("Jump")
            && !_animController.CurrentState.Name.Contains("Shoot"))
        {
            SetAnimationState("Hit");
        }

        // Integer Range excludes the upper bound, giving 0, 1 or 2: 2 plays HitSound1, 1 plays
        // HitSound2 and 0 plays HitSound3, each equally likely.
        int rand = UnityEngine.Random.Range(0, 3);

        if (rand > 1)
        { _soundFX.PlaySFX(HitSound1); }
        else if (rand > 0)
        { _soundFX.PlaySFX(HitSound2); }
        else
        { _soundFX.PlaySFX(HitSound3); }
    }

    private void DisableInput()
    {
        RNRGameManager.PreventInput();
    }

    private void EnableInput()
    {
        RNRGameManager.ResumeInput();
    }

    #endregion

    #region General Properties and Methods

    public float Radius
    {
        get { return _actor.Radius; }
    }

    public Transform VisualCenter
    {
        get { return Actor.VisualCenter; }
    }

    public exSpriteAnimation SpriteAnimation
    {
        get { return Actor.SpriteAnimation; }
    }

    public RNRActor Actor
    {
        get { return _actor; }
    }

    /// <summary>
    /// Motor and Inventory fetch their component on first use, so callers reaching them before
    /// Awake still get a value.
    /// </summary>
    public RNRActorMotor Motor
    {
        get
        {
            if (_motor == null)
            { _motor = GetComponent<RNRActorMotor>(); }

            return _motor;
        }
    }

    public RNRInventory Inventory
    {
        get
        {
            if (_inventory == null)
            { _inventory = GetComponent<RNRInventory>(); }

            return _inventory;
        }
    }

    public RNRTargetHandler TargetHandler
    {
        get { return _targetHandler; }
    }

    public int MaxHealth
    {
        get { return _healthComponent.MaxHPNormal; }
    }

    public int Health
    {
        get { return _healthComponent.HitPoints; }
    }

    public bool IsInvincible
    {
        get { return _healthComponent.IsInvincible; }
    }

    public bool IsBoosting
    {
        get { return _actor.IsBoosting; }
    }

    public RNRHealthComponent HealthComponent
    {
        get { return _healthComponent; }
    }

    public RNRAnimationState CurrentAnimationState
    {
        get { return _actor.CurrentAnimationState; }
    }

    public EventsDelegatesAndEnums.ComplexDirection ComplexFacingDirection
    {
        get { return _actor.ComplexFacingDirection; }
    }

    public EventsDelegatesAndEnums.ComplexDirection ComplexMoveDirection
    {
        get { return _actor.ComplexMoveDirection; }
    }

    public Vector3 MoveVector
    {
        get { return _actor.MoveVector; }
    }

    public RNRLayer CurrentLayer
    {
        get { return _actor.CurrentLayer; }
    }

    public bool IsInteracting
    {
        get { return _interaction.IsInteracting; }
    }

    public RNRInteractableObject CurrentInteractionTarget
    {
        get { return _interaction.CurrentInteractionTarget; }
    }

    public RNRLadder ClimbingLadder
    {
        get { return RNRGameManager.Instance.InputHandler.CurrentLadder; }
    }

	public RNRInteractionHandler InteractionHandler
	{
		get { return _interaction; }
	}

    public float SoulSuckRadius
    {
        // A live shield doubles the default pickup radius from 1.5 to 3.0.
        get { return Shield != null ? SoulSuckMeditate : SoulSuckNormal; }
    }

    public bool IsStunnedOrFrozen
    {
        get { return _isStunnedOrFrozen; }
    }

    public RNRFreezeEffect FreezeEffect
    {
        get { return _freezeEffect; }
    }

    public RNRStatusEffectHandler StatusEffects
    {
        get { return _statusEffects; }
    }

    /// <summary>
    /// Null checks avoid invoking an event that has no subscribers.
    /// </summary>
    public void OnMaxManaChanged()
    {
        if (MaxManaChanged != null)
        { MaxManaChanged(); }
    }

    public void OnManaSpent()
    {
        if (ManaSpent != null)
        { ManaSpent(); }
    }

    public void OnManaHealed()
    {
        if (ManaHealed != null)
        { ManaHealed(); }
    }

    /// <summary>
    /// Requests above 80 are capped at 80, and nothing happens when the capped value equals the
    /// current MaxHP. Example: SetMaxHealth(100) with MaxHP 60 sets both hard and normal maxima to
    /// 80 and raises the change event.
    /// </summary>
    public void SetMaxHealth(int aValue)
    {
        aValue = Mathf.Min(aValue, 80);
        int difference = aValue - _healthComponent.MaxHP;

        if (difference == 0)
        { return; }

        _healthComponent.MaxHPHard = aValue;
        _healthComponent.MaxHPNormal = aValue;
        _healthComponent.OnMaxHealthChanged();
    }

    /// <summary>
    /// Mana is capped by the health component's MaxHP. With infinite mana the cost is ignored and
    /// mana refills to that cap; otherwise it is subtracted and clamped, so spending 5 with 3 left
    /// gives 0. ManaSpent is raised either way.
    /// </summary>
    public void SpendMana(int aAmount)
    {
		if (IsInfiniteMana)
		{ Mana = _healthComponent.MaxHP; }
		else
		{
	        Mana -= aAmount;
	        Mana = Mathf.Clamp(Mana, 0, _healthComponent.MaxHP);
		}

        OnManaSpent();
    }

    /// <summary>
    /// Same clamp as SpendMana: healing 4 with Mana 18 and MaxHP 20 gives 20. ManaHealed is raised
    /// even when the clamp absorbed all of it.
    /// </summary>
    public void HealMana(int aAmount)
    {
        Mana += aAmount;
        Mana = Mathf.Clamp(Mana, 0, _healthComponent.MaxHP);

        OnManaHealed();
    }
    
    /// <summary>
    /// Runs after all Update calls each frame; the regeneration, fireball and damage-timer steps
    /// happen before the input gate, and only the leg step is skipped while input is blocked.
    /// </summary>
    private void LateUpdate()
    {
        // Regeneration only fills up to ManaRegenPercent of MaxHealth: with MaxHealth 20 and no
        // amulet it stops at 5, even though HealMana itself would allow 20.
        if (IsRegenMana && Mana < (ManaRegenPercent * MaxHealth))
        {
            // Gain mana after default interval.
            float regenInterval = Mana > 0 ? ManaRegenInterval : ManaRegenIntervalFromZero;

            // The timer is checked before this frame's delta is added, so a point is granted on
            // the first frame after the interval has already passed; at 1.0 s and 60 fps that is
            // about one point every 61 frames.
            if (_manaRegenTimer > regenInterval)
            {
                HealMana(1);
                _manaRegenTimer = 0.0f;
            }

            _manaRegenTimer += Time.deltaTime;
        }

        // Fireball use is only updated while the game manager allows input.
        if (RNRGameManager.IsAllowInput)
        { HandleFireballUse(); }

        // Counts up until the length from EnableDamage passes, then switches contact damage off
        // and restores the sentinel. Example: EnableDamage(0.5) keeps damage on for about half a
        // second of frames.
        if (_damageLength > 0.0f)
        {
            if (_damageTimer > _damageLength)
            {
                _damage.enabled = false;
                _damageLength = -1000.0f;
            }

            _damageTimer += Time.deltaTime;
        }

        // Once a spellbook close has been requested and the spawner animation no longer reports
        // playing, the spawner sprite is hidden.
        if (!AbilitySpawner.spanim.IsPlaying(string.Empty) && _isSpellbookClosing)
        { AbilitySpawner.enabled = false; }

        // During times where player input isn't allowed.
        if (IsInHole || IsDying || !RNRGameManager.IsAllowInput)
        { return; }

        // Legs are reshown only in Walk and Idle states.
        if (_legSprite.enabled)
        {
            if (CurrentAnimationState.Name == "Walk"
                || CurrentAnimationState.Name == "Idle")
            {
                ShowLegs();
            }
        }
    }

    /// <summary>
    /// Calls UpdateFireballUse every allowed frame once the Fireball item has been found.
    /// </summary>
    private void HandleFireballUse()
    {
        if (_fireball == null)
        { _fireball = Inventory.GetItem("Fireball") as INVFireball; }

        if (_fireball != null)
        { _fireball.UpdateFireballUse(); }
    }

    /// <summary>
    /// A locked target takes precedence: facing points from the visual center to the target point.
    /// Otherwise, in twin-stick mode, a nonzero swap direction is used, widened to a Vector3 with Z
    /// 0; with neither, the facing is left unchanged.
    /// </summary>
    private void DetermineFacingDirection()
    {
        _desiredFacing = Vector3.zero;
        // Read every call, even when a target makes it unnecessary.
        Vector2 swapDir = RNRInputHandler.GetTargetSwapDirection();

        if (_targetHandler.IsTargeting)
        {
            _desiredFacing = _targetHandler.CurrentTarget.TargetPoint.position - VisualCenter.position;
        }
        else if (GlobalData.IsTwinStickMode
            && swapDir != Vector2.zero)
        {
            _desiredFacing = swapDir;
        }

        // Zero means neither source applied, so the actor keeps its current desired facing.
        if (_desiredFacing != Vector3.zero)
        {
            _actor.SetDesiredFacingDirection(_desiredFacing);
        }
    }

    public void HideSprites()
    {
        _sprite.enabled = false;
        _legSprite.enabled = false;
    }

    public void ShowBody()
    {
        _sprite.enabled = true;
    }

    public void HideLegs()
    {
        _legSprite.enabled = false;
    }

    public void ShowLegs()
    {
        _legSprite.enabled = true;
    }

    public void SetSpeed(float aSpeed)
    {
        Actor.SetSpeed(aSpeed);
    }

    /// <summary>
    /// Requests are dropped once hit points are zero or below, so no other animation replaces the
    /// current one after death.
    /// </summary>
    public void SetAnimationState(string aStateName)
    {
        if (_healthComponent != null && _healthComponent.HitPoints <= 0)
        { return; }

        _actor.SetAnimationState(aStateName);
    }

    public void MakeInvincible(float aSeconds, bool aIsWispDustInvincible)
    {
        _healthComponent.MakeInvincible(aSeconds, aIsWispDustInvincible);
    }

    public void MakeInvincible(float aSeconds)
    {
        _healthComponent.MakeInvincible(aSeconds);
    }

    public void HealDamage(int aAmount)
    {
        _healthComponent.HealDamage(aAmount);
    }

    public void Revive(int aHealAmount)
    {
        _healthComponent.Revive(aHealAmount);
    }

    public void TakeDamage(RNRDamageInfo aDamageInfo)
    {
        _healthComponent.TakeDamage(aDamageInfo);
    }

    public float GetCurrentSpeed()
    {
        return _actor.GetCurrentSpeed();
    }

    public void Move(Vector3 aDirection)
    {
        _actor.Move(aDirection);
    }

    public void ForceSetFacingDirection(Vector3 aFacingVector)
    {
        _actor.ForceSetFacingDirection(aFacingVector);
    }

    public void SetDesiredFacingDirection(Vector3 aDirection)
    {
        _actor.SetDesiredFacingDirection(aDirection);
    }

    public void EnterLadder(RNRLadder aLadder)
    {
        RNRGameManager.Instance.InputHandler.EnterLadder(aLadder);
    }

    public void ExitLadder()
    {
        RNRGameManager.Instance.InputHandler.ExitLadder();
    }

    public void GainSouls(int aAmount)
    {
        _inventory.GainSouls(aAmount);
    }

    /// <summary>
    /// Lazily falls back to the body anim controller when the cached controller is missing, which
    /// requires that controller to be an RNRAnimationController.
    /// </summary>
    public RNRAnimationState GetAnimationState(string aStateName)
    {
        if (_animController == null)
        { _animController = GetComponent<RNR_Rack_Body_Anim_Controller>(); }

        return _animController.GetAnimationState(aStateName);
    }

    public void PauseManaRegen()
    {
        IsRegenMana = false;
    }

    public void ResumeManaRegen()
    {
        IsRegenMana = true;
    }

    public void EndInteraction()
    {
        _interaction.EndInteraction();
    }

	public void FlashAttack()
    {
        _spriteEffects.FlashHit();
    }

    public void FlashColor(Color aColor)
    {
        _spriteEffects.FlashColors(Color.white, aColor);
    }

    public void BeginGhosting()
    {
        _ghosting.BeginGhosting();
    }

    public void EndGhosting()
    {
        _ghosting.EndGhosting();
    }

    public void FlashAfterSeconds(Color aColor, float aSpeed, float aDelay)
    {
        _spriteEffects.FlashAfterSeconds(Color.white, aColor, aSpeed, aDelay);
    }

    /// <summary>
    /// The same wiggle speed is sent to both the stun and freeze effects, and the left or right
    /// squash-stretch animation is chosen by the flag.
    /// </summary>
    public void StunWiggle(float aWiggleSpeed, bool aIsLeftWiggle)
    {
        _freezeEffect.StunWiggle(aWiggleSpeed);
        _healthComponent.FreezeWiggle(aWiggleSpeed);

        if (aIsLeftWiggle)
        { _actor.PlaySquashStretch(WiggleSquashStretchLeft, true); }
        else
        { _actor.PlaySquashStretch(WiggleSquashStretchRight, true); }
    }

    /// <summary>
    /// Moves body art and shadow together along Z by the offset from their base positions, so
    /// repeated calls do not accumulate: two calls with 0.5 leave both at base plus 0.5.
    /// </summary>
    public void OffsetArtDepth(float aOffset)
    {
        SpriteAnimation.transform.localPosition = _bodyOffset + new Vector3(0.0f, 0.0f, aOffset);
        _healthComponent.Shadow.transform.localPosition = _shadowoffset + new Vector3(0.0f, 0.0f, aOffset);
    }

    public void ResetArtDepth()
    {
        SpriteAnimation.transform.localPosition = _bodyOffset;
        _healthComponent.Shadow.transform.localPosition = _shadowoffset;
    }

    public void PlaySFX(AudioClip aClip)
    {
        _soundFX.PlaySFX(aClip);
    }

    /// <summary>
    /// Body and legs get the same offset so they stay aligned.
    /// </summary>
    public void SetSpriteOffset(Vector2 aOffset)
    {
        _sprite.offset = aOffset;
        _legSprite.offset = aOffset;
    }

    public void SetSpawnerPosition(Vector3 aPosition)
    {
        AbilitySpawner.transform.position = aPosition;
    }

    public void SetSpawnerPositionLocal(Vector3 aPosition)
    {
        AbilitySpawner.transform.localPosition = aPosition;
    }

    // Helpers for animation events to enable and play certain particles and effects.
    public void BeginLightningSpawner()
    {
        // The spawner object may have been deactivated elsewhere, so it is reactivated before the
        // sprite is enabled; rotation is reset so the effect is not drawn at a leftover angle.
        if (!AbilitySpawner.gameObject.activeSelf)
        {AbilitySpawner.gameObject.SetActive(true);}

        AbilitySpawner.enabled = true;
        AbilitySpawner.transform.rotation = Quaternion.identity;
        AbilitySpawner.spanim.Play(LightningSpawnAnim);
    }

    /// <summary>
    /// Unlike lightning, the fireball animation is only restarted if it is not already playing, so
    /// repeated calls do not reset it mid-play.
    /// </summary>
    public void BeginFireballSpawner()
    {
        if (!AbilitySpawner.gameObject.activeSelf)
        {AbilitySpawner.gameObject.SetActive(true);}
        
        AbilitySpawner.enabled = true;
        AbilitySpawner.transform.rotation = Quaternion.identity;

        // Keeps a running fireball spawn animation from restarting on every call.
        if (!AbilitySpawner.spanim.IsPlaying(FireballSpawnAnim))
        {AbilitySpawner.spanim.Play(FireballSpawnAnim);}
    }

    /// <summary>
    /// Neither reactivates the object nor resets rotation, unlike the lightning and fireball
    /// versions.
    /// </summary>
    public void BeginIceSpawner()
    {
        AbilitySpawner.enabled = true;
        AbilitySpawner.spanim.Play(IceSpawnAnim);
    }

    /// <summary>
    /// If the open animation is still running, possibly reversed by a close, it is simply set to
    /// play forward again; otherwise the spawner is shown, moved to SpellbookOffset and the open
    /// animation started.
    /// </summary>
    public void BeginSpellBookOpen()
    {
        if (AbilitySpawner.spanim.IsPlaying(SpellbookOpenAnim))
        {
            _spellBookOpenAnim.speed = 1.0f;
        }
        else
        {
            if (!AbilitySpawner.gameObject.activeSelf)
            {AbilitySpawner.gameObject.SetActive(true);}
        
            AbilitySpawner.enabled = true;

            _spellBookOpenAnim.speed = 1.0f;
            AbilitySpawner.spanim.Play(SpellbookOpenAnim);
            SetSpawnerPositionLocal(SpellbookOffset);
            AbilitySpawner.transform.rotation = Quaternion.identity;
        }

        // Clearing the flag stops LateUpdate from hiding the spawner while the book is open.
        _isSpellbookClosing = false;
    }

    /// <summary>
    /// A close during the open animation plays the cached open animation backwards at speed -1
    /// instead of starting the close animation, so the book shuts from its current frame.
    /// </summary>
    public void BeginSpellBookClose()
    {
        if (AbilitySpawner.spanim.IsPlaying(SpellbookOpenAnim))
        {
            _spellBookOpenAnim.speed = -1.0f;
        }
        else
        {
            AbilitySpawner.spanim.Play(SpellbookCloseAnim);
        }

        // LateUpdate checks this flag and hides the spawner once its animation has stopped.
        _isSpellbookClosing = true;
    }

    public void EndSpawner()
    {
        AbilitySpawner.enabled = false;
    }

    /// <summary>
    /// Does nothing without a slot B item. Black Curse uses the demon tornado particles with the
    /// stream sprite hidden; any other item shows the stream and plays its enter animation. Both
    /// loop the spellbook audio on this object's AudioSource.
    /// </summary>
    public void BeginMagicStream()
    {
        if (Inventory.SlotBItem == null)
        { return; }

        if (Inventory.SlotBItem.Name == "Black Curse")
        {
            MagicStream.enabled = false;
            DemonTornadoParticle.Play();
        }
        else
        {
            MagicStream.enabled = true;
            MagicStream.spanim.Play(StreamEnterAnim);
        }

        // Uses the legacy audio shortcut, so this GameObject needs an AudioSource.
        audio.clip = SpellBookLoop;
        audio.Play();
    }

    /// <summary>
    /// Chooses which visual to stop from whether the stream sprite is enabled, matching the branch
    /// taken in BeginMagicStream.
    /// </summary>
    public void EndMagicStream()
    {
        if (MagicStream.enabled)
        { MagicStream.spanim.Play(StreamEndAnim); }
        else
        { DemonTornadoParticle.Stop(); }

        audio.Stop();
    }

    public void EnterBigCastLoopState()
    {
        SetAnimationState("Big Cast Loop");
    }

    /// <summary>
    /// Length in seconds of the current contact-damage window; -1000 is the idle sentinel that
    /// LateUpdate ignores.
    /// </summary>
    private float _damageLength = -1000.0f;

    /// <summary>
    /// Switches on contact damage and restarts the window; a second call replaces the remaining
    /// time rather than adding to it.
    /// </summary>
    public void EnableDamage(float aSeconds)
    {
        _damage.enabled = true;
        _damageLength = aSeconds;
        _damageTimer = 0.0f;
    }

    /// <summary>
    /// Only calls the hangover handler's ApplyInvincibility.
    /// </summary>
    public void IncreaseHangoverLevel()
    {
    	_hangoverHandler.ApplyInvincibility();
    }

    /// <summary>
    /// Boosts stack: the new length is added to the remaining one and the multiplier is added to
    /// the current one, capped at SpeedBoostMax. Example: length 3 plus 2 gives 5; multiplier 1.5
    /// plus 0.8 is capped at 2.0.
    /// </summary>
    public void ApplySpeedBoost(float aLength, float aMultiplier)
    {
        float length = _motor.SpeedBoostLength + aLength;
        float multiplier = Mathf.Min(_motor.SpeedMultiplier + aMultiplier, SpeedBoostMax);

        _motor.ApplySpeedBost(length, multiplier);
    }

    /// <summary>
    /// The slow factor is clamped to between SpeedDampingMax and 1.0, so with the default 0.5 a
    /// request of 0.3 becomes 0.5 and 1.2 becomes 1.0.
    /// </summary>
    public void ApplySlow(float aPercentage)
    {
        Motor.ApplySlow(Mathf.Clamp(aPercentage, SpeedDampingMax, 1.0f));
    }

    #endregion
}
