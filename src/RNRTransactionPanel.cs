/*
 * Shows a dialog for buying or selling a chosen quantity of one item for souls.
 * SetupTransactionPanel stores the item, unit cost and direction, sets the slider range and tints
 * the total label by direction. InitializePanel subscribes UpdateAmountLabel to the slider so the
 * amount and total labels follow the slider value. Left and right move the slider while its row is
 * selected. Confirm runs CompleteTransaction, which moves souls and items through the player
 * inventory and closes the panel. Closing re-enables the text of the RNRShopPanel found among the
 * active panels.
 */
using EventsDelegatesAndEnums;
using UnityEngine;

public class RNRTransactionPanel : RNRMenuPanel
{
    public Transform       Pointer;
    public RNRUISlider     Slider;

    public exSpriteFont    TotalCostLabel;
    public exSpriteFont    AmountLabel;
    public exSpriteFont    PlayerSoulsLabel;
    public exSpriteFont    SelectAmountHeader;

    [System.NonSerializedAttribute]
    public bool            IsBuyTransaction = true;
    [System.NonSerializedAttribute]
    public int             ItemCost = 10;

    public Color           BuyMultiply              = Color.white;
    public Color           BuyScreen                = Color.red;

    public Color           SellMultiply             = Color.white;
    public Color           SellScreen               = Color.green;

    public Color           SliderHighlightMultiply  = Color.magenta;
    public Color           SliderHighlightScreen    = Color.magenta;

    public string          SelectAmountTextID       = string.Empty;

    private string         _itemName                = string.Empty;
    private string         _itemDisplayName         = string.Empty;
    /// <summary>
    /// When set, a sale is also recorded in the save data's Baba Yaga list and may grant an
    /// achievement.
    /// </summary>
    private bool           _isBabaYaga              = false;

    protected override void InitializePanel()
    {
        Slider.ValueChanged += UpdateAmountLabel;
        RNRMenuItem menuItem = GetMenuItem("Slider");
        // In Unity, renderer.material hands this renderer its own material instance, so only the
        // slider's highlight takes these colours.
        menuItem.SelectedHighlight.renderer.material.SetColor("_Multiply", SliderHighlightMultiply);
        menuItem.SelectedHighlight.renderer.material.SetColor("_Screen", SliderHighlightScreen);
        RNRHelper.AddMaterialDestructor(menuItem.SelectedHighlight);
        UpdateAmountLabel();

        PlayerSoulsLabel.text = UnityHelper.GetNumberFormattedString(GlobalData.Player.Inventory.SoulCount);
        PlayerSoulsLabel.Commit();

        SelectMenuItem(menuItem);
    }

    public override void UpdateLocalization()
    {
        SelectAmountHeader.text = GlobalData.GetLocalizedString(SelectAmountTextID);
        SelectAmountHeader.Commit();
        base.UpdateLocalization();
    }

    private void UpdateAmountLabel()
    {
        AmountLabel.text = Slider.CurrentValue.ToString() + " " + _itemDisplayName;
        AmountLabel.Commit();

        // The slider value is truncated to int before multiplying. Example: value 3 and ItemCost
        // 10 show "-30" when buying and "+30" when selling.
        TotalCostLabel.text = (IsBuyTransaction ? "-" : "+") + UnityHelper.GetNumberFormattedString((int)Slider.CurrentValue * ItemCost);
        TotalCostLabel.Commit();
    }
    
    public override void OnMenuLeft()
    {
        // On the slider row, left and right change the amount instead of moving the menu
        // selection.
        if (SelectedItem.Name == "Slider")
        {
            Slider.DecreaseByIncrement();
        }
        else
        {
            base.OnMenuLeft();
        }
    }
    
    public override void OnMenuRight()
    {
        if (SelectedItem.Name == "Slider")
        {
            Slider.IncreaseByIncrement();
        }
        else
        {
            base.OnMenuRight();
        }
    }
    
    public override void OnMenuConfirm()
    {
        if (SelectedItem.Name == "Confirm")
        {
            CompleteTransaction();
        }
        else if (SelectedItem.Name == "Cancel")
        {
            OnMenuCancel();
        }
    }

