/*
 * Restores the corrupted castle. Flags reopen the west door and the east shortcut, and saving
 * records the wave-spawner block and east shortcut doors before the base save runs. The west door
 * flag is only read here, never written.
 */
using UnityEngine;

using EventsDelegatesAndEnums;

public class WM_Castle_Corrupt_SaveData : RNRLevelInitializer 
{
    public RNRPlayerTrigger WaveSpawnerTrigger;
    public RNRDoor WaveSpawnerBlock;
    public RNRDoor EastShortCutDoor;
    public RNRDamageSwitchHelper EastShortCutDamageSwitch;
    public RNRDoor WestDoor;

    public override void InitializeZone()
    {
        if (HasProperty(RNRSaveStrings.WM_Castle_WestDoorOpen))
        {
            OpenDoor(WestDoor);
        }

        if (HasProperty(RNRSaveStrings.WM_Castle_WavespawnerFinished))
        {
        }

        if(HasProperty(RNRSaveStrings.WM_Castle_EastShortCutOpen))
        {
            OpenDoor(EastShortCutDoor);
            // Destroy on a component removes only the damage switch script and leaves its
            // GameObject in the scene.
            Destroy(EastShortCutDamageSwitch);
        }
    }

    public override void SaveZoneState()
    {
        if (WaveSpawnerBlock.IsOpen)
        {
            SaveProperty(RNRSaveStrings.WM_Castle_WavespawnerFinished);
        }

        if (EastShortCutDoor.IsOpen)
        {
            SaveProperty(RNRSaveStrings.WM_Castle_EastShortCutOpen);
        }

        base.SaveZoneState();
    }
}
