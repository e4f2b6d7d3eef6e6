/*
 * Shows the confirmation dialog for a single upgrade chosen in the upgrade shop. BeginTransaction
 * picks the localized message for the item and tier, shows the costs and treats a negative SOTI
 * cost as a Sally soul purchase. Confirm runs PurchaseUpgrade: it sets the upgrade flag, starts
 * the shop's icon animation, spends souls plus one SOTI or the Sally soul, refreshes the shop's
 * counters, and closes after the given delay. Cancel closes at once. ClosePanel expects the
 * upgrade shop panel directly beneath it in ActivePanels and re-shows that panel's info area.
 */
using EventsDelegatesAndEnums;
using System.Collections;
using UnityEngine;

public class RNRUpgradeTransactionPanel : RNRMenuPanel
{
    public RNRSpriteFontLayout ConfirmMessage;

    public exSpriteFont     CostLabel;
    public exSpriteFont     SOTI;
    public exSpriteFont     Souls;
    public exSprite         SOTIIcon;
    
    private string          _itemName               = string.Empty;
    private bool            _isPrimaryUpgrade       = true;

    private int             _sotiCost               = 1;
    private int             _soulCost               = 1000;

    private float           _closeDelay             = 0.0f;

    private string          _sallySoulTexture       = "INV_SouloftheInnocent_Sally";
    private bool            _isSallySoulPurchase    = false;

    public void BeginTransaction(string aItemName, bool aIsPrimaryUpgrade, int aSOTICost, int aSoulCost, float aCloseDelay)
    {
        _itemName = aItemName;
        _isPrimaryUpgrade = aIsPrimaryUpgrade;

        string message = string.Empty;

        // Any name other than the four abilities gets the shield messages.
        if (_itemName == "Fireball")
        {
            message = _isPrimaryUpgrade ? GlobalData.GetLocalizedString("PURCHASE_FIREBALL_PRIMARY") : GlobalData.GetLocalizedString("PURCHASE_FIREBALL_SECONDARY");
        }
        else if (_itemName == "Ice Shot")
        {
            message = _isPrimaryUpgrade ? GlobalData.GetLocalizedString("PURCHASE_ICE_PRIMARY") : GlobalData.GetLocalizedString("PURCHASE_ICE_SECONDARY");
        }
        else if (_itemName == "Black Blade")
        {
            message = _isPrimaryUpgrade ? GlobalData.GetLocalizedString("PURCHASE_BLADE_PRIMARY") : GlobalData.GetLocalizedString("PURCHASE_BLADE_SECONDARY");
        }
        else if (_itemName == "Lightning")
        {
            message = _isPrimaryUpgrade ? GlobalData.GetLocalizedString("PURCHASE_LIGHTNING_PRIMARY") : GlobalData.GetLocalizedString("PURCHASE_LIGHTNING_SECONDARY");
        }
        else
        {
            message = _isPrimaryUpgrade ? GlobalData.GetLocalizedString("PURCHASE_SHIELD_PRIMARY") : GlobalData.GetLocalizedString("PURCHASE_SHIELD_SECONDARY");
        }

        ConfirmMessage.SetText(message);

        //Handling buying Sally Soul
        if (aSOTICost < 0)
        {
            // A Sally purchase shows the Sally soul sprite with no number and sets the flag that
            // PurchaseUpgrade later checks.
            SOTIIcon.SetSprite(SOTIIcon.atlas, SOTIIcon.atlas.GetIndexByName(_sallySoulTexture), false);
            SOTIIcon.Commit();
            SOTI.text = string.Empty;
            SOTI.Commit();
            _isSallySoulPurchase = true;
        }
        else
        {
            SOTI.text = aSOTICost.ToString();
            SOTI.Commit();
        }

        Souls.text = UnityHelper.GetNumberFormattedString(aSoulCost);
        Souls.Commit();

        // The delay comes from the shop's UpgradeAnimLength, so the panel closes once the icon
        // animation has had time to finish.
        _closeDelay = aCloseDelay;
        _sotiCost = aSOTICost;
        _soulCost = aSoulCost;
    }

    protected override void InitializePanel()
    {
        CostLabel.text = GlobalData.GetLocalizedString("MENU_COST");
        CostLabel.Commit();
    }

