/*
 * Makes a world-map location a merchant teleport when its level is corrupted in the active save,
 * asking for confirmation before moving the player.
 */
using UnityEngine;

public class RNRWorldMapMerchantTeleport : MonoBehaviour {

	public string LevelName = string.Empty;
	public GameObject InactiveArt;
	public GameObject ActiveArt;

	private RNRMenuItem _menuItem;
	private RNRWorldMapPanel _mapPanel;

	public void InitializeMerchantTeleport(RNRWorldMapPanel aMapPanel) {
		_mapPanel = aMapPanel;
		_menuItem = GetComponent<RNRMenuItem>();

		// Corrupted levels keep the active art and open a confirm prompt; other levels keep the
		// inactive art and only play a refusal sound.
		if (GlobalData.Instance.ActiveSaveData.CorruptZones.Contains(LevelName)) {
			if (InactiveArt != null) {
				InactiveArt.SetActive(false);
			}

			_menuItem.Clicked += BeginMerchantTeleport;
		}	
		else {
			if (ActiveArt != null) {
				ActiveArt.SetActive(false);
			}

			_menuItem.Clicked += PlayNoSound;
		}

		// The item is added to the panel's MenuItems in both cases.
		_mapPanel.MenuItems.Add(_menuItem);
	}

	private void BeginMerchantTeleport(RNRMenuItem aItem) {
		RNRGameManager.OpenDialogPrompt(string.Empty, _mapPanel.TeleportConfirmID, this.gameObject, "ConfirmMerchantTeleport");
	}

	private void PlayNoSound(RNRMenuItem aItem) {
		_mapPanel.PlayNoSound();
	}

	/// <summary>
	/// Its name is passed as a string in BeginMerchantTeleport, so the two must stay in step; it
	/// records the shrine, teleports the player, disables the player's collider and closes the map.
	/// </summary>
	private void ConfirmMerchantTeleport() {
		GlobalData.Instance.ActiveSaveData.LastShrineVisited = LevelName;
		GlobalData.Player.GetComponent<RNRPlayerDeathHandler>().TeleportToMerchant(LevelName);
		GlobalData.Player.collider.enabled = false;
		_mapPanel.ClosePanel();
	}

}
