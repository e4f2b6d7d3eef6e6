/*
 * Restores the corrupted north desert. The wave-spawn flag disables the spawn trigger and opens
 * its door, the cave puzzle flag opens the chain door and kills its four switches, and the spell
 * book is removed if the Meteor item is held. SaveZoneState writes the two door flags back
 * according to whether each door is open.
 */
using UnityEngine;

using EventsDelegatesAndEnums;

public class WM_DesertNorthCorrupt_SaveData : RNRLevelInitializer 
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
            // The trigger collider is disabled along with the door so that both show the completed
            // state; only the door is checked when saving.
            DeactivateCollider(WaveSpawnTrigger);
            OpenDoor(WaveSpawnDoor);
        }

        if (HasProperty(RNRSaveStrings.WM_DesertNorth_CavePuzzleSolved))
        {
            OpenDoor(ChainSwitchDoor);
            ChainSwitchA.KillSwitch();
            ChainSwitchB.KillSwitch();
            ChainSwitchC.KillSwitch();
            ChainSwitchD.KillSwitch();
        }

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
