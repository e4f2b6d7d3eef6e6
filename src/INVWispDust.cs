/*
 * Consumable that raises the player's hangover level and shows a particle that follows the player.
 * It is usable whenever the player is not invincible.
 */
using UnityEngine;

[System.Serializable]
public class INVWispDust : INVConsumable 
{
	public INVWispDust()
	{
		ItemBegan -= SpawnUseParticle;
		ItemBegan += UseWispDust;
	}

	public override bool CanBeUsed ()
	{
		return !GlobalData.Player.IsInvincible;
	}

	private void UseWispDust()
	{
		GlobalData.Player.IncreaseHangoverLevel();

		if(UseParticle != null)
		{
			// Parented to the visual center and destroyed after the active hangover's
			// invincibility length, which is read after the level was raised.
			GameObject obj = (GameObject) GameObject.Instantiate(UseParticle, GlobalData.Player.VisualCenter.position + GlobalData.Player.UseParticleOffset, UseParticle.transform.rotation);
			obj.transform.parent = GlobalData.Player.VisualCenter;
			GameObject.Destroy(obj, GlobalData.Player.ActiveHangoverInfo.InvincibilityLength);
		}
	}
}
