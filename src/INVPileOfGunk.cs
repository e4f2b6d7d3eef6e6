/*
 * Placed item whose placement registers the spawned gunk with RNRPileOfGunkQuest instead of the
 * rotating room manager.
 */
using UnityEngine;

[System.Serializable]
public class INVPileOfGunk : INVPlacedEquipment 
{
	public INVPileOfGunk ()
	{

	}

	protected override void PlaceItem()
	{
		Quaternion rotation = IsApplyFacingRotation ? RNRHelper.GetZRotation(GetSpawnDirection()) : Quaternion.identity;

		GameObject obj = (GameObject) GameObject.Instantiate(UsePrefab, DropPosition, rotation);
		
		RNRPileOfGunkQuest.AddPileOfGunk(obj.transform);
	}
}
