/*
 * Restores the south desert's two passages from flags. The cave-puzzle flag, written only by
 * SaveShortCutOpenStat, opens the shortcut door. The corrupt-pass flag opens both ice doors and
 * kills the ice switch. At save, ice door A's open state alone decides the corrupt-pass flag.
 */
using UnityEngine;

public class RNR_Desert_South_SaveData : RNRLevelInitializer
{
	public RNRDoor Shortcutdoor;

	public RNRDoor IceShortcutDoorA;
	public RNRDoor IceShortcutDoorB;
	public RNRDamageSwitchHelper IceSwitch;
	
	override public void InitializeZone()
	{
		if( HasProperty( RNRSaveStrings.WM_DesertSouth_CavePuzzleSolved ) )
		{
			OpenDoor( Shortcutdoor );
		}
		
		if( HasProperty( RNRSaveStrings.WM_DesertSouth_CorruptPassOpen ) )
		{
			OpenDoor( IceShortcutDoorA );
			OpenDoor( IceShortcutDoorB );
			IceSwitch.KillSwitch();
		}
	}
	public override void SaveZoneState()
	{
		if( IceShortcutDoorA.IsOpen )
		{
			SaveProperty( RNRSaveStrings.WM_DesertSouth_CorruptPassOpen );
		}
	}
	
	[RNRMessengable]
	public void SaveShortCutOpenStat()
	{
		SaveProperty( RNRSaveStrings.WM_DesertSouth_CavePuzzleSolved );
	}
}
