/*
 * Runs the upgrade shop, where each ability and the shield offer a primary and a secondary upgrade
 * paid in souls and Souls of the Innocent (SOTI). InitializePanel fills the counters and ability
 * icons, then wires the Selected, Deselected and Clicked events of every slot that carries an
 * RNRUpgradeShopSlot. Selecting a slot shows its name, tooltip and costs, each cost tinted by
 * whether the player can afford it. Clicking an affordable slot hides the info area and opens the
 * upgrade transaction panel through RNRGameManager. That panel then calls PlayPurchaseAnimation
 * and, on closing, EnableInfoObjects. A "Sally" soul can stand in for SOTI when the player holds
 * none, the HasSallySoul level property is set and LostSallySoul is not.
 */
using EventsDelegatesAndEnums;
using UnityEngine;

public class RNRUpgradeShopPanel : RNRMenuPanel
{
    public exSpriteFont     UpgradeLabel;
    public exSpriteFont     UpgradeName;
    public RNRSpriteFontLayout UpgradeTooltip;

    public exSprite         SOTIIcon;

    public exSpriteFont     PlayerSoulsLabel;
    public exSpriteFont     PlayerSOTI;
    public exSpriteFont     PlayerSouls;

    public exSpriteFont     CostSoulsLabel;
    public exSpriteFont     CostSOTI;
    public exSpriteFont     CostSouls;

    public exSprite         FireballIcon;
    public exSprite         BladeIcon;
    public exSprite         LightningIcon;
    public exSprite         IceIcon;
    public exSprite         ShieldIcon;

    public GameObject       InfoParent;

    public exSpriteFont     UpgradeTabHeader;
    public exSpriteFont     SoulsHeader;
    public exSpriteFont     CostHeader;

    public string           NoItemTooltipID     = string.Empty;

    public Color            CannotPurchaseMultiply = Color.red;
    public Color            CannotPurchaseScreen   = Color.red;

    public Color            PurchaseFlashScreen  = Color.white;

    public Vector3          IndicatorOffset      = Vector3.zero;

    public string           UpgradeTextID        = string.Empty;
    public string           SoulsTextID          = string.Empty;
    public string           CostTextID           = string.Empty;

    /// <summary>
    /// Seconds, counted in unscaled time, for the purchased icon to travel to its ability icon. The
    /// same value is passed on as the transaction panel's close delay.
    /// </summary>
    public float            UpgradeAnimLength    = 2.5f;

    /// <summary>
    /// _iconStart and _iconEnd bound the icon's flight; _icon and _upgradeAbility are set only
    /// while _isUpgradeAnimation is true.
    /// </summary>
    private Vector3         _iconStart              = Vector3.zero;
    private Vector3         _iconEnd                = Vector3.zero;
    private string          _itemName               = string.Empty;
    private string          _sotiSpriteNormal       = "INV_SouloftheInnocent";
    private string          _sotiSpriteSally        = "INV_SouloftheInnocent_Sally";
    private bool            _isUpgradeAnimation     = false;
    private float           _upgradeAnimTimer       = 0.0f;
    private exSprite        _icon                   = null;
    private exSprite        _upgradeAbility         = null;
    /// <summary>
    /// The slot selected before moving onto Back, so that pressing up from Back returns there.
    /// </summary>
    private RNRMenuItem     _lastSelectedItem       = null;

