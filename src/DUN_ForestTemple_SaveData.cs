/*
 * Restores and records forest temple progress through named save flags. InitializeZone opens doors
 * by calling each door's own OpenDoor method and sets the visibility of the two Lestra objects.
 * SaveZoneState writes each flag from whether one door in its group is open.
 */
using UnityEngine;

public class DUN_ForestTemple_SaveData : RNRLevelInitializer 
{
    [HideInInspector]
    public GameObject LestraA;
    [HideInInspector]
    public GameObject LestraB;
    [HideInInspector]
    public RNRForestTempleDoor FinalExtraDoor;
    [HideInInspector]
    public RNRForestTempleDoor ExtraDoor;
    [HideInInspector]
    public RNRForestTempleDoor ShortCutDoor;
    [HideInInspector]
    public RNRPressureSwitch ShortCutPressureSwitch;
    [HideInInspector]
    public Collider MiniBossTrigger;
    [HideInInspector]
    public RNRForestTempleDoor MiniBossDoor1;
    [HideInInspector]
    public RNRForestTempleDoor MiniBossDoor2;

    [HideInInspector]
    public RNRForestTempleDoor PrimaryDoor1;
    [HideInInspector]
    public RNRForestTempleDoor PrimaryDoor2;
    [HideInInspector]
    public RNRForestTempleDoor PrimaryDoor3;
    [HideInInspector]
    public RNRForestTempleDoor PrimaryDoor4;
    [HideInInspector]
    public RNRForestTempleDoor PrimaryLightDoor;

    [HideInInspector]
    public RNRForestTempleDoor Puzzle2SecondDoor;

    public DUN_ForestTemple_SaveData() {}

    public override void InitializeZone()
    {
        // The mini-boss flag opens both doors and turns off the trigger collider; the save side
        // checks MiniBossDoor2 only.
        if (HasProperty(RNRSaveStrings.DUN_ForestTemple_MiniBossDefeated))
        {
            MiniBossDoor1.OpenDoor();
            MiniBossDoor2.OpenDoor();
            MiniBossTrigger.enabled = false;
        }

        // Reaching the second gate hides LestraA and shows LestraB.
        if (HasProperty(RNRSaveStrings.DUN_ForestTemple_SecondGateOpen))
        {
            Puzzle2SecondDoor.OpenDoor();
            LestraA.SetActive(false);
            LestraB.SetActive(true);
        }

        // This block runs after the second-gate block, so when both flags are set, both Lestra
        // objects end up inactive. Swapping the order would leave LestraB visible.
        if (HasProperty(RNRSaveStrings.DUN_ForestTemple_BossWayOpen))
        {
            PrimaryDoor1.OpenDoor();
            PrimaryDoor2.OpenDoor();
            PrimaryDoor3.OpenDoor();
            PrimaryDoor4.OpenDoor();
            PrimaryLightDoor.OpenDoor();
            LestraA.SetActive(false);
            LestraB.SetActive(false);
        }

        if (HasProperty(RNRSaveStrings.DUN_ForestTemple_ShortCutOpen))
        {
            // The shortcut switch is disabled once its door is restored open.
            ShortCutDoor.OpenDoor();
            ShortCutPressureSwitch.Disable();
        }

        if (HasProperty(RNRSaveStrings.DUN_ForestTemple_SouthEastSecretOpen))
        {
            ExtraDoor.OpenDoor();
        }

        if (HasProperty(RNRSaveStrings.DUN_ForestTemple_SouthWestSecretOpen))
        {
            FinalExtraDoor.OpenDoor();
        }

    }

    public override void SaveZoneState()
    {
        if (Puzzle2SecondDoor.IsOpen)
        {
            SaveProperty(RNRSaveStrings.DUN_ForestTemple_SecondGateOpen);
        }

        // PrimaryDoor1 stands for all five primary and light doors that the restore opens.
        if (PrimaryDoor1.IsOpen)
        {
            SaveProperty(RNRSaveStrings.DUN_ForestTemple_BossWayOpen);
        }

        if (MiniBossDoor2.IsOpen)
        {
            SaveProperty(RNRSaveStrings.DUN_ForestTemple_MiniBossDefeated);
        }

        if (FinalExtraDoor.IsOpen)
        {
            SaveProperty(RNRSaveStrings.DUN_ForestTemple_SouthWestSecretOpen);
        }

        if (ExtraDoor.IsOpen)
        {
            SaveProperty(RNRSaveStrings.DUN_ForestTemple_SouthEastSecretOpen);
        }

        if (ShortCutDoor.IsOpen)
        {
            SaveProperty(RNRSaveStrings.DUN_ForestTemple_ShortCutOpen);
        }
    }
}
