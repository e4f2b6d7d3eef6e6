/*
 * Restores the plain cliff's crystal wall, south-east puzzle door and cave fire door from flags,
 * killing each puzzle's switches along with it. At save time it writes those flags back from live
 * state. SaveWindmillProperty can also set the crystal flag directly.
 */
using UnityEngine;

public class RNR_WM_Cliff_SaveData : RNRLevelInitializer
{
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
		if( HasProperty( RNRSaveStrings.WM_Cliff_CrystalGateOpen ) )
		{
			CrystalWall1.SetActive( false );
			CrystalWall2.SetActive( false );
			CrystalWallMesh.SetActive( false );
			
			CrystalShadowSwitch.KillSwitch();
		}
		
		if( HasProperty( RNRSaveStrings.WM_Cliff_SouthEastPuzzleSolved ) )
		{
			SouthSwitchA.KillSwitch();
			SouthSwitchB.KillSwitch();
			SouthSwitchC.KillSwitch();
			
			OpenDoor( SouthDoor );
		}
		
		if( HasProperty( RNRSaveStrings.WM_CliffCaveFireGate ) )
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
			SaveProperty( RNRSaveStrings.WM_Cliff_SouthEastPuzzleSolved );
		}
		
		if( SouthCaveDoor.IsOpen )
		{
			SaveProperty( RNRSaveStrings.WM_CliffCaveFireGate );
		}
	}
	
	[RNRMessengable]
	public void SaveWindmillProperty()
	{
		// Same literal as RNRSaveStrings.WM_Cliff_CrystalGateOpen, which is shared with the
		// corrupt cliff.
		SaveProperty( "WM_Cliff_CrystalGateOpen" );
	}
}
