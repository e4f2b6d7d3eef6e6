/*
 * Keeps two corner sprites in step with the equipped slot A and slot B items. It subscribes to the
 * inventory's selection events in Start, which needs GlobalData.Player to exist by then.
 */
using UnityEngine;

/// <summary>
/// Indicates the equipped slot A and slot B items in top right corner
/// </summary>
public class RNRItemIndicator : MonoBehaviour
{
    public exSprite SlotAIcon = null;
    public exSprite SlotBIcon = null;
    public bool IsSlotA = true;

    void Start()
    {
        GlobalData.Player.Inventory.SlotASelected += SetSlotAIcon;
        GlobalData.Player.Inventory.SlotBSelected += SetSlotBIcon;
    }

	/// <summary>
	/// The argument is not used; the sprite comes from the inventory's current slot item, and an
	/// empty slot leaves the previous sprite showing.
	/// </summary>
	private void SetSlotAIcon(INVUsableItem aItem)
    {
        if (GlobalData.Player.Inventory.SlotAItem != null)
        {
            SlotAIcon.SetSprite(GlobalData.Instance.GUIAtlas, GlobalData.Player.Inventory.SlotAItem.GUIIndex);
        }
    }

    private void SetSlotBIcon(INVUsableItem aItem)
    {
        if (GlobalData.Player.Inventory.SlotBItem != null)
        {
            SlotBIcon.SetSprite(GlobalData.Instance.GUIAtlas, GlobalData.Player.Inventory.SlotBItem.GUIIndex);
        }
    }
}
