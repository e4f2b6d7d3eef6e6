/*
 * When the interaction ends, adds one of the named item to the inventory and deactivates this
 * object.
 */
using UnityEngine;

public class RNRInteractableGiveItem : RNRInteractableObject 
{
	public string ItemToGive;
	
	protected override void Start()
	{
		base.Start();
		
		InteractionEnd += RNRGiveItem_InteractionEnd;
	}
	
	private void RNRGiveItem_InteractionEnd()
	{
		GlobalData.Player.Inventory.AddItem(ItemToGive, 1);
		gameObject.SetActive(false);
	}
	
}