    protected override void InitializePanel()
    {
        UpgradeLabel.text = GlobalData.GetLocalizedString("MENU_UPGRADE");
        UpgradeLabel.Commit();

        PlayerSoulsLabel.text = GlobalData.GetLocalizedString("MENU_SOULS");
        PlayerSoulsLabel.Commit();

        CostSoulsLabel.text = GlobalData.GetLocalizedString("MENU_COST");
        CostSoulsLabel.Commit();

        int soulOfInnocentCount = GlobalData.Player.Inventory.SoulOfTheInnocentCount;
        // A negative count also displays as "0".
        string soti = soulOfInnocentCount > 0 ? soulOfInnocentCount.ToString() : "0";
        PlayerSOTI.text = soti;
        PlayerSOTI.Commit();

        int soulCount = GlobalData.Player.Inventory.SoulCount;
        string souls = soulCount > 0 ? soulCount.ToString() : "0";
        PlayerSouls.text = souls;
        PlayerSouls.Commit();

        SetupItemIcons();

        for (int index = 0; index < MenuItems.Count; ++index)
        {
            RNRMenuItem menuItem = MenuItems[index];

            // Every item except Back moves the selection pointer. Back hides the pointer instead.
            if (menuItem.Name != "Back")
            {
                menuItem.Selected += SetSelectionPointer;
            }

            RNRUpgradeShopSlot shopSlot = menuItem.GetComponent<RNRUpgradeShopSlot>();

            // Only items with an RNRUpgradeShopSlot act as upgrade slots. Other items, such as
            // Back, get no purchase handlers.
            if (shopSlot != null)
            {
                menuItem.Selected += SelectUpgrade;
                menuItem.Deselected += DeselectUpgrade;
                menuItem.Clicked += PurchaseUpgrade;

                shopSlot.Initialize();
            }
        }

        RNRMenuItem backItem = GetMenuItem("Back");
        backItem.Selected += HideSelectionPointer;
        backItem.Clicked += CloseUpgradePanel;
    }

    public override void UpdateLocalization()
    {
        UpgradeTabHeader.text = GlobalData.GetLocalizedString(UpgradeTextID);
        UpgradeTabHeader.Commit();

        SoulsHeader.text = GlobalData.GetLocalizedString(SoulsTextID);
        SoulsHeader.Commit();

        CostHeader.text = GlobalData.GetLocalizedString(CostTextID);
        CostHeader.Commit();

        base.UpdateLocalization();
    }

    private void SetSelectionPointer(RNRMenuItem aItem)
    {
        SelectionPointer.gameObject.SetActive(true);
        SelectionPointer.transform.position = aItem.transform.position + IndicatorOffset;
    }

    private void HideSelectionPointer(RNRMenuItem aItem)
    {
        SelectionPointer.gameObject.SetActive(false);
    }

    private void CloseUpgradePanel(RNRMenuItem aItem)
    {
        ClosePanel();
    }

    private void SetupItemIcons()
    {
        RNRInventoryItem ability = GlobalData.Player.Inventory.GetItem("Fireball");

        if (ability != null)
        {
            // Each ability icon shows the owned item's GUI icon and is hidden when the player
            // lacks that item. The shield uses HasShield and its own icon lookup instead.
            FireballIcon.SetSprite(FireballIcon.atlas, FireballIcon.atlas.GetIndexByName(ability.GetGUIIcon()), false);
        }
        else
        {
            FireballIcon.enabled = false;
        }

        ability = GlobalData.Player.Inventory.GetItem("Black Blade");

        if (ability != null)
        {
            BladeIcon.SetSprite(BladeIcon.atlas, BladeIcon.atlas.GetIndexByName(ability.GetGUIIcon()), false);
        }
        else
        {
            BladeIcon.enabled = false;
        }

        ability = GlobalData.Player.Inventory.GetItem("Ice Shot");

        if (ability != null)
        {
            IceIcon.SetSprite(IceIcon.atlas, IceIcon.atlas.GetIndexByName(ability.GetGUIIcon()), false);
        }
        else
        {
            IceIcon.enabled = false;
        }

        ability = GlobalData.Player.Inventory.GetItem("Lightning");

        if (ability != null)
        {
            LightningIcon.SetSprite(LightningIcon.atlas, LightningIcon.atlas.GetIndexByName(ability.GetGUIIcon()), false);
        }
        else
        {
            LightningIcon.enabled = false;
        }

        if (GlobalData.Player.Inventory.HasShield)
        {
            ShieldIcon.SetSprite(ShieldIcon.atlas, ShieldIcon.atlas.GetIndexByName(GlobalData.Player.Inventory.GetShieldIcon()), false);
        }
        else
        {
            ShieldIcon.enabled = false;
        }
    }

