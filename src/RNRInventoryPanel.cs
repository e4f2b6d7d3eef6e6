/*
 * Inventory screen that shows the gear the player owns, with an icon and tooltip for the selected
 * entry. It lets the player equip slot items, bind them to hotkeys and switch to the map.
 * InitializePanel wires menu item events. Selecting an item sets a target position that Update
 * eases the SelectionIndicator toward. Pressing interact enters a hotkey mode that locks menu
 * navigation, dims the other items and redirects left, right, confirm and cancel to choosing one
 * of ten hotkey buttons. EndHotkeySelection restores the selection and the colours.
 */
using UnityEngine;

public class RNRInventoryPanel : RNRMenuPanel
{
    public Transform SelectionIndicator = null;
    public exSprite HighlightIcon = null;
    public RNRSpriteFontLayout HighlightLabel = null;
    public exSprite Amulet = null;
    public exSprite ItemBag = null;
    public exSprite DeadFinger = null;
    public exSprite GodEye = null;
    public exSprite Tattoo = null;
    public exSprite VampiricRing = null;

    /// <summary>
    /// Distance the indicator is moved along negative z when it sits over a hotkey button.
    /// </summary>
    public float HotkeySelectionOffset = 10.0f;
    /// <summary>
    /// Update eases the indicator's scale toward one of these two values, depending on the mode.
    /// </summary>
    public float IndicatorScaleNormal = 1.0f;
    public float IndicatorScaleHotkey = 0.5f;
    /// <summary>
    /// Multiplied by the unscaled frame time to give the lerp fraction in Update.
    /// </summary>
    public float IndicatorSpeed = 1.0f;

    public string NoItemTooltipID = string.Empty;
    /// <summary>
    /// Level property in the save data that makes the amulet slot show the purple amulet when
    /// neither coloured amulet is owned.
    /// </summary>
    public string NullAmuletSaveProperty = "NullAmulet";
    public string GreenAmuletTooltipID = string.Empty;
    public string RedAmuletTooltipID = string.Empty;
    public string NullAmuletTooltipID = string.Empty;
    public string ItemBagTooltipID = string.Empty;
    public string DeadFingerTooltipID = string.Empty;
    public string GodEyeTooltipID = string.Empty;
    public string TatooTooltipID = string.Empty;
    public string VampiricRingTooltipID = string.Empty;

    /// <summary>
    /// Name of the item to bind while hotkey mode is active.
    /// </summary>
    private string _hotkeySelect = string.Empty;
    /// <summary>
    /// Set on every deselect and when hotkey mode begins. It is used to route the toggles back and
    /// to restore the selection afterwards.
    /// </summary>
    private RNRMenuItem _lastSelectedItem = null;
    private bool _isHotkeySelection = false;
    /// <summary>
    /// Index into HotKeyButtons. It is not reset between hotkey sessions, so the last button chosen
    /// is reused.
    /// </summary>
    private int _hotkeyIndex = 0;
    private Vector3 _indicatorPosition = Vector3.zero;
    private Vector3 _indicatorScale = Vector3.one;

    public bool IsHotkeySelection
    {
        get
        {
            return _isHotkeySelection;
        }
    }


