/*
 * Base for equipment items: usable while at least one is held, with a shared drop animation.
 */
using UnityEngine;

[System.Serializable]
public class INVEquipment : INVConsumable 
{
	public GameObject UsePrefab;
	
	public INVEquipment()
	{
		
	}
	
	public override bool CanBeUsed()
	{
		return Count >= 1;
	}
	
	public void PlayDropAnimation()
	{
		GlobalData.Player.SetAnimationState("Place Item");
	}
}
