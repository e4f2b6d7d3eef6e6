/*
 * Rebuilds the town from story progress. The amulet trigger, Munst's placement and dialogue, the
 * cutscene triggers, the townsfolk, three gates and the Ogrim scene are each set from flags or
 * from the corrupt zone count. SaveZoneState writes back the gate, Nihil, Sally and Ogrim flags
 * from the live door, collider and renderer state, so those outcomes carry over between loads.
 */
using UnityEngine;

using EventsDelegatesAndEnums;

public class WM_Town_SaveData : RNRLevelInitializer 
{
    public GameObject CanCan;
    public GameObject Hinks;
    public GameObject Niles;
    public GameObject Claire;
    public GameObject Lestra;
    public GameObject MunstInside;
    public GameObject MunstOutside;
    public GameObject Flak;
    public GameObject Jona;
    public GameObject Ogrim;
    public GameObject OgrimBlastMark;
    /// <summary>
    /// The conversation index Munst uses once Amon is destroyed; it defaults to 1.
    /// </summary>
    public int SecondMunstConvoIndex = 1;
    public RNRPressureSwitch EastGateSwitch;
    public RNRDoor EastGateDoor;
    public RNRDamageSwitchHelper WestGateSwitch;
    public RNRDoor WestGateDoor;
    public RNRDamageSwitchHelper SouthGateSwitch;
    public RNRDoor SouthGateDoor;
    public GameObject NihilCutsceneTrigger;
    public GameObject SallyCutsceneTrigger;
    public GameObject OgrimCutsceneTrigger;
    public GameObject AmuletTrigger;
    public RNRDamageSwitchHelper EastLightningTrigger;

    public override void InitializeZone()
    {
        // Holding the NullAmulet flag removes the amulet trigger, so the trigger exists only
        // before that flag is set.
        if(HasProperty("NullAmulet"))
        {
            Destroy(AmuletTrigger);
        }

        // Munst moves outside once at least eight zones are corrupt; for example, a count of 7
        // keeps him inside and 8 moves him out. Exactly one of the two objects stays active.
        if (GlobalData.Instance.ActiveSaveData.CorruptZones.Count >= 8)
        {
            MunstInside.SetActive(false);
            MunstOutside.SetActive(true);
        }
        else
        {
            MunstInside.SetActive(true);
            MunstOutside.SetActive(false);
        }

        // This checks the activeSelf value set just above, so this index applies only while Munst
        // is inside.
        if (MunstInside.activeSelf && HasProperty(RNRSaveStrings.DUN_Castle_AmonDestroyed))
        {
            MunstInside.GetComponent<RNRConversationTrigger>().ActiveConversation = 1;
        }

        if (HasProperty(RNRSaveStrings.WM_Town_NihilCinDone))
        {
            NihilCutsceneTrigger.SetActive(false);
        }

        if (HasProperty(RNRSaveStrings.WM_Town_SallyCinDone))
        {
    	    SallyCutsceneTrigger.SetActive(false);
        }

        if(HasProperty(RNRSaveStrings.DUN_Castle_AmonDestroyed))
        {
            CanCan.SetActive(false);
            Hinks.SetActive(false);
            Niles.SetActive(false);
            Claire.SetActive(false);
            Lestra.SetActive(false);
            Flak.SetActive(false);
            Jona.SetActive(false);
            // This runs after the earlier assignment and overwrites it with SecondMunstConvoIndex,
            // and unlike that assignment it does not check whether Munst is inside.
            MunstInside.GetComponent<RNRConversationTrigger>().ActiveConversation = SecondMunstConvoIndex;
        }

	    if (HasProperty(RNRSaveStrings.WM_Town_WestGateOpen))
        {
            OpenDoor(WestGateDoor);
            WestGateSwitch.KillSwitch();
        }
        
        if (HasProperty(RNRSaveStrings.WM_Town_SouthGateOpen))
        {
            OpenDoor(SouthGateDoor);
            SouthGateSwitch.KillSwitch();
        }
        
        if (HasProperty(RNRSaveStrings.WM_Town_EastGateOpen))
        {
	            OpenDoor(EastGateDoor);
	            // The east gate uses a pressure switch, so it is cleared through IsBeginActivated
	            // instead of KillSwitch; the lightning damage switch is killed along with it.
	            EastGateSwitch.IsBeginActivated = false;
                EastLightningTrigger.KillSwitch();
        }

        if (HasProperty(RNRSaveStrings.WM_Town_OgrimCinDone))
        {
            Ogrim.SetActive(false);
	        // The blast mark's renderer also serves as the saved flag: SaveZoneState marks the
	        // Ogrim cinematic as done whenever the renderer is enabled.
	        OgrimBlastMark.renderer.enabled = true;
            OgrimCutsceneTrigger.SetActive(false);
        }
    }

    public override void SaveZoneState()
    {
	        if (EastGateDoor.IsOpen)
	        {
	            SaveProperty(RNRSaveStrings.WM_Town_EastGateOpen);
	        }
	
	        if (WestGateDoor.IsOpen)
	        {
	            SaveProperty(RNRSaveStrings.WM_Town_WestGateOpen);
	        }
	
            if (SouthGateDoor.IsOpen)
            {
                SaveProperty(RNRSaveStrings.WM_Town_SouthGateOpen);
            }
				
            if(!NihilCutsceneTrigger.collider.enabled)
            {
                SaveProperty(RNRSaveStrings.WM_Town_NihilCinDone);
            }

        	if (!SallyCutsceneTrigger.collider.enabled)
        	{
        		SaveProperty(RNRSaveStrings.WM_Town_SallyCinDone);
        	}

            if(OgrimBlastMark.renderer.enabled)
            {
                SaveProperty(RNRSaveStrings.WM_Town_OgrimCinDone);
            }
    }
}
