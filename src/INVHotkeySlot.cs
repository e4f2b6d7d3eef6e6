/*
 * Holds two inspector-set references: an icon sprite and an inventory panel.
 */
using UnityEngine;

public class INVHotkeySlot : MonoBehaviour 
{
    public exSprite Icon;

    public RNRInventoryPanel InventoryPanel;
}
