/*
 * Refreshes one inventory slot's icon, count label and background from the player's global
 * inventory. InitializeSlot shows the given item's icon and count. With no item, it hides them,
 * except that the slot named "Shield" shows or hides an icon picked from the shield flags. It ends
 * by calling UpdateSelection, which swaps the background to the selected sprite when equipped slot
 * A or B holds an item whose Name equals ItemName.
 */
using UnityEngine;

public class INVSlot : MonoBehaviour
{
    public exSprite Background;
    public exSprite Icon;
    public exSpriteFont CountLabel;

    public string ItemName = "Enter Item Name";

    string _selectedBackground = "INV_ItemSlotSelected_2";
    string _unSelectedBackground = "INV_ItemSlotUnSelected_2";

    public void InitializeSlot(RNRInventoryItem aItem)
    {
        if(aItem == null)
        {
            if(ItemName == "Shield")
            {
                if(GlobalData.Player.Inventory.HasShield)
                {
                    string iconName = "INV_Shield_Basic"; // Default Shield

                    // Both upgrades outrank either single one; with neither, the basic icon stays.
                    if (GlobalData.Player.Inventory.HasShieldUpgradePrimary &&
                        GlobalData.Player.Inventory.HasShieldUpgradeSecondary)
                    {
                        iconName = "INV_Shield_BothUpgrades"; // All The Upgrades
                    }
                    else if (GlobalData.Player.Inventory.HasShieldUpgradePrimary)
                    {
                        iconName = "INV_Shield_DefUp"; // Just The Def Upgrade
                    }
                    else if (GlobalData.Player.Inventory.HasShieldUpgradeSecondary)
                    {
                        iconName = "INV_Shield_Bounce"; // Just The Bounce Upgrade
                    }


                    Icon.gameObject.SetActive(true);
                    Icon.SetSprite(Icon.atlas, Icon.atlas.GetIndexByName(iconName), false);
                }
                else
                {
                    Icon.gameObject.SetActive(false);
                }
            }
            else
            {
                Icon.gameObject.SetActive(false);

                // CountLabel is optional; slots without one skip the count entirely.
                if (CountLabel != null)
                {
                    CountLabel.gameObject.SetActive(false);
                }
            }
        }
        // Initialize the icon/label
        else
        {
            Icon.gameObject.SetActive(true);
            Icon.SetSprite(Icon.atlas, Icon.atlas.GetIndexByName(aItem.GetGUIIcon()), false);
            if (CountLabel != null)
            {
                CountLabel.gameObject.SetActive(true);
                // The count is shown as a plain integer, e.g. 3 becomes "3"; Commit applies the
                // new text.
                string newCount = aItem.Count.ToString();
                CountLabel.text = newCount;
                CountLabel.Commit();
            }
        }

        // Update Selection
        UpdateSelection();
    }

    public void UpdateSelection()
    {
        // The Shield slot keeps its background and never shows as selected.
        if (ItemName == "Shield")
        {
            return;
        }

        // Matching is by Name only, so the slot is highlighted if the item sits in A, B or both.
        if ((GlobalData.Player.Inventory.SlotAItem != null && GlobalData.Player.Inventory.SlotAItem.Name == ItemName) ||
            (GlobalData.Player.Inventory.SlotBItem != null && GlobalData.Player.Inventory.SlotBItem.Name == ItemName))
        {
            Background.SetSprite(Background.atlas, Background.atlas.GetIndexByName(_selectedBackground), false);
        }
        else
        {
            Background.SetSprite(Background.atlas, Background.atlas.GetIndexByName(_unSelectedBackground), false);
        }
    }
}