    protected override void InitializePanel()
    {
        RNRInventory inventory = GlobalData.Player.Inventory;
        // Every item gets the select and deselect handlers, but only items with an INVSlot are
        // filled from the inventory and equip on click.
        for (int i = 0; i < MenuItems.Count; ++i)
        {
            RNRMenuItem menuItem = MenuItems[i];
            INVSlot slot = MenuItems[i].GetComponent<INVSlot>();
            if (slot != null)
            {
                RNRInventoryItem item = inventory.GetItem(slot.ItemName);
                slot.InitializeSlot(item);
                menuItem.Clicked += EquipItem;
            }
            menuItem.Deselected += LogLastSelectedItem;
            menuItem.Selected += HighlightItem;
        }
        RNRMenuItem toggleRight = GetMenuItem("Toggle Right");
        toggleRight.Selected += DisableItemHighlight;
        toggleRight.Clicked += OpenMap;
        RNRMenuItem toggleLeft = GetMenuItem("Toggle Left");
        toggleLeft.Selected += DisableItemHighlight;
        toggleLeft.Clicked += OpenMap;
        if (GlobalData.Player.HasGreenAmulet || GlobalData.Player.HasRedAmulet)
        {
            // With a coloured amulet the sprite keeps its configured image; ShowAmuletTooltip
            // picks the tooltip later.
            Amulet.enabled = true;
        }
        else if (GlobalData.Instance.ActiveSaveData.LevelProperties.Contains(NullAmuletSaveProperty))
        {
            // Swaps in the purple sprite and leaves the enabled flag as it was.
            Amulet.SetSprite(Amulet.atlas, Amulet.atlas.GetIndexByName("INV_AmuletPurple"), false);
            Amulet.Commit();
        }
        else
        {
            Amulet.enabled = false;
        }
        ItemBag.enabled = GlobalData.Player.HasItemBag;
        DeadFinger.enabled = GlobalData.Player.HasDeadFinger;
        GodEye.enabled = GlobalData.Player.HasGodEye;
        Tattoo.enabled = GlobalData.Player.HasTattoo;
        VampiricRing.enabled = GlobalData.Player.HasVampiricRing;
        // These handlers are added after HighlightItem was hooked to every item, so they run after
        // it. Each one overwrites its label and icon and hides the indicator.
        GetMenuItem("Amulet").Selected += ShowAmuletTooltip;
        GetMenuItem("Item Bag").Selected += ShowItemBagTooltip;
        GetMenuItem("Dead Finger").Selected += ShowDeadFingerTooltip;
        GetMenuItem("God Eye").Selected += ShowGodEyeTooltip;
        GetMenuItem("Tattoo").Selected += ShowTattooTooltip;
        GetMenuItem("Vampiric Ring").Selected += ShowVampiricRingTooltip;
        GlobalData.UIManager.InventoryUI.HideIndicator();
    }

    private void ShowAmuletTooltip(RNRMenuItem aItem)
    {
        string tooltip = string.Empty;
        string icon = "INV_AmuletPurple";
        bool showIcon = true;
        // The red amulet is checked before the green one, and both show the green icon. With no
        // amulet at all, the icon is hidden and the no-item tooltip is shown.
        if (GlobalData.Player.HasRedAmulet)
        {
            tooltip = RedAmuletTooltipID;
            icon = "INV_AmuletGreen";
        }
        else if (GlobalData.Player.HasGreenAmulet)
        {
            tooltip = GreenAmuletTooltipID;
            icon = "INV_AmuletGreen";
        }
        else if (GlobalData.Instance.ActiveSaveData.LevelProperties.Contains(NullAmuletSaveProperty))
        {
            tooltip = NullAmuletTooltipID;
        }
        else
        {
            tooltip = NoItemTooltipID;
            showIcon = false;
        }
        HighlightLabel.SetText(GlobalData.GetLocalizedString(tooltip));
        SelectionIndicator.gameObject.SetActive(false);
        HighlightIcon.enabled = showIcon;
        HighlightIcon.SetSprite(GlobalData.Instance.GUIAtlas, GlobalData.Instance.GUIAtlas.GetIndexByName(icon), false);
    }
    private void ShowItemBagTooltip(RNRMenuItem aItem)
    {
        SelectionIndicator.gameObject.SetActive(false);
        HighlightLabel.SetText(GlobalData.GetLocalizedString(GlobalData.Player.HasItemBag ? ItemBagTooltipID : NoItemTooltipID));
        HighlightIcon.enabled = GlobalData.Player.HasItemBag;
        // The sprite is set even when the icon is disabled, so enabling it later shows the right
        // image. The other Show handlers follow the same pattern.
        HighlightIcon.SetSprite(GlobalData.Instance.GUIAtlas, GlobalData.Instance.GUIAtlas.GetIndexByName("INV_Bag"), false);
    }
    private void ShowDeadFingerTooltip(RNRMenuItem aItem)
    {
        SelectionIndicator.gameObject.SetActive(false);
        HighlightLabel.SetText(GlobalData.GetLocalizedString(GlobalData.Player.HasDeadFinger ? DeadFingerTooltipID : NoItemTooltipID));
        HighlightIcon.enabled = GlobalData.Player.HasDeadFinger;
        HighlightIcon.SetSprite(GlobalData.Instance.GUIAtlas, GlobalData.Instance.GUIAtlas.GetIndexByName("INV_DeadFinger"), false);
    }
    private void ShowGodEyeTooltip(RNRMenuItem aItem)
    {
        SelectionIndicator.gameObject.SetActive(false);
        HighlightLabel.SetText(GlobalData.GetLocalizedString(GlobalData.Player.HasGodEye ? GodEyeTooltipID : NoItemTooltipID));
        HighlightIcon.enabled = GlobalData.Player.HasGodEye;
        HighlightIcon.SetSprite(GlobalData.Instance.GUIAtlas, GlobalData.Instance.GUIAtlas.GetIndexByName("INV_GodEye"), false);
    }
    private void ShowTattooTooltip(RNRMenuItem aItem)
    {
        SelectionIndicator.gameObject.SetActive(false);
        HighlightLabel.SetText(GlobalData.GetLocalizedString(GlobalData.Player.HasTattoo ? TatooTooltipID : NoItemTooltipID));
        HighlightIcon.enabled = GlobalData.Player.HasTattoo;
        HighlightIcon.SetSprite(GlobalData.Instance.GUIAtlas, GlobalData.Instance.GUIAtlas.GetIndexByName("INV_Tatoo"), false);
    }
    private void ShowVampiricRingTooltip(RNRMenuItem aItem)
    {
        SelectionIndicator.gameObject.SetActive(false);
        HighlightLabel.SetText(GlobalData.GetLocalizedString(GlobalData.Player.HasVampiricRing ? VampiricRingTooltipID : NoItemTooltipID));
        HighlightIcon.enabled = GlobalData.Player.HasVampiricRing;
        HighlightIcon.SetSprite(GlobalData.Instance.GUIAtlas, GlobalData.Instance.GUIAtlas.GetIndexByName("INV_VampiricRing"), false);
    }

