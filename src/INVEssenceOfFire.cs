/*
 * Placed equipment. On use it adds FireballBuffCount charges to the player's Fireball ability, if
 * the inventory holds one, and shows the fire status icon. Its PlaceItem override spawns UsePrefab
 * at DropPosition under the player, optionally rotated to face the spawn direction, and asks the
 * player for a delayed color flash.
 */
using System;
using UnityEngine;

[System.Serializable]
public class INVEssenceOfFire : INVPlacedEquipment
{
    public float MeteorStartOffset = 10;
    public int FireballBuffCount = 10;
	public Color DelayFlashColor = Color.red;
	public float DelayFlashSpeed = 2.5f;
	public float FlashDelay = 0.5f;

    // Constructor
    public INVEssenceOfFire()
        : base()
    {
        this.ItemBegan += this.BuffAbility;
    }
    
    // Buff the ability that this key is for
    private void BuffAbility()
    {
        // The as-cast yields null when the item is missing or is not an INVFireball, and then both
        // the buff and the status icon are skipped.
        INVFireball fireball = GlobalData.Player.Inventory.GetItem("Fireball") as INVFireball;
        if (fireball != null)
        {
            fireball.BuffAbility(FireballBuffCount);
            GlobalData.UIManager.StatusEffectsUI.AddStatusIcon("STATUS_Fire");
        }
    }

    // Override
    protected override void PlaceItem()
    {
		Quaternion rotation = IsApplyFacingRotation ? RNRHelper.GetZRotation(GetSpawnDirection()) : Quaternion.identity;
		GameObject placed = (GameObject)GameObject.Instantiate(UsePrefab, DropPosition, rotation);
		// Parenting to the player makes the placed object move with them.
		placed.transform.parent = GlobalData.Player.transform;
		GlobalData.Player.FlashAfterSeconds(DelayFlashColor, DelayFlashSpeed, FlashDelay);
    }
}
