/*
 * Restores the Deep Forest zone from saved flags on load and writes door flags back on save.
 * InitializeZone removes the pool shrine, hides Lestra and her doors, keeps either the temple
 * entrance or the demon tower, and opens the ice doors along with their switches. SaveZoneState
 * records the two ice doors so that the next InitializeZone can reopen them.
 */
using UnityEngine;

using EventsDelegatesAndEnums;

public class RNR_WM_DeepForest_SaveData : RNRLevelInitializer 
{
    public GameObject PoolShrine;
    public GameObject Lestra;
    public Collider LestraCinematicTrigger;
    public GameObject LestraDoors;
    public GameObject DemonTower;
    public GameObject TempleEntrance;
    public RNRDamageSwitchHelper SwitchA;
    public RNRDamageSwitchHelper SwitchB;
    public RNRDamageSwitchHelper SwitchC;
    public RNRDamageSwitchHelper SwitchD;
    public RNRDoor IceDoorA;
    public RNRDoor IceDoorB;

    public override void InitializeZone()
    {
        // The shrine is removed if either amulet is held, and also whenever the NullAmulet flag is
        // missing, so it survives only when the flag is set and neither amulet is owned.
        if (GlobalData.Instance.ActiveSaveData.HasGreenAmulet || GlobalData.Instance.ActiveSaveData.HasRedAmulet || !HasProperty("NullAmulet"))
        {
            Destroy(PoolShrine);
        }

        if (HasProperty(RNRSaveStrings.WM_DeepForest_WaypointOpen))
        {
            Lestra.SetActive(false);
            DeactivateCollider(LestraCinematicTrigger);
            LestraDoors.SetActive(false);
        }
        else if(!HasProperty(RNRSaveStrings.WM_CrystalForest_SallyCinDone))
        {
            Lestra.SetActive(false);
            DeactivateCollider(LestraCinematicTrigger);
        }

        if (HasProperty(RNRSaveStrings.DUN_ForestTemple_GoddessDestroyed))
        {
            TempleEntrance.SetActive(false);
        }
        else
        {
            DemonTower.SetActive(false);
        }

        // Each ice door flag opens its door and kills the pair of switches listed with it here.
        if (HasProperty(RNRSaveStrings.WM_DeepForest_IceDoorAOpen))
        {
            OpenDoor(IceDoorA);
            SwitchA.KillSwitch();
            SwitchB.KillSwitch();
        }

        if (HasProperty(RNRSaveStrings.WM_DeepForest_IceDoorBOpen))
        {
            OpenDoor(IceDoorB);
            SwitchC.KillSwitch();
            SwitchD.KillSwitch();
        }
    }

    public override void SaveZoneState()
    {
        if(IceDoorA.IsOpen)
        {
            SaveProperty(RNRSaveStrings.WM_DeepForest_IceDoorAOpen);
        }

        if(IceDoorB.IsOpen)
        {
            SaveProperty(RNRSaveStrings.WM_DeepForest_IceDoorBOpen);
        }
    }

    [RNRMessengableAttribute]
    public void SaveWayPointOpen()
    {
        SaveProperty(RNRSaveStrings.WM_DeepForest_WaypointOpen);
    }
}
