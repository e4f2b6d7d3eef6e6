/*
 * Base for items dropped near the player. Each use places UsePrefab in the facing direction and
 * plays the drop animation. Subclasses override PlaceItem to change what is placed.
 */
using UnityEngine;

[System.Serializable]
public class INVPlacedEquipment : INVEquipment
{
	public bool IsApplyFacingRotation = false;
	public bool IsParentToPlayer = false;
	public float SpawnOffset = 1f;
	public bool IsDropAtLOS = true;
	
	public INVPlacedEquipment ()
	{
		ItemBegan += PlaceItem;
		ItemBegan += PlayDropAnimation;
	}
	
	public Vector3 DropPosition
	{
		get
		{
			Vector3 dir = GetSpawnDirection();
			
			float offset = SpawnOffset;
			
			RaycastHit hit;
			// With line of sight on, a hit on the obstruction mask within SpawnOffset shortens the
			// drop distance. For example, an item meant 1 unit away with a wall at 0.4 lands at
			// 0.4.
			if (IsDropAtLOS && Physics.Raycast(GlobalData.Player.VisualCenter.position, dir, out hit, SpawnOffset, GlobalData.Player.Inventory.ItemObstructionMask.value))
			{
				offset = hit.distance;
			}
			
			return GlobalData.Player.VisualCenter.position + dir*offset;
		}
	}
	
	protected virtual void PlaceItem()
	{
		Quaternion rotation = IsApplyFacingRotation ? RNRHelper.GetZRotation(GetSpawnDirection()) : Quaternion.identity;
		
		GameObject obj = (GameObject) GameObject.Instantiate(UsePrefab, DropPosition, rotation);

		// Registered only when a rotating room manager exists in the scene.
		if (RNRRotatingRoomManager.Instance != null)
		{
			RNRRotatingRoomManager.Instance.AddDynamicObject(obj);
		}
	}
}
