/*
 * Consumable that fully restores both health and mana, using MaxHealth as the amount for each.
 */
using UnityEngine;

[System.Serializable]
public class INVHeartOfTheInnocent : INVConsumable
{
	public INVHeartOfTheInnocent()
	{
		ItemBegan += RefillPlayerHealthAndMana;
	}
	
	public override void SetupItemValues ()
	{
		base.SetupItemValues ();
	}
	
	public override bool CanBeUsed()
	{
		// Usable while one is held and either health or mana is below the MaxHealth value.
		return (Count > 0 && GlobalData.Player.Health < GlobalData.Player.MaxHealth) || (Count > 0 && GlobalData.Player.Mana < GlobalData.Player.MaxHealth);
	}
	
	private void RefillPlayerHealthAndMana()
	{
		GlobalData.Player.HealDamage(GlobalData.Player.MaxHealth);
		GlobalData.Player.HealMana(GlobalData.Player.MaxHealth);
	}
}
