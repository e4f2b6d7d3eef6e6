/*
 * Opens the shortcut door when the cave-puzzle flag is set, and destroys Ogrim until the town
 * Ogrim cutscene flag exists. Only SaveShortCutOpenStat writes state.
 */
using UnityEngine;

public class RNR_Desert_SouthCorrupt_SaveData1 : RNRLevelInitializer
{
	public RNRDoor Shortcutdoor;
	public GameObject Ogrim;

	override public void InitializeZone()
	{
		if( HasProperty( RNRSaveStrings.WM_DesertSouth_CavePuzzleSolved ) )
		{
			OpenDoor( Shortcutdoor );
		}

		if( !HasProperty( RNRSaveStrings.WM_Town_OgrimCinDone ) )
			Destroy( Ogrim );
	}
	public override void SaveZoneState()
	{
	}

	[RNRMessengable]
	public void SaveShortCutOpenStat()
	{
		SaveProperty( RNRSaveStrings.WM_DesertSouth_CavePuzzleSolved );
	}
}
