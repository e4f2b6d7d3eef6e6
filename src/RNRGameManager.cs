/*
 * Runs scene changes, pausing, input blocking and the stack of menu panels through one static
 * instance that Awake sets. A faded zone change runs in two steps: LoadLevel records the zone
 * names, blocks input, fades to black and raises _isLevelTransition. When the UIManager reports
 * that its fade has reached its target, DetermineLevelTransition does the cleanup in
 * PrepZoneChange, clears the panels and loads the scene. Each Open method calls BeginPanelOpen
 * (except OpenTransactionPanel and the dungeon branch of OpenMapMenu), then creates the panel from
 * a prefab and pushes it onto InputHandler. Every static member reads _instance, so none can run
 * before Awake.
 */
using UnityEngine;
using System.Collections.Generic;

public class RNRGameManager : MonoBehaviour {
    //==========================
    // SINGLETON INSTANCE
    //==========================
    private static RNRGameManager _instance = null;
    /// <summary>
    /// Reads straight through to InputHandler. Like the other static accessors, this throws a
    /// NullReferenceException if no instance has run Awake yet.
    /// </summary>
    public static bool IsAllowInput { get { return _instance.InputHandler.IsAllowInput; } }

    /// <summary>
    /// Holds the panel stack and the input flag that this class reads and writes. Nothing here
    /// assigns it, so it must be set before any menu or input call.
    /// </summary>
    public RNRInputHandler InputHandler = null;

    public float PauseTimeScale;
    public float PauseFadeOpacity = 0.5f;
    public float ConversationFadeOpacity = 0.5f;
    public float ShopFadeOpacity = 0.5f;
    /// <summary>
    /// LoadLevel and LoadLevelImmediate move the current zone into this field before they store the
    /// new one.
    /// </summary>
    public string _previousZoneName = string.Empty;
    public string _currentZoneName = string.Empty;
    /// <summary>
    /// The exit name from the last LoadLevel or LoadLevelImmediate call, exposed as LastExitTaken.
    /// The other reload methods leave it unchanged.
    /// </summary>
    private string _lastExit = string.Empty;

    /// <summary>
    /// Only LoadLevel sets this, and DetermineLevelTransition clears it. Fades started any other
    /// way reach their target without loading a scene.
    /// </summary>
    private bool _isLevelTransition = false;
    /// <summary>
    /// True from the start of ReloadZoneFromBlackout until its async load finishes.
    /// </summary>
    private bool _isReloadingZone = false;
    /// <summary>
    /// BeginPanelOpen increments this and nothing here decrements it.
    /// </summary>
    private int _panelsOpened = 0;
    public static string PreviousZoneName { get { return _instance._previousZoneName; } set { _instance._previousZoneName = value; } }
    public static string CurrentZoneName { get { return _instance._currentZoneName; } set { _instance._currentZoneName = value; } }
    public static string LastExitTaken { get { return _instance._lastExit; } }
    public static RNRGameManager Instance { get { return _instance; } }
    public static bool IsLevelTransition { get { return _instance._isLevelTransition; } }

    public static bool IsReloadingZone { get { return _instance._isReloadingZone; } }
    public static void SetCurrentZoneName (string aName) { _instance._currentZoneName = aName; }

    /// <summary>
    /// A pause is inferred only from timeScale being 0. Any other code that sets timeScale to 0
    /// also counts as paused.
    /// </summary>
    public static bool IsGamePaused { get { return Time.timeScale == 0; } }
    /// <summary>
    /// ActivePanels is treated as a stack whose last element is the top panel. For example, with
    /// three panels open this returns index 2, and with none open it returns null.
    /// </summary>
    public static RNRMenuPanel ActiveMenuPanel { get { return (_instance.InputHandler.ActivePanels.Count > 0) ? _instance.InputHandler.ActivePanels[_instance.InputHandler.ActivePanels.Count-1] : null; } }
    public static List<RNRMenuPanel> OpenMenuPanels { get { return _instance.InputHandler.ActivePanels; } }