    private void SelectUpgrade(RNRMenuItem aItem)
    {
        // Records the panel's SelectedItem so OnMenuUp can come back to it from Back.
        _lastSelectedItem = SelectedItem;

        RNRUpgradeShopSlot shopSlot = aItem.GetComponent<RNRUpgradeShopSlot>();

        string upgradeName = GlobalData.GetLocalizedString(shopSlot.UpgradeNameID);
        string upgradeTip = GlobalData.GetLocalizedString(shopSlot.UpgradTooltipID);
        // Sally counts only while the player holds zero SOTI, has gained the Sally soul and has
        // not yet spent it.
        bool hasSally = GlobalData.Player.Inventory.SoulOfTheInnocentCount == 0 && GlobalData.Instance.ActiveSaveData.LevelProperties.Contains(RNRSaveStrings.HasSallySoul) && !GlobalData.Instance.ActiveSaveData.LevelProperties.Contains(RNRSaveStrings.LostSallySoul);

        // A slot that cannot be bought shows no name, the NoItemTooltipID text and "-" costs in
        // neutral colours. It then returns early, so no affordability tint is applied.
        if (!shopSlot.CanBePurchased)
        {
            upgradeName = string.Empty;
            upgradeTip = GlobalData.GetLocalizedString(NoItemTooltipID);
        }
        else
        {
            shopSlot.Highlight.FadeSpriteIn();
        }

        UpgradeName.text = upgradeName;
        UpgradeName.Commit();
        UpgradeTooltip.SetText(upgradeTip);

        if (shopSlot.CanBePurchased)
        {
            CostSouls.text = UnityHelper.GetNumberFormattedString(shopSlot.SoulCost);
            CostSouls.Commit();

            // With Sally available, the SOTI cost number is blanked, because the Sally soul
            // replaces the count.
            CostSOTI.text = hasSally ? string.Empty : UnityHelper.GetNumberFormattedString(shopSlot.SOTICost);
            CostSOTI.Commit();
        }
        else
        {
            CostSouls.text = "-";
            CostSouls.Commit();

            CostSOTI.text = "-";
            CostSOTI.Commit();

            CostSOTI.renderer.material.SetColor("_Multiply", Color.white);
            CostSOTI.renderer.material.SetColor("_Screen", Color.black);
            RNRHelper.AddMaterialDestructor(CostSOTI.gameObject);

            CostSouls.renderer.material.SetColor("_Multiply", Color.white);
            CostSouls.renderer.material.SetColor("_Screen", Color.black);
            RNRHelper.AddMaterialDestructor(CostSouls.gameObject);

            return;
        }

        // White multiply with black screen is the neutral look, and the CannotPurchase colours
        // mark a shortfall. Example: SOTICost 1 with 0 held and Sally available takes the Sally
        // branch, which shows the Sally sprite untinted.
        if (GlobalData.Player.Inventory.SoulOfTheInnocentCount >= shopSlot.SOTICost)
        {
            SOTIIcon.SetSprite(SOTIIcon.atlas, SOTIIcon.atlas.GetIndexByName(_sotiSpriteNormal), false);
            CostSOTI.renderer.material.SetColor("_Multiply", Color.white);
            CostSOTI.renderer.material.SetColor("_Screen", Color.black);
            RNRHelper.AddMaterialDestructor(CostSOTI.gameObject);
        }
        else if (hasSally)
        {
            SOTIIcon.SetSprite(SOTIIcon.atlas, SOTIIcon.atlas.GetIndexByName(_sotiSpriteSally), false);
            CostSOTI.renderer.material.SetColor("_Multiply", Color.white);
            CostSOTI.renderer.material.SetColor("_Screen", Color.black);
            RNRHelper.AddMaterialDestructor(CostSOTI.gameObject);
        }
        else
        {
            SOTIIcon.SetSprite(SOTIIcon.atlas, SOTIIcon.atlas.GetIndexByName(_sotiSpriteNormal), false);
            CostSOTI.renderer.material.SetColor("_Multiply", CannotPurchaseMultiply);
            CostSOTI.renderer.material.SetColor("_Screen", CannotPurchaseScreen);
            RNRHelper.AddMaterialDestructor(CostSOTI.gameObject);
        }

        if (GlobalData.Player.Inventory.SoulCount >= shopSlot.SoulCost)
        {
            CostSouls.renderer.material.SetColor("_Multiply", Color.white);
            CostSouls.renderer.material.SetColor("_Screen", Color.black);
            RNRHelper.AddMaterialDestructor(CostSouls.gameObject);
        }
        else
        {
            CostSouls.renderer.material.SetColor("_Multiply", CannotPurchaseMultiply);
            CostSouls.renderer.material.SetColor("_Screen", CannotPurchaseScreen);
            RNRHelper.AddMaterialDestructor(CostSouls.gameObject);
        }
    }

