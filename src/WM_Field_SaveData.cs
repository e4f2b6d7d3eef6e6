/*
 * Restores the field zone only from the save's found keys: KEY_3 kills the two fire switches and
 * opens the fire door, and KEY_18 kills the ice and shadow boomerang switches. Nothing is written
 * back, because the class has no SaveZoneState override.
 */
using UnityEngine;
using System;
using EventsDelegatesAndEnums;
using System.Linq;

public class WM_Field_SaveData : RNRLevelInitializer 
{
    public RNRDamageSwitchHelper SplitFireSwitchA;
    public RNRDamageSwitchHelper SplitFireSwitchB;
    public RNRDoor FireSwitchDoor;
    public RNRDamageSwitchHelper BoomerangIceSwitch;
    public RNRDamageSwitchHelper BoomerangShadowSwitch;

    public override void InitializeZone()
    {
        if (GlobalData.Instance.ActiveSaveData.FoundKeys.Contains("KEY_3"))
        {
            SplitFireSwitchA.KillSwitch();
            SplitFireSwitchB.KillSwitch();
            OpenDoor(FireSwitchDoor);
        }

        if (GlobalData.Instance.ActiveSaveData.FoundKeys.Contains("KEY_18"))
        {
            BoomerangIceSwitch.KillSwitch();
            BoomerangShadowSwitch.KillSwitch();
        }
    }
}
