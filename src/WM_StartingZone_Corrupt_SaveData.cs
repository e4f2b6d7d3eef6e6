/*
 * Restores the corrupted starting zone. The third Nihil flag disables its trigger and hides both
 * tutorial sets, the first Amon flag disables its trigger, and the found key KEY_13 kills the
 * skull switch.
 */
using UnityEngine;
using System;
using EventsDelegatesAndEnums;
using System.Linq;

public class WM_StartingZone_Corrupt_SaveData : RNRLevelInitializer 
{
    public RNRPlayerTrigger ThirdNihilCinTrigger;
    public RNRPlayerTrigger FirstAmonCinTrigger;
    public RNRDamageSwitchHelper SkullSwitch;

    public GameObject PS4TutorialPieces;
    public GameObject StandAloneTutorialPieces;

    public override void InitializeZone()
    {
        if (HasProperty(RNRSaveStrings.WM_Starting_ThirdNihilCinDone))
        {
            DisablePlayerTrigger(ThirdNihilCinTrigger);

            PS4TutorialPieces.SetActive(false);
            StandAloneTutorialPieces.SetActive(false);
        }

        if (HasProperty(RNRSaveStrings.WM_Starting_FirstAmonCinDone))
        {
            DisablePlayerTrigger(FirstAmonCinTrigger);
        }

        if (GlobalData.Instance.ActiveSaveData.FoundKeys.Contains("KEY_13"))
        {
            SkullSwitch.KillSwitch();
        }
    }

    public override void SaveZoneState()
    {
        // A trigger whose collider is disabled is saved as a finished cinematic; the base save
        // runs after both of these flags.
        if (!ThirdNihilCinTrigger.collider.enabled)
        {
            SaveProperty(RNRSaveStrings.WM_Starting_ThirdNihilCinDone);
        }

        if (!FirstAmonCinTrigger.collider.enabled)
        {
            SaveProperty(RNRSaveStrings.WM_Starting_FirstAmonCinDone);
        }

        base.SaveZoneState();
    }
}