    private void DeselectUpgrade(RNRMenuItem aItem)
    {
        RNRUpgradeShopSlot shopSlot = aItem.GetComponent<RNRUpgradeShopSlot>();
        shopSlot.Highlight.SetAlpha(0.0f);
    }

    private void PurchaseUpgrade(RNRMenuItem aItem)
    {
        RNRUpgradeShopSlot shopSlot = aItem.GetComponent<RNRUpgradeShopSlot>();
        //Handle buying the Sally Soul here
        bool hasSally = GlobalData.Player.Inventory.SoulOfTheInnocentCount == 0 && GlobalData.Instance.ActiveSaveData.LevelProperties.Contains(RNRSaveStrings.HasSallySoul) && !GlobalData.Instance.ActiveSaveData.LevelProperties.Contains(RNRSaveStrings.LostSallySoul);

        if (shopSlot.CanBePurchased)
        {
            // A purchase needs enough SOTI (or Sally) and enough souls. Any failed check falls
            // through to the unable sound.
            if (GlobalData.Player.Inventory.SoulOfTheInnocentCount >= shopSlot.SOTICost || hasSally)
            {
                if (GlobalData.Player.Inventory.SoulCount >= shopSlot.SoulCost)
                {
                    DisableInfoObjects();

                    // A SOTI cost of -1 signals a Sally purchase. The transaction panel checks for
                    // a negative cost to switch to the Sally sprite.
                    int soti = hasSally ? -1 : shopSlot.SOTICost;
                    RNRGameManager.OpenUpgradeTransactionPanel(shopSlot.ItemName, shopSlot.IsPrimaryUpgrade, soti, shopSlot.SoulCost, UpgradeAnimLength);

                    return;
                }
            }
        }

        // UnableSFX overrides the global menu "unable" sound when assigned.
        AudioClip sound = (UnableSFX == null) ? GlobalData.Instance.SFXMenuUnable : UnableSFX;
        _soundFX.PlaySFX(sound);
    }

    private void DisableInfoObjects()
    {
        InfoParent.SetActive(false);
    }
    
    public void EnableInfoObjects()
    {
        InfoParent.SetActive(true);

        bool hasSally = GlobalData.Player.Inventory.SoulOfTheInnocentCount == 0 && GlobalData.Instance.ActiveSaveData.LevelProperties.Contains(RNRSaveStrings.HasSallySoul) && !GlobalData.Instance.ActiveSaveData.LevelProperties.Contains(RNRSaveStrings.LostSallySoul);
        string sotiSprite = hasSally ? _sotiSpriteSally : _sotiSpriteNormal;

        SOTIIcon.SetSprite(SOTIIcon.atlas, SOTIIcon.atlas.GetIndexByName(sotiSprite), false);
    }

    public void PlayPurchaseAnimation(string aItemName, bool aIsPrimaryUpgrade)
    {
        RNRMenuItem purchasedItem = GetPurchasedUpgrade(aItemName, aIsPrimaryUpgrade);
        RNRUpgradeShopSlot shopSlot = purchasedItem.GetComponent<RNRUpgradeShopSlot>();

        // Marked unbuyable immediately, so reselecting this slot shows the "-" state.
        shopSlot.CanBePurchased = false;

        _icon = shopSlot.UpgradeIcon;
        _upgradeAbility = GetUpgradeAbility(aItemName);

        _iconStart = shopSlot.UpgradeIcon.transform.position;
        // The flight ends at the ability icon's position, moved one unit along negative z.
        _iconEnd = _upgradeAbility.transform.position - Vector3.forward;
        _upgradeAnimTimer = 0.0f;
        _isUpgradeAnimation = true;

        _itemName = aItemName;

        // Input and selection changes are blocked until CompletePurchaseAnimation restores them.
        IsActive = false;
        IsAllowSelectionChange = false;
    }

    private void CompletePurchaseAnimation()
    {
        UpdateItemSprite();
        _icon.transform.position = _iconStart;

        // The slot component is found from the icon's parent, then switched to its purchased look.
        _icon.transform.parent.GetComponentInChildren<RNRUpgradeShopSlot>().SetPurchasedState();

        // Flashes the RNRSpriteEffects found upward from the ability icon.
        UnityHelper.GetComponentUpward<RNRSpriteEffects>(_upgradeAbility.transform).FlashColors(Color.white, PurchaseFlashScreen);

        _isUpgradeAnimation = false;
        _upgradeAnimTimer = 0.0f;

        _icon = null;
        _upgradeAbility = null;

        IsActive = true;
        IsAllowSelectionChange = true;
    }

