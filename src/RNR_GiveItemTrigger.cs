/*
 * When messaged, adds one ItemName to the player's inventory.
 */
using UnityEngine;

public class RNR_GiveItemTrigger : MonoBehaviour {

    public string ItemName;
	
    [RNRMessengableAttribute]
    public void GiveItem() {

        GlobalData.Player.Inventory.AddItem(ItemName, 1);
    }
}