    /// <summary>
    /// Remembers the item being left, so that a toggle selected next can route back to it.
    /// </summary>
    private void LogLastSelectedItem(RNRMenuItem aItem)
    {
        _lastSelectedItem = aItem;
    }
    private void OpenMap(RNRMenuItem aItem)
    {
        // The panel closes first. SelectedItem still names the toggle or item that was current.
        ClosePanel();
        string tabToSelect = string.Empty;
        // Opening the map from an item with the cycle buttons passes an empty tab name.
        if (SelectedItem.Name == "Toggle Left" || SelectedItem.Name == "Toggle Right")
        {
            tabToSelect = SelectedItem.Name;
        }
        RNRGameManager.OpenMapMenu(tabToSelect);
    }

    private void DisableItemHighlight(RNRMenuItem aItem)
    {
        SelectionIndicator.gameObject.SetActive(false);
        // Before any deselect has happened, the toggles keep their configured neighbours.
        if (_lastSelectedItem == null)
        {
            return;
        }
        // Points the toggle's inward neighbour at the last item, so moving back lands where the
        // player came from. That is the left neighbour for Toggle Right and the right neighbour
        // for Toggle Left.
        if (aItem.Name == "Toggle Right")
        {
            GetMenuItem("Toggle Right").SelectLeftItem = _lastSelectedItem;
        }
        else if (aItem.Name == "Toggle Left")
        {
            GetMenuItem("Toggle Left").SelectRightItem = _lastSelectedItem;
        }
    }
    private void HighlightItem(RNRMenuItem aItem)
    {
        // Toggles show only the map hint and leave the indicator where it is.
        if (aItem.Name == "Toggle Left" || aItem.Name == "Toggle Right")
        {
            HighlightIcon.enabled = false;
            HighlightLabel.SetText(GlobalData.GetLocalizedString("TOOLTIP_TOGGLE_MAP"));
            return;
        }
        exAtlas atlas = GlobalData.Instance.GUIAtlas;
        INVSlot slot = aItem.GetComponent<INVSlot>();
        RNRInventoryItem item = null;
        if (slot != null)
        {
            item = GlobalData.Player.Inventory.GetItem(slot.ItemName);
        }
        // The inventory item is checked first, then an owned shield on the "Shield" entry, and
        // otherwise the no-item tooltip with no icon.
        if (item != null)
        {
            HighlightIcon.enabled = true;
            HighlightIcon.SetSprite(atlas, atlas.GetIndexByName(item.GetGUIIcon()), false);
            HighlightIcon.Commit();
            HighlightLabel.SetText(GlobalData.GetLocalizedString(item.Tooltip));
        }
        else if (aItem.Name == "Shield" && GlobalData.Player.Inventory.HasShield)
        {
            string icon = GlobalData.Player.Inventory.GetShieldIcon();
            HighlightIcon.enabled = true;
            HighlightIcon.SetSprite(atlas, atlas.GetIndexByName(icon), false);
            HighlightIcon.Commit();
            HighlightLabel.SetText(GlobalData.GetLocalizedString("ITEM_SHIELD_TOOLTIP"));
        }
        else
        {
            HighlightIcon.enabled = false;
            HighlightLabel.SetText(GlobalData.GetLocalizedString(NoItemTooltipID));
        }
        SelectionIndicator.gameObject.SetActive(true);
        // The indicator is moved one unit toward negative z so it draws over the item. It is
        // snapped there at once, so Update has nothing to ease until the next target.
        _indicatorPosition = aItem.transform.position - Vector3.forward;
        SelectionIndicator.transform.position = _indicatorPosition;
        SelectionIndicator.transform.localScale = Vector3.one;
    }

