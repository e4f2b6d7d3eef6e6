using UnityEngine;

/// <summary>
/// Owns the GUI: the UI camera, the HUD parts and the full-screen fade. A fade moves the fade
/// plane's alpha toward its target at a speed in alpha per real second, so it also runs while the
/// game is paused, and raises DesiredFadeReached once in the frame the target is reached.
/// </summary>
public class RNRUIManager : MonoBehaviour
{
    public Camera Camera;

    /// <summary>
    /// Root of the in-game HUD, shown and hidden as a whole.
    /// </summary>
    public GameObject HUD;
    public RNRPlayerVitalBar VitalBar;
    public RNRInventoryUI InventoryUI;
    public RNRStatusEffectsUI StatusEffectsUI;
    public RNRBossHealthBar BossHealthBar;
    public RNRHealthBarUIManager HealthBarManager;
    public RNRMinimapUI Minimap;
    public RNRPlayerEscapeUI EscapeUI;

    /// <summary>
    /// Full-screen quad under the UI camera whose material colour (_Color) is the fade colour.
    /// </summary>
    public GameObject FadePlane;
    public float DefaultFadeSpeed = 2.0f;
    /// <summary>
    /// Distances of the fade plane from the UI camera: a GUI fade covers every menu panel (the
    /// input handler stacks them from 450 toward the camera), a world fade stays behind the first.
    /// </summary>
    public float GUIFadeDistance = 1.0f;
    public float WorldFadeDistance = 475.0f;

    public event EventsDelegatesAndEnums.NotifyHandler DesiredFadeReached;

    // Scenes start black and fade in.
    private float _fadeAlpha = 1.0f;
    private float _desiredAlpha = 1.0f;
    private float _fadeSpeed = 2.0f;
    private Color _fadeColor = Color.black;
    private bool _isFading = false;
    private float _lastRealTime;

    public bool IsHUDActive
    {
        get { return HUD.activeSelf; }
    }

    private void Awake()
    {
        _lastRealTime = Time.realtimeSinceStartup;
        ApplyFadeColor();
    }

    private void Update()
    {
        float deltaTime = Time.realtimeSinceStartup - _lastRealTime;
        _lastRealTime = Time.realtimeSinceStartup;

        if (!_isFading)
        {
            return;
        }

        float step = _fadeSpeed * deltaTime;
        if (Mathf.Abs(_desiredAlpha - _fadeAlpha) <= step)
        {
            _fadeAlpha = _desiredAlpha;
        }
        else
        {
            _fadeAlpha += Mathf.Sign(_desiredAlpha - _fadeAlpha) * step;
        }
        ApplyFadeColor();

        if (_fadeAlpha == _desiredAlpha)
        {
            // Cleared before the event, so a handler may start the next fade.
            _isFading = false;
            if (DesiredFadeReached != null)
            {
                DesiredFadeReached();
            }
        }
    }

    #region Fading
    public void BeginFade(Color aFadeColor, float aOpacity, bool aIsFadeGUI)
    {
        BeginFade(aFadeColor, aOpacity, aIsFadeGUI, DefaultFadeSpeed);
    }

    /// <summary>
    /// The event is raised from Update, never from here, even when the alpha is already there.
    /// </summary>
    public void BeginFade(Color aFadeColor, float aOpacity, bool aIsFadeGUI, float aFadeSpeed)
    {
        _fadeColor = aFadeColor;
        _desiredAlpha = Mathf.Clamp01(aOpacity);
        _fadeSpeed = aFadeSpeed;
        _isFading = true;

        if (FadePlane != null)
        {
            Vector3 position = FadePlane.transform.localPosition;
            position.z = aIsFadeGUI ? GUIFadeDistance : WorldFadeDistance;
            FadePlane.transform.localPosition = position;
        }
        ApplyFadeColor();
    }

    /// <summary>
    /// Clears the screen at once, so the next fade starts from transparent.
    /// </summary>
    public void ResetFadeAlpha()
    {
        _fadeAlpha = 0.0f;
        ApplyFadeColor();
    }

    private void ApplyFadeColor()
    {
        if (FadePlane != null)
        {
            FadePlane.renderer.material.SetColor("_Color", new Color(_fadeColor.r, _fadeColor.g, _fadeColor.b, _fadeAlpha));
        }
    }
    #endregion

