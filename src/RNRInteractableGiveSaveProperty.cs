/*
 * When the interaction ends, records a level save property and deactivates the object.
 * GiveSaveProperty records the same property without deactivating.
 */
using UnityEngine;

public class RNRInteractableGiveSaveProperty : RNRInteractableObject 
{
	public string PropertyToGive;
	
	protected override void Start()
	{
		base.Start();
		
		InteractionEnd += RNRGiveItem_InteractionEnd;
	}
	
	private void RNRGiveItem_InteractionEnd()
	{
		GlobalData.Instance.ActiveSaveData.AddLevelProperty(PropertyToGive);
		gameObject.SetActive(false);
	}
	
	public void GiveSaveProperty()
	{
		GlobalData.Instance.ActiveSaveData.AddLevelProperty(PropertyToGive);
	}
}
