/*
 * Restores and records the corrupt cliff's crystal wall, south-east puzzle door and cave fire
 * door, following the same pattern as the plain cliff initializer. The crystal flag is shared with
 * that zone, while the other two use Corrupt keys. At save time each flag is inferred from the
 * wall being inactive or a door being open.
 */
using UnityEngine;

public class RNR_WM_CliffCorrupt_SaveData : RNRLevelInitializer
{
	public RNRPileOfGunkQuest BookQuest;
	public RNRPileOfGunkQuest SoulQuest;

	// crystal puzzle door
	public GameObject CrystalWall1;
	public GameObject CrystalWall2;
	public RNRDamageSwitchHelper CrystalShadowSwitch;
	public GameObject CrystalWallMesh;

	// south east puzzle door
	public RNRDamageSwitchHelper SouthSwitchA;
	public RNRDamageSwitchHelper SouthSwitchB;
	public RNRDamageSwitchHelper SouthSwitchC;
	public RNRDoor SouthDoor;

	public RNRDoor SouthCaveDoor;
	public RNRDamageSwitchHelper SouthCaveFireSwitch;

	override public void InitializeZone()
	{
		// A "Black Curse" entry in the active save's inventory disables the book quest and enables
		// the soul quest; otherwise both quests are left as they are.
		if( GlobalData.Instance.ActiveSaveData.InventoryItems.Contains( "Black Curse" ) )
		{
			BookQuest.enabled = false;
			SoulQuest.enabled = true;
		}

		if( HasProperty( RNRSaveStrings.WM_Cliff_CrystalGateOpen ) )
		{
			CrystalWall1.SetActive( false );
			CrystalWall2.SetActive( false );
			CrystalWallMesh.SetActive( false );

			CrystalShadowSwitch.KillSwitch();

		}

		if( HasProperty( RNRSaveStrings.WM_CliffCorrupt_SouthEastPuzzleSolved ) )
		{
			SouthSwitchA.KillSwitch();
			SouthSwitchB.KillSwitch();
			SouthSwitchC.KillSwitch();

			OpenDoor( SouthDoor );
		}

		if( HasProperty( RNRSaveStrings.WM_CliffCaveFireGateCorrupt ) )
		{
			OpenDoor( SouthCaveDoor );
			SouthCaveFireSwitch.KillSwitch();
		}
	}
	
	override public void SaveZoneState()
	{
		/// crystal puzzle
		if( !CrystalWall1.activeSelf )
		{
			SaveProperty( RNRSaveStrings.WM_Cliff_CrystalGateOpen );
		}

		/// south east puzzle
		if( SouthDoor.IsOpen )
		{
			SaveProperty( RNRSaveStrings.WM_CliffCorrupt_SouthEastPuzzleSolved );
		}

		if( SouthCaveDoor.IsOpen )
		{
			SaveProperty( RNRSaveStrings.WM_CliffCaveFireGateCorrupt );
		}
	}

	[RNRMessengable]
	public void SaveWindmillString()
	{
		// Same literal as RNRSaveStrings.WM_Cliff_CrystalGateOpen, so this sets the crystal flag
		// shared with the plain cliff.
		SaveProperty( "WM_Cliff_CrystalGateOpen" );
	}
}
