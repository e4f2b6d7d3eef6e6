using UnityEngine;
using EventsDelegatesAndEnums;
using System.Linq;

/// <summary>
/// Restores the corrupted deep forest from saved flags, choosing exactly one of three Lestra
/// setups, and records the resurrection and shortcut flags on save.
/// </summary>
public class WM_DeepForestCorrupt_SaveData : RNRLevelInitializer 
{
    public GameObject PoolShrine;
    public GameObject LestraBodyNotWorking;
    public GameObject LestraBodyWorking;
    public GameObject LestraGhost;
    public GameObject LestraGhostNoGiveSoul;
    public RNRConversationTrigger LestraNoGiveSoulConversation;
    public GameObject LestraAlive;
    public RNRDoor ShortcutDoor;

    public override void InitializeZone()
    {
        // The shrine stays only when the player has neither the green nor the red amulet and the
        // NullAmulet flag is set.
        if (GlobalData.Instance.ActiveSaveData.HasGreenAmulet || GlobalData.Instance.ActiveSaveData.HasRedAmulet || !HasProperty("NullAmulet")) 
        {
            Destroy(PoolShrine);
        }

        // The three branches below are exclusive: fifth meeting done without resurrection or lost
        // soul, resurrected, or every other case.
        if (HasProperty(RNRSaveStrings.WM_Starting_BabaYagaFifthMeetingDone) && !HasProperty(RNRSaveStrings.WM_DeepForestCorrupt_SallyResurrected) && !HasProperty(RNRSaveStrings.LostSallySoul) )
        {
            //could never talk to Lestra's body, and you didn't rescue Lestra from the tree -- so set it up so she'll be incredibly surprised to see you
            LestraBodyWorking.SetActive(true);
            Destroy(LestraBodyNotWorking);
            // Interaction is switched off before the ghost is deactivated, so it stays off if the
            // object is later enabled.
            LestraGhost.GetComponent<RNRGhostNPC>().IsInteractable = false;
            LestraGhost.SetActive(false);
            LestraGhostNoGiveSoul.SetActive(true);
            // Conversation index 1 belongs to this branch and index 0 to the final branch;
            // swapping them swaps which dialogue the ghost uses.
            LestraNoGiveSoulConversation.ActiveConversation = 1;
        }
        else if(HasProperty(RNRSaveStrings.WM_DeepForestCorrupt_SallyResurrected))
        {
            //none of your business. Just won't be here.
            Destroy(LestraBodyWorking);
            Destroy(LestraBodyNotWorking);
            LestraGhost.SetActive(true);
            Destroy(LestraGhostNoGiveSoul);
        }
        else
        {
            //never talked to Lestra's body, since you didn't meet it, but you lost Lesta's soul
            Destroy(LestraBodyWorking);
            LestraBodyNotWorking.SetActive(true);
            Destroy(LestraGhost);
            LestraGhostNoGiveSoul.SetActive(true);
            LestraNoGiveSoulConversation.ActiveConversation = 0;
        }

        if (HasProperty(RNRSaveStrings.WM_DeepForestCorrupt_ShortCutOpen))
        {
            OpenDoor(ShortcutDoor);
        }
    }

    public override void SaveZoneState()
    {
        // A living Lestra sets both the resurrection and the lost soul flags, so the first branch
        // never runs again after this save.
        if(LestraAlive.activeSelf)
        {
            SaveProperty(RNRSaveStrings.WM_DeepForestCorrupt_SallyResurrected);
            SaveProperty(RNRSaveStrings.LostSallySoul);
        }
        
        if(ShortcutDoor.IsOpen)
        {
            SaveProperty(RNRSaveStrings.WM_DeepForestCorrupt_ShortCutOpen);
        }
    }
}