    public void CompleteTransaction()
    {
        if (IsBuyTransaction)
        {
            // A purchase closes the panel before souls are spent, but the slider value is still
            // read afterwards for both amounts.
            OnMenuCancel();
            GlobalData.Player.Inventory.SpendSouls((int)Slider.CurrentValue * ItemCost);
            GlobalData.Player.Inventory.AddItem(_itemName, (int)Slider.CurrentValue);
            RNRAchievementHandler.CheckHoarderAchievement();
        }
        else
        {

            // A sale credits souls first, then removes the sold quantity of the item.
            GlobalData.Player.Inventory.GainSouls((int)Slider.CurrentValue * ItemCost);
            GlobalData.Player.Inventory.SellItem(_itemName, (int)Slider.CurrentValue);

            //Check for Baba Yaga purchases
            if (_isBabaYaga)
            {
                GlobalData.Instance.ActiveSaveData.AddBabaYagaItem(_itemName);

                var babaItems = GlobalData.Instance.ActiveSaveData.BabaYagaItems;

                // Because && binds tighter than ||, the achievement is granted when all fifteen
                // listed names are present or when the list holds at least 15 entries.
                if (babaItems.Contains("Bit of Chaos") &&
                    babaItems.Contains("Pile of Gunk") &&
                    babaItems.Contains("Robot Parts") &&
                    babaItems.Contains("Vortex Bomb") &&
                    babaItems.Contains("Essence of Fire") &&
                    babaItems.Contains("Essence of Ice") &&
                    babaItems.Contains("Faerie Wing") &&
                    babaItems.Contains("Heart of the Innocent") &&
                    babaItems.Contains("Phoenix Feather") &&
                    babaItems.Contains("Rabbit Foot") &&
                    babaItems.Contains("Spinal Cord") &&
                    babaItems.Contains("Wisp Dust") &&
                    babaItems.Contains("Hourglass") &&
                    babaItems.Contains("Essence of Light") &&
                    babaItems.Contains("Essence of Shadow") ||
                    babaItems.Count >= 15)
                {
                    RNRAchievementHandler.GiveAchievement(RNRAchievement.OTHERWORDLY_PEDDLER);
                }
            }

            OnMenuCancel();
        }
    }
    
    public void SetupTransactionPanel(string aItem, string aItemDispayName, int aItemCost, int aMinCount, int aMaxCount, bool aIsBuyTransaction, bool aIsBabaYaga)
    {
        _itemName = aItem;
        _itemDisplayName = aItemDispayName;
        // The fourth argument is the range span. Example: min 1 and max 10 pass 9.
        Slider.SetupSlider(1.0f, aMinCount, aMaxCount, aMaxCount - aMinCount);

        IsBuyTransaction = aIsBuyTransaction;
        ItemCost = aItemCost;

        _isBabaYaga = aIsBabaYaga;

        Color multiply;
        Color screen;

        if (IsBuyTransaction)
        {
            multiply = BuyMultiply;
            screen = BuyScreen;
        }
        else
        {
            multiply = SellMultiply;
            screen = SellScreen;
        }

        TotalCostLabel.renderer.material.SetColor("_Multiply", multiply);
        TotalCostLabel.renderer.material.SetColor("_Screen", screen);
        // Buying and selling use separate colour pairs, so the total reads differently for each
        // direction.
        RNRHelper.AddMaterialDestructor(TotalCostLabel.gameObject);
    }

    public override void ClosePanel()
    {
        RNRShopPanel shopPanel = null;

        // Finds the first active panel whose exact runtime type is RNRShopPanel. GetType equality
        // does not match subclasses.
        for (int index = 0; index < RNRGameManager.Instance.InputHandler.ActivePanels.Count; ++index)
        {
            RNRMenuPanel menuPanel = RNRGameManager.Instance.InputHandler.ActivePanels[index];

            if (menuPanel.GetType() == typeof(RNRShopPanel))
            {
                shopPanel = menuPanel as RNRShopPanel;
                break;
            }
        }

        shopPanel.EnableTextObjects(); 
        
        base.ClosePanel();
    }
}
