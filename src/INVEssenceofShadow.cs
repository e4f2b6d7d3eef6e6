/*
 * Placed item that, on top of the normal placement and drop animation, passes BladeBuffCount to
 * the Black Blade ability's buff when the player owns it and shows its status icon.
 */
using UnityEngine;

[System.Serializable]
public class INVEssenceofShadow : INVPlacedEquipment
{
	public int BladeBuffCount = 10;
	
	public INVEssenceofShadow()
	{
		ItemBegan += BuffAbility;
	}
	
	private void BuffAbility()
	{
		INVBlackBlade abilityItem = GlobalData.Player.Inventory.GetItem("Black Blade") as INVBlackBlade;
		if (abilityItem != null)
		{
			abilityItem.BuffAbility(BladeBuffCount);
			
			GlobalData.UIManager.StatusEffectsUI.AddStatusIcon("STATUS_Shadow");
		}
	}
}
