/*
 * Restores and records the state of a tower zone's shortcuts, crossings and tentacle boss through
 * named save flags. InitializeZone reads each flag, opens the matching doors and disables the
 * switches beside them. For the tentacle flag it swaps the boss for a teleporter. SaveZoneState
 * writes each flag back from a single representative door per group, so restoring a group opens
 * more objects than its save condition checks. GiveTentaDeathString lets the boss's death set its
 * flag directly instead of waiting for the door to open.
 */
using UnityEngine;

public class DUN_DemonTower_SaveData : RNRLevelInitializer
{
    [HideInInspector]
    public RNRDoor CentralRoomNWDoor;
    [HideInInspector]
    public RNRDoor CentralRoomSEDoor;
    [HideInInspector]
    public RNRDoor CentralRoomShortcutDoor;
    [HideInInspector]
    public RNRDoor CentralRoomCDoor;
    [HideInInspector]
    public RNRPressureSwitch CentraRoomNWSwitch;
    [HideInInspector]
    public RNRPressureSwitch CentraRoomSESwitch;
    [HideInInspector]
    public RNRDamageSwitchHelper ShadowSwitch;


    [HideInInspector]
    public RNRDoor CrossingDoor0;
    [HideInInspector]
    public RNRPressureSwitch CrossingSwitch0;

    [HideInInspector]
    public RNRPressureSwitch CrossingSwitch1;

    [HideInInspector]
    public RNRDoor BossDoor;

    [HideInInspector]
    public RNRDoor CrossingDoor2;
    [HideInInspector]
    public RNRPressureSwitch CrossingSwitch2;

    [HideInInspector]
    public RNRDoor CrossingDoor4_1;
    [HideInInspector]
    public RNRDoor CrossingDoor4_2;
    [HideInInspector]
    public RNRPressureSwitch CrossingSwitch4;

    [HideInInspector]
    public RNRPressureSwitch SpikeSeaSwitch;
    [HideInInspector]
    public RNRDoor SpikeSeaDoor;

    [HideInInspector]
    public RNRDoor EastShortCutDoorA;
    [HideInInspector]
    public RNRDoor EastShortCutDoorB;

    [HideInInspector]
    public RNRPressureSwitch WestShortCutSwitch;
    [HideInInspector]
    public RNRDoor WestShortCutDoorA;
    [HideInInspector]
    public RNRDoor WestShortCutDoorB;

    [HideInInspector]
    public RNRDoor FinalBossDoor;
    [HideInInspector]
    public GameObject TentaBoss;
    [HideInInspector]
    public GameObject Teleporter;

    [HideInInspector]
    public Collider TentaBossTrigger;
    [HideInInspector]
    public Collider TentaProtector;


    public DUN_DemonTower_SaveData() { }

