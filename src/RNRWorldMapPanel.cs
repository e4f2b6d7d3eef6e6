using UnityEngine;

/// <summary>
/// World map panel: shows the corrupted sections of the active save, offers merchant teleports,
/// and its tab toggles go back to the inventory panel.
/// </summary>
public class RNRWorldMapPanel : RNRMenuPanel
{
	public string TeleportConfirmID = string.Empty;
	
	protected override void InitializePanel()
	{
		RNRWorldMap worldMap = GetComponentInChildren<RNRWorldMap>();
		if(worldMap != null)
			worldMap.Initialize(GlobalData.Instance.ActiveSaveData);
		
		// Each teleport adds its own item back to MenuItems, so it is taken out first to stay
		// listed once.
		RNRWorldMapMerchantTeleport[] teleports = GetComponentsInChildren<RNRWorldMapMerchantTeleport>(true);
		for(int i = 0; i < teleports.Length; ++i)
		{
			MenuItems.Remove(teleports[i].GetComponent<RNRMenuItem>());
			teleports[i].InitializeMerchantTeleport(this);
		}
		
		RNRMenuItem toggleLeft = GetMenuItem("Toggle Left");
		if(toggleLeft != null)
			toggleLeft.Clicked += OpenInventory;
		
		RNRMenuItem toggleRight = GetMenuItem("Toggle Right");
		if(toggleRight != null)
			toggleRight.Clicked += OpenInventory;
	}
	
	/// <summary>
	/// The inventory opens with the same toggle selected, as the inventory does for the map.
	/// </summary>
	private void OpenInventory(RNRMenuItem aItem)
	{
		ClosePanel();
		RNRGameManager.OpenInventoryMenu(aItem.Name);
	}
	
	public void PlayNoSound()
	{
		if(_soundFX != null)
			_soundFX.PlaySFX(UnableSFX);
	}
}
