using UnityEngine;

/// <summary>
/// The melee ability. Equipping creates the swinging blade from UsePrefab under the hero; each use
/// requests a swing toward the spawn direction. It costs no mana: hits on enemies restore it.
/// </summary>
[System.Serializable]
public class INVBlackBlade : INVAbility
{
	public float LengthNormal = 1.0f;
	public float LengthExtended = 1.5f;
	public int ManaRegenNormal = 1;
	public int ManaRegenBuffed = 2;

	private RNRBlackBlade _blade;

	public INVBlackBlade()
	{
		ManaCost = 0;
		Equipped += CreateBlade;
		UnEquipped += DestroyBlade;
		ItemBegan += Swing;
	}

	private void CreateBlade()
	{
		if (_blade != null || UsePrefab == null)
		{
			return;
		}

		Transform parent = GlobalData.Player.VisualCenter;
		GameObject bladeObject = (GameObject)Object.Instantiate(UsePrefab, parent.position, Quaternion.identity);
		bladeObject.transform.parent = parent;
		_blade = bladeObject.GetComponent<RNRBlackBlade>();
		// Initialized now, since the blade stays inactive between swings and its Start would only
		// run on the first swing, after BeginSwing has already read the owner.
		_blade.Initialize();
		bladeObject.SetActive(false);
	}

	private void DestroyBlade()
	{
		if (_blade == null)
		{
			return;
		}

		InterruptSwing();
		Object.Destroy(_blade.gameObject);
		_blade = null;
	}

	private void Swing()
	{
		if (_blade != null)
		{
			_blade.RequestSwing(GetSpawnDirection());
		}
	}

	/// <summary>
	/// Stops a running swing at once; the blade then ends the slot A use through the inventory.
	/// </summary>
	public void InterruptSwing()
	{
		if (_blade != null && _blade.gameObject.activeSelf)
		{
			_blade.InterruptSwing();
		}
	}

	public override void ForceEndItemUse()
	{
		if (_blade != null && _blade.gameObject.activeSelf)
		{
			InterruptSwing();
		}
		else
		{
			base.ForceEndItemUse();
		}
	}
}
