	/*
	 * Restores the corrupted field from global progress instead of zone flags. The found keys
	 * KEY_3 and KEY_18 kill the fire and boomerang switches, and KEY_3 also opens the fire door.
	 * The vampiric ring hides the donation shrine, and the Sally ghost is destroyed unless the
	 * crystal forest Sally cinematic flag is set. The class defines no SaveZoneState of its own.
	 */
	using UnityEngine;
	using System;
	using EventsDelegatesAndEnums;
	using System.Linq;
	
	public class WM_FieldCorrupt_SaveData : RNRLevelInitializer 
	{
		public RNRDamageSwitchHelper SplitFireSwitchA;
		public RNRDamageSwitchHelper SplitFireSwitchB;
		public RNRDoor FireSwitchDoor;
		public RNRDamageSwitchHelper BoomerangIceSwitch;
		public RNRDamageSwitchHelper BoomerangShadowSwitch;
	    public GameObject DonationShrine;
		public GameObject SallyGhost;
	
	    public override void InitializeZone()
	    {
	        
			//fire test doors
			if (GlobalData.Instance.ActiveSaveData.FoundKeys.Contains("KEY_3"))
	        {
	            SplitFireSwitchA.KillSwitch();
	            SplitFireSwitchB.KillSwitch();
				OpenDoor(FireSwitchDoor);
	        }
			
			//boomerang test switches
			if (GlobalData.Instance.ActiveSaveData.FoundKeys.Contains("KEY_18"))
			{
				BoomerangIceSwitch.KillSwitch();
			    BoomerangShadowSwitch.KillSwitch();
			}
			
			//red-world ring shrine
			if(GlobalData.Instance.ActiveSaveData.HasVampiricRing)
			{
				DonationShrine.SetActive(false);
			}
			if(!HasProperty(RNRSaveStrings.WM_CrystalForest_SallyCinDone))
			{
				Destroy(SallyGhost);
			}
    	}
	}