    public static void PauseGame() { Time.timeScale = 0; }
    /// <summary>
    /// Also turns back on the health bars that BeginPanelOpen turned off. CloseMenu only restores
    /// timeScale and leaves them off.
    /// </summary>
    public static void ResumeGame() { Time.timeScale = 1; GlobalData.UIManager.HealthBarManager.EnableHealthBars(); }

    //------------------------
    // AWAKE
    //------------------------
    void Awake () {
        // Each Awake overwrites the static reference, so the instance that woke most recently
        // serves all static calls.
        _instance = this;
    }

    //------------------------
    // START
    //------------------------
    void Start () {
        // The handler runs every time any fade reaches its target. The _isLevelTransition flag
        // decides whether that fade should load a scene.
        GlobalData.UIManager.DesiredFadeReached += DetermineLevelTransition;
        // Keeps this object, its zone names and its coroutines alive across the LoadLevel calls
        // below.
        DontDestroyOnLoad(this);
        // A game manager made by the main menu scene opens the main menu.
        if (Application.loadedLevelName.Contains("MainMenu")) { OpenMainMenu(); }
    }

    //------------------------
    // DETERMINE LEVEL TRANSITION
    //------------------------
    void DetermineLevelTransition () {
        // PrepZoneChange must run while the old scene is still loaded, because it saves that
        // scene's state and autosaves. The flag is cleared before the load, so the fade that
        // follows in the new scene does not start a second load.
        if (_isLevelTransition) {
            PrepZoneChange();
            InputHandler.ClearActivePanels();
            if (GlobalData.Player != null) GlobalData.Player.Inventory.ClearEssenceBuffs();
            _isLevelTransition = false;
            // Zone names are mapped to scene files by GlobalData.GetLevelFileName and are not
            // loaded directly.
            Application.LoadLevel(GlobalData.GetLevelFileName(_currentZoneName));
        }
    }

    //------------------------
    // RETURN TO GAMEPLAY
    //------------------------
    private void ReturnToGameplay () {
        Time.timeScale = 1;
    }
    public static void CloseMenu () { _instance.ReturnToGameplay(); }

    public static void PreventInput () {
        // Input blocking is a single flag, not a counter. Repeated PreventInput calls change
        // nothing, and one ResumeInput undoes all of them.
        if (!_instance.InputHandler.IsAllowInput) { return; }
        _instance.InputHandler.IsAllowInput = false;
    }

    public static void ResumeInput () {
        if (_instance.InputHandler.IsAllowInput) { return; }
        _instance.InputHandler.IsAllowInput = true;
    }

    //------------------------
    // LOAD GAME
    //------------------------
    public static void LoadGame (RNRGameSave aSaveData) {
        // The save becomes the active save data before the level load begins. The zone-name fields
        // are then set from the save before LoadLevel shifts them.
        GlobalData.SetCurrentSaveData(aSaveData);
        _instance._previousZoneName = aSaveData.PreviousZoneName;
        _instance._currentZoneName = aSaveData.CurrentZoneName;

        LoadLevel(aSaveData.CurrentZoneName, aSaveData.LastExit);
    }


    public static void LoadLastSave () {
        // The save's previous zone is placed in current first, because LoadLevel copies current
        // into previous. For example, with a save holding previous A and current B, the result is
        // previous A, current B, and B is the zone that loads.
        _instance._currentZoneName = GlobalData.Instance.ActiveSaveData.PreviousZoneName;
        LoadLevel(GlobalData.Instance.ActiveSaveData.CurrentZoneName, GlobalData.Instance.ActiveSaveData.LastExit);
    }

    //------------------------
    // BEGIN FADE
    //------------------------
    public static void BeginFade (Color aFadeColor, float aOpacity, bool aIsFadeGUI, float aFadeSpeed) {
        GlobalData.UIManager.BeginFade(aFadeColor, aOpacity, aIsFadeGUI, aFadeSpeed);
    }
    /// <summary>
    /// Same as the overload above but passes no fade speed to UIManager.
    /// </summary>
    public static void BeginFade (Color aFadeColor, float aOpacity, bool aIsFadeGUI) {
        GlobalData.UIManager.BeginFade(aFadeColor, aOpacity, aIsFadeGUI);
    }