    private void EquipItem(RNRMenuItem aItem)
    {
        INVSlot slot = aItem.GetComponent<INVSlot>();
        
		// These four names go to slot A, and every other slot item goes to slot B.
		if (slot.ItemName == "Fireball" || slot.ItemName == "Ice Shot" || 
			slot.ItemName == "Black Blade"|| slot.ItemName == "Lightning")
        {
            GlobalData.Player.Inventory.SelectSlotAItem(slot.ItemName);
        }
        else
        {
            GlobalData.Player.Inventory.SelectSlotBItem(slot.ItemName);
        }
        // All slots refresh their selection state, because equipping one item can change how
        // others are marked.
        for (int i = 0; i < MenuItems.Count; ++i)
        {
            INVSlot currentSlot = MenuItems[i].GetComponent<INVSlot>();
            if (currentSlot != null)
            {
                currentSlot.UpdateSelection();
            }
        }
    }

    public override void HandleCustomInput()
    {
        // Number-key binding runs every frame in both modes.
        HandleHotkeyAssignment();
        if (_isHotkeySelection)
        {
            // In hotkey mode, interact leaves the mode without binding, and the inventory button
            // clears the highlighted hotkey but stays in the mode.
            if (RNRInputHandler.GetInteractButtonUp())
            {
                EndHotkeySelection();
            }
            if (RNRInputHandler.GetInventoryButtonUp())
            {
                GlobalData.Player.Inventory.AssignHotkey(_hotkeyIndex, string.Empty);
            }
        }
        else
        {
            if (RNRInputHandler.GetInteractButtonUp())
            {
                BeginHotkeySelection();
                // Returns here so the same frame does not also close the panel or open the map.
                return;
            }
            if (RNRInputHandler.GetInventoryButtonUp())
            {
                OnMenuCancel();
            }
            if (RNRInputHandler.GetCycleSlotBDownButtonDown() || RNRInputHandler.GetCycleSlotBUpButtonDown())
            {
                OpenMap(SelectedItem);
            }
        }
    }
    public override void OnMenuLeft()
    {
        if (_isHotkeySelection)
        {
            _hotkeyIndex--;
            if (_hotkeyIndex < 0)
            {
                // Wraps from the first button to the tenth, matching the modulo 10 used in
                // OnMenuRight.
                _hotkeyIndex = 9;
            }
            _indicatorPosition = GlobalData.UIManager.InventoryUI.HotKeyButtons[_hotkeyIndex].transform.position - Vector3.forward * HotkeySelectionOffset;
        }
        else
        {
            base.OnMenuLeft();
        }
    }
    public override void OnMenuRight()
    {
        if (_isHotkeySelection)
        {
            _hotkeyIndex = (_hotkeyIndex + 1) % 10;
            _indicatorPosition = GlobalData.UIManager.InventoryUI.HotKeyButtons[_hotkeyIndex].transform.position - Vector3.forward * HotkeySelectionOffset;
        }
        else
        {
            base.OnMenuRight();
        }
    }
    public override void OnMenuConfirm()
    {
        if (_isHotkeySelection)
        {
            if (_isHotkeySelection)
            {
                // Binds the stored item to the highlighted button, then leaves hotkey mode.
                GlobalData.Player.Inventory.AssignHotkey(_hotkeyIndex, _hotkeySelect);
                EndHotkeySelection();
            }
        }
        else
        {
            base.OnMenuConfirm();
        }
    }
    public override void OnMenuCancel()
    {
        if (_isHotkeySelection)
        {
            EndHotkeySelection();
        }
        else
        {
            base.OnMenuCancel();
        }
    }

