using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Game-wide hub on the root of the game manager hierarchy: the assets that scripts share (panel
/// prefabs, sounds, atlases, zones, items), the save in play, and the scene's singletons (player,
/// UI manager, camera, music). Singletons are looked up when first asked for, and again whenever
/// the cached one has been destroyed, so a player or camera that comes with a later scene is found.
/// </summary>
public class GlobalData : MonoBehaviour
{
    #region Soul values
    // A soul drop is split greedily into these values; RNRDropSoul picks its sprite by the same
    // steps (25 and up large, 5 and up medium).
    public const int SmallSoulValue = 1;
    public const int MidSoulValue = 5;
    public const int LargeSoulValue = 25;
    #endregion

    #region Menu panel prefabs
    public GameObject MainMenuPanel;
    public GameObject NewGamePanel;
    public GameObject SaveSlotPanel;
    public GameObject SettingsPanel;
    public GameObject OptionsPanelAudio;
    public GameObject OptionsPanelVideo;
    public GameObject OptionsPanelGameplay;
    public GameObject OptionsPanelControls;
    public GameObject OptionsPanelKeybinds;
    public GameObject PauseMenuPanel;
    public GameObject InventoryPanel;
    public GameObject WorldMapPanel;
    public GameObject PopupDialogPanel;
    public GameObject ConversationPanel;
    public GameObject ShopPanel;
    public GameObject TransactionPanel;
    public GameObject UpgradePanel;
    public GameObject UpgradeTransactionPanel;
    public GameObject DonationPanel;
    #endregion

    #region Prefabs
    public GameObject ExplosionPrefab;
    public GameObject FireballPrefab;
    public GameObject ShieldPrefab;
    public GameObject SpeedUpParticle;
    public GameObject SlowDownParticle;
    #endregion

    #region Sounds
    public AudioClip SFXMenuSelect;
    public AudioClip SFXMenuUnable;
    public AudioClip SFXCantUseItem;
    public AudioClip SFXEquip;
    public AudioClip SFXBlock;
    public AudioClip SFXFreezeStart;
    public AudioClip SFXFreezeEnd;
    public AudioClip SFXFreezeDeath;
    public AudioClip SFXDamageFire;
    public AudioClip SFXDamageIce;
    public AudioClip SFXDamagePoison;
    public AudioClip SFXDamageShadow;
    public AudioClip SFXDamageLight;
    public AudioClip ItemPickupSound;
    public AudioClip BoxLiftSound;
    public AudioClip BoxDropSound;
    #endregion

    #region Art and colours
    public exAtlas GUIAtlas;
    public exAtlas DropAtlas;
    /// <summary>
    /// Searched in order by GetAtlasWithImage, e.g. for conversation portraits.
    /// </summary>
    public List<exAtlas> Atlases = new List<exAtlas>();

    public Color MenuInactiveMultiply = Color.gray;
    public Color MenuInactiveScreen = Color.black;
    public Color MultiplyReflector = Color.white;
    public Color ScreenReflector = Color.black;
    #endregion

    #region Gameplay values
    /// <summary>
    /// Bonus damage a frozen target takes from each damage type.
    /// </summary>
    public int FreezeDamageNormal = 1;
    public int FreezeDamageIce = 0;
    public int FreezeDamagePoison = 1;
    public int FreezeDamageShadow = 1;
    public int FreezeDamageLight = 1;
    public int ShrineHealthUpgrade = 2;
    /// <summary>
    /// End-of-frame waits before a new level fades in.
    /// </summary>
    public int LevelFadeInFrameDelay = 2;
    #endregion

    #region Data
    public List<RNRZoneInfo> Zones = new List<RNRZoneInfo>();
    public RNRItemData ItemData;
    #endregion

    #region Input state
    public bool IsMouseEnabled = true;
    /// <summary>
    /// Set by the HUD's hotkey buttons while the pointer is over one of them.
    /// </summary>
    [HideInInspector]
    public bool IsMouseOverGUI = false;
    #endregion

    #region Singleton
    private static GlobalData _instance = null;

    public static GlobalData Instance
    {
        get { return _instance; }
    }

    private RNRPlayer _player;
    private RNRUIManager _uiManager;
    private RNRCameraController _gameCamera;
    private RNRDebugConsole _debugConsole;
    private RNRSteamAchievements _steamAchievements;
    private RNRMusicManager _soundManager;
    private RNRCameraEffectSettings _cameraEffectSettings;
    private RNRLocalization _localization;

    public static RNRPlayer Player { get { return (_instance != null) ? Find(ref _instance._player) : null; } }
    public static RNRUIManager UIManager { get { return (_instance != null) ? Find(ref _instance._uiManager) : null; } }
    public static RNRCameraController GameCamera { get { return (_instance != null) ? Find(ref _instance._gameCamera) : null; } }
    public static RNRDebugConsole DebugConsole { get { return (_instance != null) ? Find(ref _instance._debugConsole) : null; } }
    public static RNRSteamAchievements SteamAchievements { get { return (_instance != null) ? Find(ref _instance._steamAchievements) : null; } }

    public RNRMusicManager SoundManager { get { return Find(ref _soundManager); } }
    public RNRCameraEffectSettings CameraEffectSettings { get { return Find(ref _cameraEffectSettings); } }
    private static RNRLocalization Localization { get { return Find(ref _instance._localization); } }

    /// <summary>
    /// A destroyed object compares equal to null, so a stale reference is looked up again;
    /// aIsRefresh looks it up even when the cached one is still there.
    /// </summary>
    private static T Find<T>(ref T aCached, bool aIsRefresh = false) where T : Object
    {
        if (aIsRefresh || (Object)aCached == null)
        {
            aCached = FindObjectOfType(typeof(T)) as T;
        }
        return aCached;
    }

    private void Awake()
    {
        _instance = this;
    }

    private void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }

    /// <summary>
    /// Called by RNRLevelData right after it instantiates the game manager prefab: takes the new
    /// hub and looks up its singletons from the new hierarchy.
    /// </summary>
    public static void Initialize()
    {
        if (_instance == null)
        {
            _instance = (GlobalData)FindObjectOfType(typeof(GlobalData));
        }
        if (_instance == null)
        {
            return;
        }

        Find(ref _instance._player, true);
        Find(ref _instance._uiManager, true);
        Find(ref _instance._gameCamera, true);
        Find(ref _instance._debugConsole, true);
        Find(ref _instance._steamAchievements, true);
        Find(ref _instance._soundManager, true);
        Find(ref _instance._cameraEffectSettings, true);
        Find(ref _instance._localization, true);
        // Loads the strings and the saved language before any panel asks for a string.
        Localization.Initialize();
    }

    /// <summary>
    /// Destroys the whole persistent game manager hierarchy (player, UI, camera, panels), so the
    /// next scene's RNRLevelData builds a fresh one from its prefab. The save in play is kept.
    /// </summary>
    public static void ResetOrDestroy()
    {
        if (_instance != null)
        {
            Destroy(_instance.transform.root.gameObject);
        }
    }
    #endregion

    #region Save data
    // Static, so the save in play outlives the game manager when ResetOrDestroy replaces it.
    private static RNRGameSave _activeSaveData = null;

    public RNRGameSave ActiveSaveData
    {
        get { return _activeSaveData; }
    }

    public static RNRGameSave SaveData
    {
        get { return _activeSaveData; }
    }

    public static void SetCurrentSaveData(RNRGameSave aSaveData)
    {
        _activeSaveData = aSaveData;
    }

    /// <summary>
    /// The difficulty of the save in play; false when no save is loaded.
    /// </summary>
    public static bool IsHardMode
    {
        get { return _activeSaveData != null && _activeSaveData.IsHardMode; }
        set
        {
            if (_activeSaveData != null)
            {
                _activeSaveData.IsHardMode = value;
            }
        }
    }
    #endregion

    #region Input
    /// <summary>
    /// Without the mouse, the player aims with the target stick (twin-stick controls).
    /// </summary>
    public static bool IsTwinStickMode
    {
        get { return _instance != null && !_instance.IsMouseEnabled; }
    }

    /// <summary>
    /// Hooked to interaction updates (e.g. carrying a box) to keep the player standing still.
    /// </summary>
    public static void StopPlayerMovement()
    {
        if (Player != null)
        {
            Player.Move(Vector3.zero);
        }
    }
    #endregion

    #region Localization
    public static string GetLocalizedString(string aID)
    {
        return Localization.GetLocalizedString(aID);
    }

    public static EventsDelegatesAndEnums.GameLanguage GetGameLanguage()
    {
        return Localization.CurrentLanguage;
    }

    public static void SetGameLanguage(EventsDelegatesAndEnums.GameLanguage aLanguage)
    {
        Localization.SetLanguage(aLanguage);
    }

    /// <summary>
    /// Language indices start at 1 (English). The names come from the strings database, which is
    /// loaded first if no string has been asked for yet.
    /// </summary>
    public static string GetNativeLanguageName(int aLanguageIndex)
    {
        Localization.Initialize();
        return Localization.GetNativeLanguageName(aLanguageIndex);
    }
    #endregion

    #region Zones
    /// <summary>
    /// Null when no zone has that name.
    /// </summary>
    public static RNRZoneInfo GetZoneInfo(string aZoneName)
    {
        for (int i = 0; i < _instance.Zones.Count; i++)
        {
            RNRZoneInfo zone = _instance.Zones[i];
            if (zone.ZoneName == aZoneName)
            {
                return zone;
            }
        }
        return null;
    }

    private static bool IsZoneCorrupt(RNRZoneInfo aZone, RNRGameSave aSaveData)
    {
        return aSaveData != null && aZone.CorruptLevel != string.Empty && aSaveData.CorruptZones.Contains(aZone.ZoneName);
    }

    /// <summary>
    /// The scene to load for a zone: its corrupt scene once the save in play has corrupted it,
    /// otherwise its normal one. A name that is no zone is taken as a scene name.
    /// </summary>
    public static string GetLevelFileName(string aZoneName)
    {
        RNRZoneInfo zone = GetZoneInfo(aZoneName);
        if (zone == null)
        {
            return aZoneName;
        }
        return IsZoneCorrupt(zone, _activeSaveData) ? zone.CorruptLevel : zone.NormalLevel;
    }

    /// <summary>
    /// The localization ID of a zone's location name as the given save knows it (corrupt or not).
    /// </summary>
    public static string GetLocationNameID(string aZoneName, RNRGameSave aSaveData)
    {
        RNRZoneInfo zone = GetZoneInfo(aZoneName);
        if (zone == null)
        {
            return aZoneName;
        }
        if (IsZoneCorrupt(zone, aSaveData) && zone.CorruptLocationNameID != string.Empty)
        {
            return zone.CorruptLocationNameID;
        }
        return zone.LocationNameID;
    }
    #endregion

    #region Items and atlases
    /// <summary>
    /// A new copy of the item definition of that name from ItemData, set up and ready for an
    /// inventory; null when no item has that name. The copy is built like Unity clones serialized
    /// data: the item's constructor runs (hooking its own handlers) and the public non-delegate
    /// fields are copied, so inventories never share or change the definitions.
    /// </summary>
    public static RNRInventoryItem GetItem(string aItemName)
    {
        RNRInventoryItem definition = null;
        foreach (FieldInfo field in typeof(RNRItemData).GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            RNRInventoryItem item = field.GetValue(_instance.ItemData) as RNRInventoryItem;
            if (item != null && item.Name == aItemName)
            {
                definition = item;
                break;
            }
        }
        if (definition == null)
        {
            return null;
        }

        RNRInventoryItem copy = (RNRInventoryItem)Activator.CreateInstance(definition.GetType());
        foreach (FieldInfo field in definition.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (!field.IsNotSerialized && !typeof(Delegate).IsAssignableFrom(field.FieldType))
            {
                field.SetValue(copy, field.GetValue(definition));
            }
        }
        copy.SetupItemValues();
        return copy;
    }

    /// <summary>
    /// The first of Atlases that holds an image of that name, or null.
    /// </summary>
    public static exAtlas GetAtlasWithImage(string aImageName)
    {
        for (int i = 0; i < _instance.Atlases.Count; i++)
        {
            exAtlas atlas = _instance.Atlases[i];
            if (atlas != null && atlas.GetIndexByName(aImageName) >= 0)
            {
                return atlas;
            }
        }
        return null;
    }
    #endregion

    #region Music
    public static void SetupSceneMusic(AudioClip[] aClips)
    {
        _instance.SoundManager.SetAvailableClips(aClips);
    }

    public static void PlaySong(string aSongName, bool aIsFadeIn, bool aIsRestartSong)
    {
        _instance.SoundManager.SetCurrentMusic(aSongName, aIsFadeIn, aIsRestartSong);
    }
    #endregion

    #region Leg animations
    // [facing (ComplexDirection), leg direction relative to the target (CardinalDirection)]
    private static RNRLegAnimData[,] _legAnimTable = new RNRLegAnimData[8, 4];

    /// <summary>
    /// Builds the player's leg clip table from the walk and strafe clips of the five left-hand and
    /// vertical facings; the right-hand facings mirror the left-hand clips. The leg direction is the
    /// sector of the angle between target and movement (RNRHelper.GetRelativeCardinalDirection), or
    /// North with no target: East (toward the target) and North walk forward, West (away from it)
    /// walks backward, and South, which that unsigned angle never gives, strafes.
    /// </summary>
    public static void SetupLegAnimTable(string aNorthWalk, string aNorthStrafe, string aNorthWestWalk, string aNorthWestStrafe,
                                         string aWestWalk, string aWestStrafe, string aSouthWestWalk, string aSouthWestStrafe,
                                         string aSouthWalk, string aSouthStrafe)
    {
        SetLegAnims(EventsDelegatesAndEnums.ComplexDirection.North, aNorthWalk, aNorthStrafe, 1f);
        SetLegAnims(EventsDelegatesAndEnums.ComplexDirection.NorthWest, aNorthWestWalk, aNorthWestStrafe, 1f);
        SetLegAnims(EventsDelegatesAndEnums.ComplexDirection.West, aWestWalk, aWestStrafe, 1f);
        SetLegAnims(EventsDelegatesAndEnums.ComplexDirection.SouthWest, aSouthWestWalk, aSouthWestStrafe, 1f);
        SetLegAnims(EventsDelegatesAndEnums.ComplexDirection.South, aSouthWalk, aSouthStrafe, 1f);
        SetLegAnims(EventsDelegatesAndEnums.ComplexDirection.NorthEast, aNorthWestWalk, aNorthWestStrafe, -1f);
        SetLegAnims(EventsDelegatesAndEnums.ComplexDirection.East, aWestWalk, aWestStrafe, -1f);
        SetLegAnims(EventsDelegatesAndEnums.ComplexDirection.SouthEast, aSouthWestWalk, aSouthWestStrafe, -1f);
    }

    private static void SetLegAnims(EventsDelegatesAndEnums.ComplexDirection aFacing, string aWalk, string aStrafe, float aScaleX)
    {
        int facing = (int)aFacing;
        Vector2 scale = new Vector2(aScaleX, 1f);
        RNRLegAnimData walk = new RNRLegAnimData(aWalk, 1f, scale);
        _legAnimTable[facing, (int)EventsDelegatesAndEnums.CardinalDirection.North] = walk;
        _legAnimTable[facing, (int)EventsDelegatesAndEnums.CardinalDirection.East] = walk;
        _legAnimTable[facing, (int)EventsDelegatesAndEnums.CardinalDirection.West] = new RNRLegAnimData(aWalk, -1f, scale);
        _legAnimTable[facing, (int)EventsDelegatesAndEnums.CardinalDirection.South] = new RNRLegAnimData(aStrafe, 1f, scale);
    }

    public static RNRLegAnimData GetLegAnimation(EventsDelegatesAndEnums.ComplexDirection aFacing, EventsDelegatesAndEnums.CardinalDirection aLegDirection)
    {
        return _legAnimTable[(int)aFacing, (int)aLegDirection];
    }
    #endregion

    #region Particles
    public static void SpawnSpeedUpParticle(Transform aCenter)
    {
        SpawnParticle(_instance.SpeedUpParticle, aCenter);
    }

    public static void SpawnSlowDownParticle(Transform aCenter)
    {
        SpawnParticle(_instance.SlowDownParticle, aCenter);
    }

    /// <summary>
    /// The particle is parented to the center so it follows the character.
    /// </summary>
    private static void SpawnParticle(GameObject aPrefab, Transform aCenter)
    {
        if (aPrefab == null || aCenter == null)
        {
            return;
        }
        GameObject particle = (GameObject)Instantiate(aPrefab, aCenter.position, Quaternion.identity);
        particle.transform.parent = aCenter;
    }
    #endregion
}