    //------------------------
    // LOAD LEVEL
    //------------------------
    public static void LoadLevel (string aLevelName, string aExitName) {
        // Nothing loads here. The scene loads once the full-opacity black fade reaches its target
        // and DetermineLevelTransition runs. Input stays blocked after the load, and no code here
        // resumes it.
        _instance._previousZoneName = _instance._currentZoneName;
        _instance._currentZoneName = aLevelName;
        _instance._lastExit = aExitName;
        PreventInput();
        GlobalData.UIManager.BeginFade(Color.black, 1.0f, true);
        _instance._isLevelTransition = true;
        GlobalData.Instance.SoundManager.FadeOutMusic();
    }

    //------------------------
    // RELOAD CURRENT ZONE
    //------------------------
    public static void ReloadCurrentZone () {
        // Autosaves through PrepZoneChange, then reloads the scene by its loaded name rather than
        // by zone name. The fade toward opacity 0 reveals the new scene, and because
        // _isLevelTransition is false, reaching that fade does not trigger another load.
        PrepZoneChange();

        Application.LoadLevel(Application.loadedLevelName);
        GlobalData.UIManager.BeginFade(Color.black, 0.0f, true);
    }
    /// <summary>
    /// Does the same cleanup as PrepZoneChange, including reviving a dead player, but skips the
    /// autosave.
    /// </summary>
    public static void ReloadBossZone () {
        GlobalData.UIManager.BossHealthBar.SetBoss(null);
        GlobalData.UIManager.StatusEffectsUI.ClearStatusIcons();
        GlobalData.UIManager.Minimap.ResetMinimapOn();
        if (RNRLevelData.ActiveLevelData != null) { RNRLevelData.ActiveLevelData.SaveSceneState(); }
        RNRVampireSuckBehavior.ResetAttachedBunnyCount();
        if (GlobalData.Player != null && GlobalData.Player.Health <= 0) {
            GlobalData.Player.HealDamage(GlobalData.Player.MaxHealth);
        }

        Application.LoadLevel(Application.loadedLevelName);
        GlobalData.UIManager.BeginFade(Color.black, 0.0f, true);
    }

    /// <summary>
    /// Waits one frame end, then keeps waiting each frame while the PS4 save system reports busy.
    /// After one more frame it starts an async reload of the loaded scene, but only if no level
    /// load is already in progress.
    /// </summary>
    System.Collections.IEnumerator ReloadZoneAfterSaveComplete () {
        yield return new WaitForEndOfFrame();

        while (Sony.PS4.SavedGame.SaveLoad.IsBusy) { yield return new WaitForEndOfFrame(); }

        yield return new WaitForEndOfFrame();
        if (!Application.isLoadingLevel) {
            Application.LoadLevelAsync(Application.loadedLevelName);
        }
    }

    //------------------------
    // LOAD LEVEL
    //------------------------
    public static void LoadLevelImmediate (string aZoneName, string aExitName) {
        // Does the same zone bookkeeping as LoadLevel, but loads at once. There is no fade, no
        // input block, no music fade-out and no panel clearing.
        _instance._previousZoneName = _instance._currentZoneName;
        _instance._currentZoneName = aZoneName;
        _instance._lastExit = aExitName;
        PrepZoneChange();
        Application.LoadLevel(GlobalData.GetLevelFileName(aZoneName));
    }

