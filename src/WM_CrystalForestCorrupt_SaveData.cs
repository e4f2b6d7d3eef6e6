/*
 * Restores the corrupted crystal forest. The tower puzzle flag kills all four boomerang chain
 * switches and opens their door, and the spell book is destroyed when the inventory already holds
 * the Chaos Ritual item. SaveZoneState marks the puzzle as solved whenever the chain door is open,
 * so opening that door by any means sets the flag.
 */
using UnityEngine;

using EventsDelegatesAndEnums;

public class WM_CrystalForestCorrupt_SaveData : RNRLevelInitializer 
{
    public RNRDamageSwitchHelper BoomerangChainSwitchFire;
    public RNRDamageSwitchHelper BoomerangChainSwitchShadow;
    public RNRDamageSwitchHelper BoomerangChainSwitchIce;
    public RNRDamageSwitchHelper BoomerangChainSwitchLightning;
    public RNRDoor BoomerangChainDoor;
    public GameObject SpellBook;

    public override void InitializeZone()
    {
        if(HasProperty(RNRSaveStrings.WM_CrystalForestCorrupt_TowerPuzzleSolved))
        {
            BoomerangChainSwitchFire.KillSwitch();
            BoomerangChainSwitchIce.KillSwitch();
            BoomerangChainSwitchShadow.KillSwitch();
            BoomerangChainSwitchLightning.KillSwitch();
            OpenDoor(BoomerangChainDoor);
        }

        if (GlobalData.Player.Inventory.ContainsItem("Chaos Ritual"))
        {
            Destroy(SpellBook);
        }
    }

    public override void SaveZoneState()
    {
        if (BoomerangChainDoor.IsOpen)
        {
            SaveProperty(RNRSaveStrings.WM_CrystalForestCorrupt_TowerPuzzleSolved);
        }
    }
}
