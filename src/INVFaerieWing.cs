/*
 * Consumable that restores a fraction of the player's MaxHealth value as mana.
 */
using UnityEngine;

[System.Serializable]
public class INVFaerieWing : INVConsumable
{
	public float HealPercent = 0.25f;

	public INVFaerieWing()
	{
		ItemBegan += HealMana;
	}
	
	public override void SetupItemValues ()
	{
		base.SetupItemValues ();
	}
	
	public override bool CanBeUsed()
	{
		return Count > 0 && GlobalData.Player.Mana < GlobalData.Player.MaxHealth;
	}
	
	private void HealMana()
	{
		// The cast truncates: with MaxHealth 10 and 0.25, the player gets 2 mana, not 2.5.
		GlobalData.Player.HealMana((int)(HealPercent*GlobalData.Player.MaxHealth));
	}
}