    private RNRMenuItem GetPurchasedUpgrade(string aItemName, bool aIsPrimaryUpgrade)
    {
        if (aItemName == "Fireball")
        {
            return aIsPrimaryUpgrade ? GetMenuItem("Fireball Primary") : GetMenuItem("Fireball Secondary");
        }
        else if (aItemName == "Black Blade")
        {
            return aIsPrimaryUpgrade ? GetMenuItem("Blade Primary") : GetMenuItem("Blade Secondary");
        }
        else if (aItemName == "Ice Shot")
        {
            return aIsPrimaryUpgrade ? GetMenuItem("Ice Primary") : GetMenuItem("Ice Secondary");
        }
        else if (aItemName == "Lightning")
        {
            return aIsPrimaryUpgrade ? GetMenuItem("Lightning Primary") : GetMenuItem("Lightning Secondary");
        }

        // Any name other than the four abilities maps to the shield slots.
        return aIsPrimaryUpgrade ? GetMenuItem("Shield Primary") : GetMenuItem("Shield Secondary");
    }

    private exSprite GetUpgradeAbility(string aItemName)
    {
        if (aItemName == "Fireball")
        {
            return FireballIcon;
        }
        else if (aItemName == "Black Blade")
        {
            return BladeIcon;
        }
        else if (aItemName == "Ice Shot")
        {
            return IceIcon;
        }
        else if (aItemName == "Lightning")
        {
            return LightningIcon;
        }

        // Any name other than the four abilities maps to the shield icon.
        return ShieldIcon;
    }

    protected override void Update()
    {
        // Does nothing each frame unless a purchase animation is running.
        if (!_isUpgradeAnimation)
        {
            return;
        }

        UpdateUpgradeAnimation();        
    }

    private void UpdateUpgradeAnimation()
    {
        // The icon moves by linear interpolation. Example: UpgradeAnimLength 2.5 and a timer of
        // 1.25 give 0.5, halfway. The timer advances after the move, so the first frame sits at
        // the start.
        float percentage = Mathf.Clamp01(_upgradeAnimTimer / UpgradeAnimLength);
        _icon.transform.position = _iconStart + ((_iconEnd - _iconStart) * percentage);

        // The frame that reaches 1 places the icon at the end, then finishes the animation, which
        // snaps the icon back to its slot.
        if (percentage >= 1.0f)
        {
            CompletePurchaseAnimation();
            return;
        }

        // Unscaled time keeps the animation running when the game's time scale is changed.
        _upgradeAnimTimer += GameTimer.DeltaTimeUnscaled;        
    }

    private void UpdateItemSprite()
    {
        RNRInventoryItem ability = GlobalData.Player.Inventory.GetItem(_itemName);

        if (ability != null)
        {
            _upgradeAbility.SetSprite(_upgradeAbility.atlas, _upgradeAbility.atlas.GetIndexByName(ability.GetGUIIcon()), false);
        }
        else
        {
            // A name with no inventory item, the shield, takes the shield icon.
            _upgradeAbility.SetSprite(_upgradeAbility.atlas, _upgradeAbility.atlas.GetIndexByName(GlobalData.Player.Inventory.GetShieldIcon()), false);
        }

        GlobalData.Player.Inventory.OnSlotAItemSelected();
    }

    public override void ClosePanel()
    {
        // Assumes the panel directly beneath this one in ActivePanels is the conversation panel,
        // and restores its text before closing.
        RNRConversationPanel conPanel = RNRGameManager.Instance.InputHandler.ActivePanels[RNRGameManager.Instance.InputHandler.ActivePanels.Count - 2] as RNRConversationPanel;
        conPanel.EnableConversationText();
        GlobalData.UIManager.InventoryUI.UpdateSOTIAndKeysLabel();
        base.ClosePanel();
    }

    public override void OnMenuUp()
    {
        if (SelectedItem.Name == "Back")
        {
            // Up from Back returns to the last upgrade slot instead of following the default
            // navigation.
            SelectMenuItem(_lastSelectedItem);
        }
        else
        {
            base.OnMenuUp();
        }
    }
}
