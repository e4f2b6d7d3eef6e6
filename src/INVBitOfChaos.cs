/*
 * Using this placed item places nothing. It applies one random player status effect and starts one
 * random spawning effect each time. The drop animation subscribed by the base constructor still
 * plays.
 */
using UnityEngine;

[System.Serializable]
public class INVBitOfChaos : INVPlacedEquipment 
{
	public INVBitOfChaos ()
	{
		// Removing PlaceItem works because this delegate compares equal to the one the base
		// constructor added, so no prefab is placed on use.
		ItemBegan -= PlaceItem;
		ItemBegan += ApplyStatusEffect;
	}
	
	protected override void PlaceItem()
	{
		base.PlaceItem();
	}
	
	private void ApplyStatusEffect()
	{
		// Integer Random.Range excludes the maximum, so this gives 0 to 8. Values 2 through 8 each
		// select one effect (1 in 9), while both 0 and 1 fall to the soul bonus (2 in 9).
		int playerRand = Random.Range(0, 9);

		if(playerRand > 7)
		{
			GlobalData.Player.StatusEffects.ApplyManaRegen();
		}
		else if(playerRand > 6)
		{
			GlobalData.Player.StatusEffects.ApplyManaDrain();
		}
		else if(playerRand > 5)
		{
			GlobalData.Player.StatusEffects.ApplyDOT();
		}
		else if(playerRand > 4)
		{
			GlobalData.Player.StatusEffects.ApplyAbilityBuff();
		}
		else if(playerRand > 3)
		{
			GlobalData.Player.StatusEffects.ApplySpeedBoost();
		}
		else if(playerRand > 2)
		{
			GlobalData.Player.StatusEffects.ApplySlow();
		}
		else if(playerRand > 1)
		{
			GlobalData.Player.StatusEffects.ApplyInvincibility();
		}
		else
		{
			GlobalData.Player.StatusEffects.ApplySoulBonus();
		}
		
		// Gives 0 to 5, so each of the six spawn effects has a 1 in 6 chance.
		int enemyRand = Random.Range(0, 6);
		
		if(enemyRand > 4)
		{
			GlobalData.Player.StatusEffects.BeginPuddleSpawn();
		}
		else if(enemyRand > 3)
		{
			GlobalData.Player.StatusEffects.BeginBombSpawn();
		}
		else if(enemyRand > 2)
		{
			GlobalData.Player.StatusEffects.BeginBulletSpawn();
		}
		else if(enemyRand > 1)
		{
			GlobalData.Player.StatusEffects.BeginDemonballSpawn();
		}
		else if(enemyRand > 0)
		{
			GlobalData.Player.StatusEffects.BeginIceSpawn();
		}
		else
		{
			GlobalData.Player.StatusEffects.BeginLCSpawn();
		}
	}
}
