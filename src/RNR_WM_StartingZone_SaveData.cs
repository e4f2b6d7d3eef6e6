/*
 * Restores the starting zone. The flags for the first and second Nihil cinematics disable their
 * player triggers, and the bomb door flag opens the bomb wall. SaveZoneState derives each flag
 * from a disabled collider, so a blown-open wall or a triggered cutscene carries over to the next
 * load, and then it defers to the base save.
 */
using UnityEngine;

using EventsDelegatesAndEnums;

public class RNR_WM_StartingZone_SaveData : RNRLevelInitializer 
{
    public RNRPlayerTrigger FirstNihilCinTrigger;
    public RNRPlayerTrigger SecondNihilCinTrigger;
    public RNRBombWall BombWall;

    public override void InitializeZone()
    {
        if (HasProperty(RNRSaveStrings.WM_Starting_FirstNihilCinDone))
        {
            DisablePlayerTrigger(FirstNihilCinTrigger);
        }

        if (HasProperty(RNRSaveStrings.WM_Starting_SecondNihilCinDone))
        {
            DisablePlayerTrigger(SecondNihilCinTrigger);
        }

        if (HasProperty(RNRSaveStrings.WM_Starting_BombDoorOpen))
        {
            OpenBombWall(BombWall);
        }
    }

    public override void SaveZoneState()
    {
        if (!FirstNihilCinTrigger.collider.enabled)
        {
            SaveProperty(RNRSaveStrings.WM_Starting_FirstNihilCinDone);
        }

        if (!SecondNihilCinTrigger.collider.enabled)
        {
            SaveProperty(RNRSaveStrings.WM_Starting_SecondNihilCinDone);
        }

        if (!BombWall.collider.enabled)
        {
            SaveProperty(RNRSaveStrings.WM_Starting_BombDoorOpen);
        }

        base.SaveZoneState();
    }

    [RNRMessengableAttribute]
    public void SetShrineQuestMarker()
    {
        // Writes the literal key FirstNihilCinDone when messaged, regardless of the trigger's
        // collider.
        SaveProperty("FirstNihilCinDone");
    }
}
