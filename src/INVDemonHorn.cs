/*
 * Equipment that owns one boomerang for as long as it is equipped. Equipping creates the boomerang
 * hidden on the player's layer. Each use throws it and spends mana, and unequipping unregisters
 * and destroys it.
 */
using UnityEngine;

[System.Serializable]
public class INVDemonHorn : INVEquipment 
{
	public RNRBoomerang Boomerang;
	
	public float SpawnOffset = 50f;
	
	public int ManaCost = 1;

	public INVDemonHorn ()
	{
		Equipped += CreateBoomerang;
		UnEquipped += DestroyBoomerang;
		ItemBegan += ThrowBoomerang;
	}

	public override bool CanBeUsed ()
	{
		// An active boomerang is still out, so a new throw waits until it is deactivated again.
		return (Boomerang != null && !Boomerang.gameObject.activeSelf && GlobalData.Player.Mana >= ManaCost);
	}

	private void CreateBoomerang()
	{
		RNRActor player = GlobalData.Player.Actor;

		Boomerang = ((GameObject) Object.Instantiate(UsePrefab, player.VisualCenter.position, Quaternion.identity)).GetComponentInChildren<RNRBoomerang>();

		GlobalData.Player.SetBoomerang(Boomerang);

		RNRLayerManager.AddToManager(Boomerang.GetComponent<RNRLayerElement>(), player.CurrentLayer.Name);

		// Starting inactive is what CanBeUsed reads as ready to throw.
		Boomerang.gameObject.SetActive(false);
	}

	private void DestroyBoomerang()
	{
		RNRLayerManager.RemoveElementFromLayer(Boomerang.GetComponent<RNRLayerElement>());

		GlobalData.Player.SetBoomerang(null);

		Boomerang.UnsubscribeEvents();
		Object.Destroy(Boomerang.gameObject);
		Boomerang = null;
	}
	
	private void ThrowBoomerang()
	{
		Boomerang.Throw(GetSpawnDirection());
		
		GlobalData.Player.SpendMana(ManaCost);
	}
}