    //------------------------
    // PREP ZONE CHANGE
    //------------------------
    private static void PrepZoneChange () {
        // Resets the boss bar, status icons and minimap, and saves the active scene's state. A
        // dead player is healed to MaxHealth before AutoSaveGame. When there is no player, both
        // the heal and the autosave are skipped.
        GlobalData.UIManager.BossHealthBar.SetBoss(null);
        GlobalData.UIManager.StatusEffectsUI.ClearStatusIcons();
        GlobalData.UIManager.Minimap.ResetMinimapOn();
        if (RNRLevelData.ActiveLevelData != null) { RNRLevelData.ActiveLevelData.SaveSceneState(); }
        RNRVampireSuckBehavior.ResetAttachedBunnyCount();
        if (GlobalData.Player != null) {
            if (GlobalData.Player.Health <= 0) {
                GlobalData.Player.HealDamage(GlobalData.Player.MaxHealth);
            }
            RNRSaveDataHandler.AutoSaveGame();
        }
    }

    //------------------------
    // RELOAD ZONE FROM BLACKOUT
    //------------------------
    public static void ReloadZoneFromBlackout () {
        // The flag is raised before cleanup and lowered by ProcessBlackoutReload. Unlike
        // PrepZoneChange, this path neither saves scene state nor autosaves.
        _instance._isReloadingZone = true;
        GlobalData.UIManager.BossHealthBar.SetBoss(null);
        GlobalData.UIManager.StatusEffectsUI.ClearStatusIcons();
        GlobalData.UIManager.Minimap.ResetMinimapOn();
        RNRVampireSuckBehavior.ResetAttachedBunnyCount();

        print("Processing LevelLoad From BlackOut");
        // The coroutine is started by its string name, so renaming ProcessBlackoutReload breaks
        // this call without any compile error.
        _instance.StartCoroutine("ProcessBlackoutReload");
    }

    System.Collections.IEnumerator ProcessBlackoutReload () {
        AsyncOperation levelLoad = Application.LoadLevelAsync(Application.loadedLevelName);
        // Yielding the AsyncOperation resumes the coroutine only after the new scene has loaded.
        yield return levelLoad;
        _instance._isReloadingZone = false;
    }

    //===============================
    // INTERFACE
    //===============================
    public static void SetupHUDEvents (RNRPlayer aPlayer) {
        GlobalData.UIManager.SetupHUDEvents(aPlayer);
    }

    public static void RemoveHUDEvents (RNRPlayer aPlayer) {
        GlobalData.UIManager.RemoveHUDEvents(aPlayer);
    }

    public static void SetBossHUD (RNRHealthComponent aHealth) {
        GlobalData.UIManager.BossHealthBar.SetBoss(aHealth);
    }

    /// <summary>
    /// Ends any interaction or slot item use the player has going before the panel takes input.
    /// Outside the main menu, the game is paused only when asked; for example, a pause menu sets
    /// timeScale to 0, while a settings panel leaves it as it is. Inside the main menu scene,
    /// timeScale is forced back to 1. Health bars are turned off in every case.
    /// </summary>
    private void BeginPanelOpen (bool aIsPauseGame) {
        _panelsOpened++;
        RNRPlayer player = GlobalData.Player;
        if (player != null) {
            if (player.IsInteracting) { player.EndInteraction(); }
            if (player.Inventory.IsSlotAUse) { player.Inventory.EndSlotAItem(); }
            if (player.Inventory.IsSlotBUse) { player.Inventory.EndSlotBItem(); }
        }

        if (!Application.loadedLevelName.Contains("MainMenu") && aIsPauseGame) {
            PauseGame();
        }
        else if (Application.loadedLevelName.Contains("MainMenu") && Time.timeScale != 1) {
            Time.timeScale = 1; // MainMenu shouldn't be affected by game's TimeScale
        }

        GlobalData.UIManager.HealthBarManager.DisableHealthBars();
    }