    /// <summary>
    /// Each flag is checked on its own, and no object is touched by two blocks, so the order of the
    /// blocks does not change the result.
    /// </summary>
    public override void InitializeZone()
    {
        if (HasProperty(RNRSaveStrings.DUN_DemonTower_StartingRoomWestShortCutOpen))
        {
            OpenDoor(CentralRoomNWDoor);
        }

        if (HasProperty(RNRSaveStrings.DUN_DemonTower_StartingRoomEastShortCutOpen))
        {
            // The east flag opens three doors and kills the shadow switch, yet SaveZoneState sets
            // it from CentralRoomSEDoor alone.
            OpenDoor(CentralRoomSEDoor);
            OpenDoor(CentralRoomCDoor);
            OpenDoor(CentralRoomShortcutDoor);

            ShadowSwitch.KillSwitch();
        }

        if (HasProperty(RNRSaveStrings.DUN_DemonTower_CentralRoomNorthShortCutOpen))
        {
            OpenDoor(CrossingDoor0);
            // Each crossing group turns off its pressure switch after opening its door.
            CrossingSwitch0.Disable();
        }

        if (HasProperty(RNRSaveStrings.DUN_DemonTower_BossDoorOpen))
        {
            OpenDoor(BossDoor);
            CrossingSwitch1.Disable();
        }

        if (HasProperty(RNRSaveStrings.DUN_DemonTower_CentralRoomWestShortCutOpen))
        {
            OpenDoor(CrossingDoor2);
            CrossingSwitch2.Disable();
        }

        if (HasProperty(RNRSaveStrings.DUN_DemonTower_CentralRoomSouthShortCutOpen))
        {
            OpenDoor(CrossingDoor4_1);
            OpenDoor(CrossingDoor4_2);
            CrossingSwitch4.Disable();
        }

        if (HasProperty(RNRSaveStrings.DUN_DemonTower_EastLargeShortCutOpen))
        {
            SpikeSeaSwitch.Disable();
            OpenDoor(SpikeSeaDoor);
            OpenDoor(EastShortCutDoorA);
            OpenDoor(EastShortCutDoorB);
        }

        if (HasProperty(RNRSaveStrings.DUN_DemonTower_WestShortCutOpen))
        {
            WestShortCutSwitch.Disable();
            OpenDoor(WestShortCutDoorA);
            OpenDoor(WestShortCutDoorB);
        }

        // A beaten tentacle boss is restored with the final door open, the boss object inactive,
        // the teleporter active, and both the boss trigger and the protector collider disabled.
        if (HasProperty(RNRSaveStrings.DUN_DemonTower_TentacleDestroyed))
        {
            OpenDoor(FinalBossDoor);
            TentaBoss.SetActive(false);
            Teleporter.SetActive(true);
            TentaBossTrigger.enabled = false;
            TentaProtector.enabled = false;
        }
    }

    public override void SaveZoneState()
    {
        // Each flag follows one door per group. For the paired groups (CrossingDoor4_1 with
        // CrossingDoor4_2, SpikeSeaDoor with the east doors, WestShortCutDoorA with
        // WestShortCutDoorB) only the first door is checked.
        if (CentralRoomNWDoor.IsOpen)
        {
            SaveProperty(RNRSaveStrings.DUN_DemonTower_StartingRoomWestShortCutOpen);
        }

        if (CentralRoomSEDoor.IsOpen)
        {
            SaveProperty(RNRSaveStrings.DUN_DemonTower_StartingRoomEastShortCutOpen);
        }

        if (CrossingDoor0.IsOpen)
        {
            SaveProperty(RNRSaveStrings.DUN_DemonTower_CentralRoomNorthShortCutOpen);
        }

        if (BossDoor.IsOpen)
        {
            SaveProperty(RNRSaveStrings.DUN_DemonTower_BossDoorOpen);
        }

        if (CrossingDoor2.IsOpen)
        {
            SaveProperty(RNRSaveStrings.DUN_DemonTower_CentralRoomWestShortCutOpen);
        }

        if (CrossingDoor4_1.IsOpen)
        {
            SaveProperty(RNRSaveStrings.DUN_DemonTower_CentralRoomSouthShortCutOpen);
        }

        if (SpikeSeaDoor.IsOpen)
        {
            SaveProperty(RNRSaveStrings.DUN_DemonTower_EastLargeShortCutOpen);
        }

        if (WestShortCutDoorA.IsOpen)
        {
            SaveProperty(RNRSaveStrings.DUN_DemonTower_WestShortCutOpen);
        }

        // An open FinalBossDoor is treated as proof that the tentacle boss is gone; this is the
        // same flag GiveTentaDeathString sets.
        if (FinalBossDoor.IsOpen)
        {
            SaveProperty(RNRSaveStrings.DUN_DemonTower_TentacleDestroyed);
        }
    }

    /// <summary>
    /// Sets the tentacle flag directly, so it is saved even before FinalBossDoor reads as open.
    /// </summary>
    public void GiveTentaDeathString()
    {
        SaveProperty(RNRSaveStrings.DUN_DemonTower_TentacleDestroyed);
    }
}
