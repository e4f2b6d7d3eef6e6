/*
 * Restores the corrupted north desert zone. The cave puzzle flag opens the chain door and kills
 * all four of its switches, and the spell book is removed once the player owns the Meteor item.
 * SaveZoneState turns the open state of the wave-spawn door and the chain door back into flags.
 */
using UnityEngine;

using EventsDelegatesAndEnums;

public class RNR_WM_DesertNorthCorrupt_SaveData : RNRLevelInitializer 
{
    public Collider WaveSpawnTrigger;
    public RNRDoor WaveSpawnDoor;
    public RNRDoor ChainSwitchDoor;
    public RNRDamageSwitchHelper ChainSwitchA;
    public RNRDamageSwitchHelper ChainSwitchB;
    public RNRDamageSwitchHelper ChainSwitchC;
    public RNRDamageSwitchHelper ChainSwitchD;

    public GameObject SpellBook;

    public override void InitializeZone()
    {
        if (HasProperty(RNRSaveStrings.WM_DesertNorth_WaveSpawnerComplete))
        {
        }

        if (HasProperty(RNRSaveStrings.WM_DesertNorth_CavePuzzleSolved))
        {
            OpenDoor(ChainSwitchDoor);
            ChainSwitchA.KillSwitch();
            ChainSwitchB.KillSwitch();
            ChainSwitchC.KillSwitch();
            ChainSwitchD.KillSwitch();
        }

        // This reads the live inventory at load time, not a zone flag, so this class saves nothing
        // that affects it.
        if (GlobalData.Player.Inventory.ContainsItem("Meteor"))
        {
            Destroy(SpellBook);
        }
    }

    public override void SaveZoneState()
    {
        if (WaveSpawnDoor.IsOpen)
        {
            SaveProperty(RNRSaveStrings.WM_DesertNorth_WaveSpawnerComplete);
        }

        if (ChainSwitchDoor.IsOpen)
        {
            SaveProperty(RNRSaveStrings.WM_DesertNorth_CavePuzzleSolved);
        }
    }
}