    #region GUI
    /// <summary>
    /// Keeps the GUI pixel-perfect for the current screen: one world unit of the UI camera is one
    /// pixel, and the fade plane (a unit quad) covers the whole screen.
    /// </summary>
    public void ResizeGUI()
    {
        Camera.orthographicSize = Screen.height * 0.5f;
        if (FadePlane != null)
        {
            FadePlane.transform.localScale = new Vector3(Screen.width, Screen.height, 1.0f);
        }
    }

    public void ShowHUD()
    {
        HUD.SetActive(true);
    }

    public void HideHUD()
    {
        HUD.SetActive(false);
    }
    #endregion

    #region HUD events
    /// <summary>
    /// Hooks the vital bar and the inventory HUD to the player's health, mana and inventory events,
    /// then brings them up to date, since the player loads its save before calling this.
    /// </summary>
    public void SetupHUDEvents(RNRPlayer aPlayer)
    {
        aPlayer.HealthComponent.DamageTaken += VitalBar.UpdateHealthBar;
        aPlayer.HealthComponent.DamageTaken += VitalBar.FlashHPBar;
        aPlayer.HealthComponent.DamageHealed += VitalBar.UpdateHealthBar;
        aPlayer.HealthComponent.MaxHealthChanged += VitalBar.ResizeVitalBar;
        aPlayer.ManaSpent += VitalBar.HardSetManaFill;
        aPlayer.ManaSpent += VitalBar.FlashManaBar;
        aPlayer.ManaHealed += VitalBar.UpdateManaBar;
        aPlayer.MaxManaChanged += VitalBar.ResizeVitalBar;

        aPlayer.Inventory.SlotASelected += InventoryUI.SetSlotAIcon;
        aPlayer.Inventory.SlotBSelected += InventoryUI.SetSlotBIcon;
        aPlayer.Inventory.ItemCountChanged += InventoryUI.UpdateItemCounts;
        aPlayer.Inventory.HotKeyAssigned += InventoryUI.UpdateHotkeyIcon;
        aPlayer.Inventory.SoulCountChanged += InventoryUI.SetSoulCount;
        aPlayer.Inventory.KeyCountChanged += InventoryUI.UpdateSOTIAndKeysLabel;
        aPlayer.Inventory.SOTICountChanged += InventoryUI.UpdateSOTIAndKeysLabel;

        VitalBar.InitializeHealthBar();
        InventoryUI.SetSlotAIcon(aPlayer.Inventory.SlotAItem);
        InventoryUI.SetSlotBIcon(aPlayer.Inventory.SlotBItem);
        InventoryUI.UpdateHotkeyIcons();
    }

    public void RemoveHUDEvents(RNRPlayer aPlayer)
    {
        aPlayer.HealthComponent.DamageTaken -= VitalBar.UpdateHealthBar;
        aPlayer.HealthComponent.DamageTaken -= VitalBar.FlashHPBar;
        aPlayer.HealthComponent.DamageHealed -= VitalBar.UpdateHealthBar;
        aPlayer.HealthComponent.MaxHealthChanged -= VitalBar.ResizeVitalBar;
        aPlayer.ManaSpent -= VitalBar.HardSetManaFill;
        aPlayer.ManaSpent -= VitalBar.FlashManaBar;
        aPlayer.ManaHealed -= VitalBar.UpdateManaBar;
        aPlayer.MaxManaChanged -= VitalBar.ResizeVitalBar;

        aPlayer.Inventory.SlotASelected -= InventoryUI.SetSlotAIcon;
        aPlayer.Inventory.SlotBSelected -= InventoryUI.SetSlotBIcon;
        aPlayer.Inventory.ItemCountChanged -= InventoryUI.UpdateItemCounts;
        aPlayer.Inventory.HotKeyAssigned -= InventoryUI.UpdateHotkeyIcon;
        aPlayer.Inventory.SoulCountChanged -= InventoryUI.SetSoulCount;
        aPlayer.Inventory.KeyCountChanged -= InventoryUI.UpdateSOTIAndKeysLabel;
        aPlayer.Inventory.SOTICountChanged -= InventoryUI.UpdateSOTIAndKeysLabel;
    }
    #endregion
}
