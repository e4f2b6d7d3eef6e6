/*
 * Placed item that spawns the projectile prefab matching the slot A ability's name instead of
 * UsePrefab.
 */
using UnityEngine;

[System.Serializable]
public class INVTimeDilator : INVPlacedEquipment
{
	public GameObject FireballPrefab;
	public GameObject BladePrefab;
	public GameObject IcePrefab;
	public GameObject LightningPrefab;

	public INVTimeDilator ()
	{

	}

	protected override void PlaceItem ()
	{
		INVAbility ability = GlobalData.Player.Inventory.SlotAItem;
		if (ability == null)
			return;

		// Uses the full SpawnOffset with no obstruction check, unlike DropPosition.
		Vector3 pos = GlobalData.Player.VisualCenter.position + GetSpawnDirection()*SpawnOffset;

		GameObject prefab = null;

		// An ability with any other name leaves prefab null, so nothing spawns, though the drop
		// animation still plays.
		if (ability.Name == "Fireball")
			prefab = FireballPrefab;
		else if (ability.Name == "Black Blade")
			prefab = BladePrefab;
		else if (ability.Name == "Ice Shot")
			prefab = IcePrefab;
		else if (ability.Name == "Lightning")
			prefab = LightningPrefab;

		if (prefab != null)
		{
			GameObject spawnedPrefab = (GameObject) Object.Instantiate(prefab, pos, Quaternion.identity);

			if (RNRRotatingRoomManager.Instance != null)
			{
				RNRRotatingRoomManager.Instance.AddDynamicObject(spawnedPrefab);
			}
		}
	}
}
