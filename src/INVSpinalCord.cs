/*
 * Consumable that gives the player a timed speed boost with a ghosting effect. It cannot be used
 * while a boost is already active.
 */
using UnityEngine;

[System.Serializable]
public class INVSpinalCord : INVConsumable
{
	public float SpeedBoostLength = 10f;
	public float SpeedBoostAmount = 1.5f;
	
	public INVSpinalCord()
	{
		ItemBegan += IncreasePlayerSpeed;
	}
	
	public override void SetupItemValues ()
	{
		base.SetupItemValues ();
	}
	
	public override bool CanBeUsed()
	{
		return Count > 0 && !GlobalData.Player.IsBoosting;
	}
	
	private void IncreasePlayerSpeed()
	{
		GlobalData.Player.ApplySpeedBoost(SpeedBoostLength, SpeedBoostAmount);
		GlobalData.Player.BeginGhosting();
	}
}
