/*
 * Rebuilds the castle zone from saved flags and records them again on save. Each opened obstacle
 * has its own flag. InitializeZone reads it to move a gate, disable colliders, switches or
 * triggers, and open doors. SaveZoneState writes each flag back from the live state, such as a
 * disabled gate collider or an open door, and ends with the base save. A gate counts as open when
 * it sits at a fixed height, and the west door flag is read here but never written.
 */
using UnityEngine;


using EventsDelegatesAndEnums;

public class WM_Castle_SaveData : RNRLevelInitializer 
{
    public Transform GateOne;
    /// <summary>
    /// The world-space y the gate is placed at when it loads as open; its x and z are kept.
    /// </summary>
    public float GateOneUp_Y_Position;
    public Collider GateOneCollider;
    public RNRPressureSwitch GateOnePressureSwitch;
    public Transform GateTwo;
    public float GateTwoUp_Y_Position;
    public Collider GateTwoCollider;
    public RNRPressureSwitch GateTwoPressureSwitch;
    public RNRDoor WestDoor;
    public RNRPlayerTrigger WaveSpawnerTrigger;
    public RNRDoor WaveSpawnerBlock;
    public RNRDoor CaveShortCutDoor;
    public RNRPressureSwitch CaveShortPressureSwitch;
    public RNRDoor ShrineShortCutDoor;
    public RNRPressureSwitch ShrineShortPressureSwitch;
    public RNRDoor WestShortCutDoor;
    public RNRDamageSwitchHelper WestShortCutDamageSwitch;
    public RNRDoor EastShortCutDoor;
    public RNRDamageSwitchHelper EastShortCutDamageSwitch;

    public override void InitializeZone()
    {
        if (HasProperty(RNRSaveStrings.WM_Castle_GateOneOpen))
        {
            // Rebuilds the position with only y replaced; for example, a gate at (4, 0, 2) with
            // GateOneUp_Y_Position 6 ends at (4, 6, 2).
            GateOne.position = new Vector3(GateOne.position.x, GateOneUp_Y_Position, GateOne.position.z);
            // SaveZoneState reads this collider, not the transform, so disabling it here keeps the
            // gate flag saved on the next save.
            DeactivateCollider(GateOneCollider);
            DeactivatePressure(GateOnePressureSwitch);
        }

        if (HasProperty(RNRSaveStrings.WM_Castle_GateTwoOpen))
        {
            GateTwo.position = new Vector3(GateTwo.position.x, GateTwoUp_Y_Position, GateTwo.position.z);
            DeactivateCollider(GateTwoCollider);
            DeactivatePressure(GateTwoPressureSwitch);
        }

        if (HasProperty(RNRSaveStrings.WM_Castle_WestDoorOpen))
        {
            OpenDoor(WestDoor);
        }

        if (HasProperty(RNRSaveStrings.WM_Castle_WavespawnerFinished))
        {
            DisablePlayerTrigger(WaveSpawnerTrigger);
            OpenDoor(WaveSpawnerBlock);
        }

        if(HasProperty(RNRSaveStrings.WM_Castle_CaveShortCutOpen))
        {
            OpenDoor(CaveShortCutDoor);
            DeactivatePressure(CaveShortPressureSwitch);
        }

        if(HasProperty(RNRSaveStrings.WM_Castle_WestShortCutOpen))
        {
            OpenDoor(WestShortCutDoor);
            // Destroy on the RNRDamageSwitchHelper removes only that component; shortcuts opened
            // by pressure switches deactivate the switch instead.
            Destroy(WestShortCutDamageSwitch);
        }

        if(HasProperty(RNRSaveStrings.WM_Castle_ShrineShortCutOpen))
        {
            OpenDoor(ShrineShortCutDoor);
            DeactivatePressure(ShrineShortPressureSwitch);
        }

        if(HasProperty(RNRSaveStrings.WM_Castle_EastShortCutOpen))
        {
            OpenDoor(EastShortCutDoor);
            Destroy(EastShortCutDamageSwitch);
        }
    }

    public override void SaveZoneState()
    {
        if (!GateOneCollider.enabled)
        {
            SaveProperty(RNRSaveStrings.WM_Castle_GateOneOpen);
        }

        if (!GateTwoCollider.enabled)
        {
            SaveProperty(RNRSaveStrings.WM_Castle_GateTwoOpen);
        }

        // A finished wave spawner is judged by its blocking door being open, which matches the
        // OpenDoor call on load.
        if (WaveSpawnerBlock.IsOpen)
        {
            SaveProperty(RNRSaveStrings.WM_Castle_WavespawnerFinished);
        }

        if (CaveShortCutDoor.IsOpen)
        {
            SaveProperty(RNRSaveStrings.WM_Castle_CaveShortCutOpen);
        }

        if (ShrineShortCutDoor.IsOpen)
        {
            SaveProperty(RNRSaveStrings.WM_Castle_ShrineShortCutOpen);
        }

        if (WestShortCutDoor.IsOpen)
        {
            SaveProperty(RNRSaveStrings.WM_Castle_WestShortCutOpen);
        }

        if (EastShortCutDoor.IsOpen)
        {
            SaveProperty(RNRSaveStrings.WM_Castle_EastShortCutOpen);
        }
        base.SaveZoneState();
    }
}
