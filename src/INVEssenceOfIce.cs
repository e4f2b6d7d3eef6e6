/*
 * Consumable that on use adds IceBuffCount charges to the player's Ice Shot and shows the ice
 * status icon when that ability is owned. It then spawns an explosion described by ExplosionInfo
 * at the player's visual center.
 */
using System;
using UnityEngine;

[System.Serializable]
public class INVEssenceOfIce : INVConsumable
{
    public RNRExplosionInfo ExplosionInfo;
    public int IceBuffCount = 10;
    public float BossFreezeDuration = 4;

    // Constructor
    public INVEssenceOfIce()
        : base()
    {
        this.ItemBegan += this.BuffIceShot;
        ItemBegan += SpawnExplosion;
    }

    // Buff the ice shot ability
    private void BuffIceShot()
    {
        // A missing or differently typed item gives null, which skips both the buff and the icon.
        INVIceShot iceShot = GlobalData.Player.Inventory.GetItem("Ice Shot") as INVIceShot;
        if (iceShot != null)
        {
            iceShot.BuffAbility(IceBuffCount);
            GlobalData.UIManager.StatusEffectsUI.AddStatusIcon("STATUS_Ice");
        }
    }
    
    private void SpawnExplosion()
    {
        RNRHelper.SpawnExplosion(GlobalData.Player.VisualCenter.position, ExplosionInfo);
    }
}