    public override void OnMenuConfirm()
    {
        if (SelectedItem.Name == "Confirm")
        {
            PurchaseUpgrade();
        }
        else if (SelectedItem.Name == "Cancel")
        {
            ClosePanel();
        }
    }
    
    public override void ClosePanel()
    {
        RNRUpgradeShopPanel upgradePanel = RNRGameManager.Instance.InputHandler.ActivePanels[RNRGameManager.Instance.InputHandler.ActivePanels.Count - 2] as RNRUpgradeShopPanel;
        upgradePanel.EnableInfoObjects();
        GlobalData.UIManager.InventoryUI.UpdateSOTIAndKeysLabel();
        base.ClosePanel();
    }

    private void PurchaseUpgrade()
    {
        // Shield upgrades are flags on the inventory. All other items are cast to INVAbility and
        // flagged on that ability.
        if (_itemName == "Shield")
        {
            if (_isPrimaryUpgrade)
            {
                GlobalData.Player.Inventory.HasShieldUpgradePrimary = true;
            }
            else
            {
                GlobalData.Player.Inventory.HasShieldUpgradeSecondary = true;
            }
        }
        else
        {
            INVAbility ability = GlobalData.Player.Inventory.GetItem(_itemName) as INVAbility;

            if (_isPrimaryUpgrade)
            {
                ability.HasPrimaryUpgrade = true;
            }
            else
            {
                ability.HasSecondaryUpgrade = true;
            }

            // Any ability other than Fireball, Black Blade or Lightning refreshes the "Ice Shot"
            // art.
            if (_itemName == "Fireball")
            {
                GlobalData.Player.Inventory.UpdateAbilityArt("Fireball");
            }
            else if (_itemName == "Black Blade")
            {
                GlobalData.Player.Inventory.UpdateAbilityArt("Black Blade");
            }
            else if (_itemName == "Lightning")
            {
                GlobalData.Player.Inventory.UpdateAbilityArt("Lightning");
            }
            else
            {
                GlobalData.Player.Inventory.UpdateAbilityArt("Ice Shot");
            }
        }

        // The shop panel is found as a sibling under the same parent transform.
        RNRUpgradeShopPanel upgradePanel = transform.parent.GetComponentInChildren<RNRUpgradeShopPanel>();
        upgradePanel.PlayPurchaseAnimation(_itemName, _isPrimaryUpgrade);
        
        // Starts the coroutine by its string name. Input stays blocked until it closes the panel.
        StartCoroutine("ClosePanelAfterSeconds");

        IsActive = false;
        IsAllowSelectionChange = false;

        GlobalData.Player.Inventory.SpendSouls(_soulCost);

        if (_isSallySoulPurchase)
        {
            GlobalData.Instance.ActiveSaveData.AddLevelProperty(RNRSaveStrings.LostSallySoul);
            GlobalData.UIManager.InventoryUI.SallySoul.enabled = false;
        }
        else
        {
            // A normal purchase takes exactly one Soul of the Innocent from the count.
            GlobalData.Player.Inventory.SoulOfTheInnocentCount--;
        }

        GlobalData.UIManager.InventoryUI.SetSoulCount();

        upgradePanel.PlayerSOTI.text = GlobalData.Player.Inventory.SoulOfTheInnocentCount.ToString();
        upgradePanel.PlayerSOTI.Commit();

        upgradePanel.PlayerSouls.text = UnityHelper.GetNumberFormattedString(GlobalData.Player.Inventory.SoulCount);

        // If the formatter returns an empty string, the label shows "0" instead.
        if (upgradePanel.PlayerSouls.text == string.Empty)
        {
            upgradePanel.PlayerSouls.text = "0";
        }

        RNRAchievementHandler.CheckHoarderAchievement();

        upgradePanel.PlayerSouls.Commit();
    }

    private IEnumerator ClosePanelAfterSeconds()
    {
        float timer = 0.0f;

        while (true)
        {
            // Counts unscaled time once per frame and closes only after the timer is strictly
            // greater than _closeDelay. Example: a delay of 2.5 at 60 frames per second takes
            // about 150 frames.
            yield return new WaitForEndOfFrame();

            timer += GameTimer.DeltaTimeUnscaled;

            if (timer > _closeDelay)
            {
                break;
            }
        }

        ClosePanel();
    }
}
