/*
 * Consumable that revives the player at half MaxHealth by default, sets off an explosion at them
 * and makes them invincible for InvincibilityLength.
 */
using UnityEngine;

[System.Serializable]
public class INVPhoenixFeather : INVConsumable
{
	public RNRExplosionInfo ExplosionInfo;
	public float HealPercent = 0.5f;
	public float InvincibilityLength = 5f;
	
	public INVPhoenixFeather()
	{
		ItemBegan += UseFeather;
	}

	private void UseFeather()
	{
		// The cast truncates, so MaxHealth 7 revives with 3.
		GlobalData.Player.Revive((int)(HealPercent*GlobalData.Player.MaxHealth));

		RNRHelper.SpawnExplosion(GlobalData.Player.VisualCenter.position, ExplosionInfo);
		
		GlobalData.Player.HealthComponent.MakeInvincible(InvincibilityLength);
	}
}
