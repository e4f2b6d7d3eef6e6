/*
 * Ability that fires one ice spear per use in the spawn direction and configures the spear from
 * the ability's upgrades. The spear is stored on the player as the active IceShot. CanBeUsed
 * allows a new spear only while no active IceShot is stored and mana covers ManaCost, which keeps
 * at most one spear alive.
 */
using UnityEngine;

[System.Serializable]
public class INVIceShot : INVAbility
{
	// Data
	public float SpawnOffset = 50;
	public float CenterProngLength = 150;
	public float SideLengthNormal = 50;
	public float SideLengthUpgraded = 150;
	public float FreezeTimeNormal = 1.5f;
    public float FreezeTimeUpgraded = 4.0f;
	public string AnimNormal = string.Empty;
	public string AnimUpgraded = string.Empty;
	
	// Constructor
	public INVIceShot() : base()
	{
		ItemBegan += new EventsDelegatesAndEnums.NotifyHandler(SpawnSpear);
	}
	
	// Spawn the ice spear
	private void SpawnSpear()
	{
		Vector3 spawnDir = GetSpawnDirection();
		GlobalData.Player.ForceSetFacingDirection(spawnDir);
		// The spear is centered SpawnOffset units (50 by default) along the normalized spawn
		// direction from the spawner origin.
		Vector3 iceCenter = GlobalData.Player.SpawnerOrigin.position + spawnDir.normalized * SpawnOffset;
		
		Quaternion iceRot = RNRHelper.GetZRotation(spawnDir);
		GameObject iceGO = GameObject.Instantiate(UsePrefab, iceCenter, iceRot) as GameObject;
		RNRIceShot iceShot = iceGO.GetComponent<RNRIceShot>();
		
		// Setup Data On Ice Shot
		iceShot.ContactDamage.DamageInfo.StaticDamage = GlobalData.Player.StatusEffects.AbilityBuffs;
		// The secondary upgrade lengthens the side prongs (150 instead of 50) and selects the
		// upgraded animation. The primary upgrade lengthens the freeze from 1.5 to 4 seconds.
		iceShot.SideLengthEnd = HasSecondaryUpgrade ? SideLengthUpgraded : SideLengthNormal;
		iceShot.ContactDamage.DamageInfo.FreezeLength = HasPrimaryUpgrade ? FreezeTimeUpgraded : FreezeTimeNormal;
		// Parented to the visual center so the spear moves with the player.
		iceShot.transform.parent = GlobalData.Player.VisualCenter;
		iceShot.AnimName = HasSecondaryUpgrade ? AnimUpgraded : AnimNormal;
		iceShot.ManaCost = ManaCost;
		
		Vector3 playerSpawnerPos = GlobalData.Player.SpawnerOrigin.position + (spawnDir * SpawnOffset);
		// A spawner above the visual center gets half a layer offset added to its z, and one below
		// gets it subtracted, so it sorts on the matching side of the player sprite.
		if(playerSpawnerPos.y > GlobalData.Player.VisualCenter.position.y)
		{
			playerSpawnerPos.z = GlobalData.Player.VisualCenter.position.z + RNRLayerManager.Instance.LayerElementOffset * 0.5f;
		}
		else
		{
			playerSpawnerPos.z = GlobalData.Player.VisualCenter.position.z - RNRLayerManager.Instance.LayerElementOffset * 0.5f;
		}
		
		// Set Spawner
		GlobalData.Player.SetSpawnerPosition(playerSpawnerPos);
		GlobalData.Player.AbilitySpawner.transform.rotation = RNRHelper.GetZRotation(spawnDir);
		
		GlobalData.Player.SetAnimationState("Shoot In");
		// While this reference is non-null, CanBeUsed refuses another spear.
		GlobalData.Player.IceShot = iceShot;
	}

	public override bool CanBeUsed()
	{
		if(GlobalData.Player.IceShot == null)
		{
			if (GlobalData.Player.Mana >= ManaCost)
			{
				return true;
			}
			
			// The can't-use sound plays only when no spear is active but mana is short. With an
			// active spear, use is refused silently.
			GlobalData.Player.PlaySFX(GlobalData.Instance.SFXCantUseItem);
		}

		return false;
	}
}
