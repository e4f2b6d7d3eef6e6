/*
 * Restores and records the progress of a castle zone as named save flags. InitializeZone reads
 * each flag through HasProperty and puts the matching doors, pressure plates, triggers, colliders
 * and bomb wall into their finished state. SaveZoneState does the reverse and works out each flag
 * from the live scene, mostly from whether a door is open. The two methods mirror each other, so a
 * flag added to one needs its counterpart in the other. The fields are wired in the scene and
 * hidden from the Inspector, and each one that is read must be assigned before either method runs.
 */
using UnityEngine;

public class DUN_Castle_SaveData : RNRLevelInitializer 
{
    [HideInInspector]
    public RNRPlayerTrigger SecondAmonCinTrigger;
    [HideInInspector]
    public RNRDoor AmonCinDoor;
    [HideInInspector]
    public GameObject AmonSprite;
    [HideInInspector]
    public Collider AmonCinTigger;
    [HideInInspector]
    public Collider AmonWaveTrigger;

    [HideInInspector]
    public RNRPressureSwitch ShortCutPressurePlate;
    [HideInInspector]
    public RNRDoor ShortCutDoor1;
    [HideInInspector]
    public RNRDoor ShortCutDoor2;

    [HideInInspector]
    public RNRPressureSwitch MonsterPressurePlate;
    [HideInInspector]
    public RNRDoor MonsterPressureBlock;

    [HideInInspector]
    public RNRPlayerTrigger WaveSpawnerTrigger;
    [HideInInspector]
    public RNRDoor WaveSpawnBlock;

    [HideInInspector]
    public RNRBombWall BombWall1;

    [HideInInspector]
    public RNRPressureSwitch WestEntrancePressurePlate;
    [HideInInspector]
    public RNRDoor WestEntranceDoor;

    [HideInInspector]
    public RNRDoor WizardDoor;

    [HideInInspector]
    public RNRDoor FirstPuzzleDoor;

    public DUN_Castle_SaveData()
    {

    }

    public override void InitializeZone()
    {
        // The whole second cinematic is undone at once: both trigger colliders and the player
        // trigger are switched off and the door is opened. The sprite is destroyed rather than
        // hidden.
        if (HasProperty(RNRSaveStrings.DUN_CAS_SecondAmonCinDone))
        {
            DeactivateCollider(AmonCinTigger);
            DisablePlayerTrigger(SecondAmonCinTrigger);
            OpenDoor(AmonCinDoor);
             
            Destroy(AmonSprite);

            DeactivateCollider(AmonWaveTrigger);
        }

        if (HasProperty(RNRSaveStrings.DUN_CAS_ShortCutOpen))
        {
            DeactivatePressure(ShortCutPressurePlate);
            OpenDoor(ShortCutDoor1);
            OpenDoor(ShortCutDoor2);
        }

        if (HasProperty(RNRSaveStrings.DUN_CAS_MonsterSwitchPressed))
        {
            DeactivatePressure(MonsterPressurePlate);
            OpenDoor(MonsterPressureBlock);
        }

        if (HasProperty(RNRSaveStrings.DUN_CAS_FirstWaveSpawnerFinished))
        {
            DisablePlayerTrigger(WaveSpawnerTrigger);
            OpenDoor(WaveSpawnBlock);
        }

        if (HasProperty(RNRSaveStrings.DUN_CAS_BombWallOpen))
        {
            OpenBombWall(BombWall1);
        }

        if (HasProperty(RNRSaveStrings.DUN_CAS_WizardDoorOpen))
        {
            OpenDoor(WizardDoor);
        }
        
        // This flag uses the WM_ prefix rather than DUN_CAS_, unlike the other flags in this
        // method.
        if (HasProperty(RNRSaveStrings.WM_Castle_WestDoorOpen))
        {
            DeactivatePressure(WestEntrancePressurePlate);
            OpenDoor(WestEntranceDoor);
        }

        if (HasProperty(RNRSaveStrings.DUN_CAS_FirstPuzzleSolved))
        {
            OpenDoor(FirstPuzzleDoor);
        }
    }

    public override void SaveZoneState()
    {
        // Only AmonCinDoor is checked; its being open stands for the whole cinematic, although the
        // restore also touches colliders, a trigger and the sprite.
        if (AmonCinDoor.IsOpen)
            SaveProperty(RNRSaveStrings.DUN_CAS_SecondAmonCinDone);

        // Both shortcut doors must be open; with only one open the flag is not written.
        if (ShortCutDoor1.IsOpen && ShortCutDoor2.IsOpen)
            SaveProperty(RNRSaveStrings.DUN_CAS_ShortCutOpen);

        if (MonsterPressureBlock.IsOpen)
        {
            SaveProperty(RNRSaveStrings.DUN_CAS_MonsterSwitchPressed);
        }

        if (WaveSpawnBlock.IsOpen)
        {
            SaveProperty(RNRSaveStrings.DUN_CAS_FirstWaveSpawnerFinished);
        }

        // The bomb wall has no open state here, so a disabled collider is taken to mean it was
        // opened.
        if (!BombWall1.collider.enabled)
        {
            SaveProperty(RNRSaveStrings.DUN_CAS_BombWallOpen);
        }

        if (WizardDoor.IsOpen)
        {
            SaveProperty(RNRSaveStrings.DUN_CAS_WizardDoorOpen);
        }

        if (WestEntranceDoor.IsOpen)
        {
            SaveProperty(RNRSaveStrings.WM_Castle_WestDoorOpen);

        }

        if (FirstPuzzleDoor.IsOpen)
        {
            SaveProperty(RNRSaveStrings.DUN_CAS_FirstPuzzleSolved);

        }

        // The base save runs after this zone's own flags have been written.
        base.SaveZoneState();
    }
}