    private void HandleHotkeyAssignment()
    {
        string buttonBaseID = "Hot Key ";
        RNRPlayer player = GlobalData.Player;
        for (int i = 0; i < player.Inventory.HotkeyItems.Length; ++i)
        {
            // Button names run from "Hot Key 1" up to the hotkey count, and key i+1 maps to hotkey
            // index i. Entries without an INVSlot are ignored.
            string buttonID = buttonBaseID + (i + 1).ToString();
            if (cInput.GetKeyDown(buttonID))
            {
                INVSlot invSlot = SelectedItem.GetComponent<INVSlot>();
                if (invSlot != null)
                {
                    player.Inventory.AssignHotkey(i, invSlot.ItemName);
                }
            }
        }
    }
    protected override void Update()
    {
        // Lerping by frame time times speed moves a fixed fraction of the remaining distance each
        // frame. At speed 1 and 60 frames per second, that is about 1.7 percent.
        SelectionIndicator.transform.position = Vector3.Lerp(SelectionIndicator.transform.position, _indicatorPosition, GameTimer.DeltaTimeUnscaled * IndicatorSpeed);
        SelectionIndicator.transform.localScale = Vector3.Lerp(SelectionIndicator.localScale, _indicatorScale, GameTimer.DeltaTimeUnscaled * IndicatorSpeed);
    }

    private void BeginHotkeySelection()
    {
        if (SelectedItem == null)
        {
            return;
        }
        INVSlot invSlot = SelectedItem.GetComponent<INVSlot>();
        if (invSlot == null)
        {
            return;
        }
        // The Shield entry cannot be bound to a hotkey.
        if (invSlot != null && invSlot.ItemName != "Shield")
        {
            _isHotkeySelection = true;
            IsAllowSelectionChange = false;
            _hotkeySelect = invSlot.ItemName;
            _indicatorPosition = GlobalData.UIManager.InventoryUI.HotKeyButtons[_hotkeyIndex].transform.position - Vector3.forward * HotkeySelectionOffset;
            // Only z is snapped, so the indicator glides across in x and y while drawing at the
            // hotkey depth.
            SelectionIndicator.transform.position = new Vector3(SelectionIndicator.transform.position.x, SelectionIndicator.transform.position.y, _indicatorPosition.z);
            _indicatorScale = Vector3.one * IndicatorScaleHotkey;
            _lastSelectedItem = SelectedItem;
            for (int i = 0;i < MenuItems.Count; ++i)
            {
                RNRMenuItem item = MenuItems[i];
                if (item == _lastSelectedItem)
                {
                    continue;
                }
                Renderer[] renderers = item.GetComponentsInChildren<Renderer>();
                for (int j = 0; j < renderers.Length; ++j)
                {
                    Renderer renderer = renderers[j];
                    // In Unity, reading renderer.material gives the renderer its own material
                    // instance, so only this item is tinted.
                    renderer.material.SetColor("_Multiply", GlobalData.Instance.MenuInactiveMultiply);
                    renderer.material.SetColor("_Screen", GlobalData.Instance.MenuInactiveScreen);
                    RNRHelper.AddMaterialDestructor(renderer.gameObject);
                }
            }
        }
    }
    private void EndHotkeySelection()
    {
        _isHotkeySelection = false;
        IsAllowSelectionChange = true;
        // Selection returns to the item that started hotkey mode.
        SelectMenuItem(_lastSelectedItem);
        _indicatorPosition = SelectedItem.transform.position - Vector3.forward;
        _indicatorScale = Vector3.one * IndicatorScaleNormal;
        for (int i = 0; i < MenuItems.Count; ++i)
        {
            RNRMenuItem item = MenuItems[i];
            // That item was never dimmed, so it is skipped here as well.
            if (item == _lastSelectedItem)
            {
                continue;
            }
            Renderer[] renderers = item.GetComponentsInChildren<Renderer>();
            for (int j = 0; j < renderers.Length; ++j)
            {
                Renderer renderer = renderers[j];
                // White multiply and black screen leave the material's colours unchanged.
                renderer.material.SetColor("_Multiply", Color.white);
                renderer.material.SetColor("_Screen", Color.black);
            }
        }
    }
    public void SetHotkeySelectionIndex(int aIndex)
    {
        // aIndex indexes HotKeyButtons directly, so it must be a valid button index.
        _hotkeyIndex = aIndex;
        _indicatorPosition = GlobalData.UIManager.InventoryUI.HotKeyButtons[_hotkeyIndex].transform.position - Vector3.forward * HotkeySelectionOffset;
    }
    public void ApplyHotkeyAssignmentFromButton()
    {
        // Binds the item without leaving hotkey mode.
        GlobalData.Player.Inventory.AssignHotkey(_hotkeyIndex, _hotkeySelect);
    }
}