    public static void RemoveTopPanel () {
        _instance.InputHandler.RemoveTopPanel();
    }
    //------------------------
    // MENU PANELS
    //------------------------
    public static void OpenMainMenu () {
        _instance.BeginPanelOpen(false);
        _instance.AddMenuPanel(CreateMenuPanel(GlobalData.Instance.MainMenuPanel));
    }
    public static void OpenNewGameMenu (int aSlot) {
        _instance.BeginPanelOpen(false);
        // The "as" cast gives null if the prefab's panel is not this subtype, and the next line
        // would then throw.
        RNRNewGameMenuPanel panel = CreateMenuPanel(GlobalData.Instance.NewGamePanel) as RNRNewGameMenuPanel;
        panel.Slot = aSlot;
        _instance.AddMenuPanel(panel);
    }
    public static void OpenPauseMenu () {
        _instance.BeginPanelOpen(true);
        _instance.AddMenuPanel(CreateMenuPanel(GlobalData.Instance.PauseMenuPanel));
    }
    public static void OpenInventoryMenu (string aFirstSelectedItem) {
        _instance.BeginPanelOpen(true);
        RNRInventoryPanel panel = CreateMenuPanel(GlobalData.Instance.InventoryPanel) as RNRInventoryPanel;
        // An empty string leaves the panel's own default selection in place.
        if (aFirstSelectedItem != string.Empty) { panel.FirstItemSelected = aFirstSelectedItem; }
        _instance.AddMenuPanel(panel);
    }
    public static void OpenMapMenu (string aFirstSelectedItem) {
        // In dungeons this only toggles the minimap: no panel is pushed and the game is not
        // paused. ActiveLevelData must not be null here.
        if (RNRLevelData.ActiveLevelData.IsDungeon) {
            GlobalData.UIManager.Minimap.ToggleMinimap();
        }
        else {
            _instance.BeginPanelOpen(true);
            RNRWorldMapPanel panel = CreateMenuPanel(GlobalData.Instance.WorldMapPanel) as RNRWorldMapPanel;
            if (aFirstSelectedItem != string.Empty) { panel.FirstItemSelected = aFirstSelectedItem; }
            _instance.AddMenuPanel(panel);
        }
    }
    public static void OpenDialogPrompt (string aImage, string aTextID, GameObject aTarget, string aMessage) {
        _instance.BeginPanelOpen(true);
        RNRDialogPrompt panel = CreateMenuPanel(GlobalData.Instance.PopupDialogPanel) as RNRDialogPrompt;
        panel.SetupPrompt(aImage, aTextID, aTarget, aMessage);
        _instance.AddMenuPanel(panel);
    }
    public static void OpenDialogPrompt (string aImage, string aTextID, GameObject aTarget, string aMessage, string aNoMessage) {
        _instance.BeginPanelOpen(true);
        RNRDialogPrompt panel = CreateMenuPanel(GlobalData.Instance.PopupDialogPanel) as RNRDialogPrompt;
        panel.SetupPrompt(aImage, aTextID, aTarget, aMessage, aNoMessage);
        _instance.AddMenuPanel(panel);
    }
    public static void OpenPurchaseDialogPrompt (string aImage, string aTextID, GameObject aTarget, string aMessage) {
        _instance.BeginPanelOpen(true);
        RNRDialogPrompt panel = CreateMenuPanel(GlobalData.Instance.PopupDialogPanel) as RNRDialogPrompt;
        panel.SetupPrompt(aImage, aTextID, aTarget, aMessage);
        _instance.AddMenuPanel(panel);
    }
    public static void OpenConversationPanel (RNRConversation aConversation) {
        _instance.BeginPanelOpen(true);
        RNRConversationPanel panel = CreateMenuPanel(GlobalData.Instance.ConversationPanel) as RNRConversationPanel;
        panel.SetConveration(aConversation);
        _instance.AddMenuPanel(panel);
    }
    public static void OpenShopPanel (RNRMerchant aMerchant, bool aIsOpenBuyTab) {
        _instance.BeginPanelOpen(true);
        RNRShopPanel panel = CreateMenuPanel(GlobalData.Instance.ShopPanel) as RNRShopPanel;
        panel.OpenShop(aMerchant, aIsOpenBuyTab);
        _instance.AddMenuPanel(panel);
    }
    public static void OpenTransactionPanel (string aItem, string aItemDisplayName, int aSellCost, int aMinCount, int aMaxCount, bool aIsBuyTransaction, bool aIsBabaYaga) {
        // Skips BeginPanelOpen, so timeScale, the health bars, the player's actions and the panel
        // counter stay as they are when it opens.
        RNRTransactionPanel panel = CreateMenuPanel(GlobalData.Instance.TransactionPanel) as RNRTransactionPanel;
        panel.SetupTransactionPanel(aItem, aItemDisplayName, aSellCost, aMinCount, aMaxCount, aIsBuyTransaction, aIsBabaYaga);
        _instance.AddMenuPanel(panel);
    }
    public static void OpenUpgradePanel () {
        _instance.BeginPanelOpen(true);
        _instance.AddMenuPanel(CreateMenuPanel(GlobalData.Instance.UpgradePanel));
    }
    public static void OpenUpgradeTransactionPanel (string aItemName, bool aIsPrimaryUpgrade, int aSOTICost, int aSoulCost, float aCloseDelay) {
        _instance.BeginPanelOpen(true);
        RNRUpgradeTransactionPanel panel = CreateMenuPanel(GlobalData.Instance.UpgradeTransactionPanel) as RNRUpgradeTransactionPanel;
        panel.BeginTransaction(aItemName, aIsPrimaryUpgrade, aSOTICost, aSoulCost, aCloseDelay);
        _instance.AddMenuPanel(panel);
    }
    public static void OpenSaveSlotPanel () {
        _instance.BeginPanelOpen(false);
        _instance.AddMenuPanel(CreateMenuPanel(GlobalData.Instance.SaveSlotPanel));
    }
    public static void OpenSettingsMenu () {
        _instance.BeginPanelOpen(false);
        _instance.AddMenuPanel(CreateMenuPanel(GlobalData.Instance.SettingsPanel));
    }
    public static void OpenAudioOptionsPanel () {
        _instance.BeginPanelOpen(false);
        _instance.AddMenuPanel(CreateMenuPanel(GlobalData.Instance.OptionsPanelAudio));
    }
    public static void OpenVideoOptionsPanel () {
        _instance.BeginPanelOpen(false);
        _instance.AddMenuPanel(CreateMenuPanel(GlobalData.Instance.OptionsPanelVideo));
    }
    public static void OpenGameplayOptionsPanel () {
        _instance.BeginPanelOpen(false);
        _instance.AddMenuPanel(CreateMenuPanel(GlobalData.Instance.OptionsPanelGameplay));
    }
    public static void OpenControlsOptionsPanel () {
        _instance.BeginPanelOpen(false);
        _instance.AddMenuPanel(CreateMenuPanel(GlobalData.Instance.OptionsPanelControls));
    }
    public static void OpenKeybindsOptionsPanel () {
        _instance.BeginPanelOpen(false);
        _instance.AddMenuPanel(CreateMenuPanel(GlobalData.Instance.OptionsPanelKeybinds));
    }
    public static void OpenDonationPanel (int aMinDonation, int aMaxDonation, string aPromptTextID, GameObject aConfirmReceiver, string aConfirmMessage) {
        _instance.BeginPanelOpen(true);
        RNRDonationPanel panel = CreateMenuPanel(GlobalData.Instance.DonationPanel) as RNRDonationPanel;
        panel.SetupDonationPanel(aMinDonation, aMaxDonation, aPromptTextID, aConfirmReceiver, aConfirmMessage);
        _instance.AddMenuPanel(panel);
    }
    //-----------------------------
    // CREATING MENU PANELS
    //-----------------------------
    private static RNRMenuPanel CreateMenuPanel (GameObject aPrefab) {
        // Instantiate returns Object, so the result is cast. GetComponent returns null when the
        // prefab has no RNRMenuPanel.
        GameObject obj = (Instantiate(aPrefab) as GameObject);
        return obj.GetComponent<RNRMenuPanel>();
    }

    private void AddMenuPanel (RNRMenuPanel aPanel) {
        // Callers run BeginPanelOpen before this push, so the player's actions are ended and the
        // pause is applied before the new panel becomes ActiveMenuPanel.
        InputHandler.AddMenuPanel(aPanel);
    }
}
