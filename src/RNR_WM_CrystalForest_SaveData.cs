/*
 * Chooses which of the crystal forest's cutscene setups to show from three flags, and plays the
 * prison-exit cutscene once after the crystal boss falls. InitializeZone picks one of four
 * branches in priority order. The second branch starts a coroutine that marks the prison-exit
 * cutscene done before starting it, so a later load takes the third branch. SaveZoneState sets the
 * final Sally flag once the third trigger's component reports inactive.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RNR_WM_CrystalForest_SaveData : RNRLevelInitializer
{
	public GameObject Cinematic1Trigger;
	public GameObject Hero_NPC;
	public GameObject Shard_Open;
	
	public GameObject Cinematic2Trigger;
	public GameObject Lestra_NPC;
	public GameObject Shard_Shatter;
	
	public GameObject Cinematic3Trigger;

	public RNRDoor SlimeDoor;
	
	public override void InitializeZone()
	{
		if( HasProperty( RNRSaveStrings.WM_CrystalForest_SallyCinDone ) )
		{
			Cinematic1Trigger.SetActive( false );
			Hero_NPC.SetActive( false );
			Shard_Open.SetActive( false );
			
			Cinematic2Trigger.SetActive( false );
			Lestra_NPC.SetActive( false );
			Shard_Shatter.SetActive( false );
			
			Cinematic3Trigger.SetActive( false );
		}
		else if( HasProperty( RNRSaveStrings.DUN_Crystal_BossDestroyed ) &&
		        !HasProperty( RNRSaveStrings.WM_CrystalForest_CrystalPrisonExitCinDone ) )
		{
			Cinematic1Trigger.SetActive( false );
			Hero_NPC.SetActive( false );
			Shard_Open.SetActive( false );
			
			Cinematic2Trigger.SetActive( true );
			Lestra_NPC.SetActive( true );
			Shard_Shatter.SetActive( true );
			
			Cinematic3Trigger.SetActive( true );
			// This string overload finds the coroutine by method name, so renaming
			// StartCutsceneAfterDelay breaks this call at run time, not at compile time.
			StartCoroutine( "StartCutsceneAfterDelay" );
		}
		else if( HasProperty( RNRSaveStrings.DUN_Crystal_BossDestroyed ) &&
		        HasProperty( RNRSaveStrings.WM_CrystalForest_CrystalPrisonExitCinDone ) )
		{
			Cinematic1Trigger.SetActive( false );
			Hero_NPC.SetActive( false );
			Shard_Open.SetActive( false );
			
			Cinematic2Trigger.SetActive( false );
			Lestra_NPC.SetActive( false );
			Shard_Shatter.SetActive( false );
			
			Cinematic3Trigger.SetActive( true );

		}
		else
		{
			Cinematic1Trigger.SetActive( true );
			Hero_NPC.SetActive( true );
			Shard_Open.SetActive( true );
			
			Cinematic2Trigger.SetActive( false );
			Lestra_NPC.SetActive( false );
			Shard_Shatter.SetActive( false );
			
			Cinematic3Trigger.SetActive( false );
		}
		
		if( HasProperty( RNRSaveStrings.WM_CrystalForest_ShrineGateOpen ) )
		{
			OpenDoor( SlimeDoor );
		}
	}
	
	public override void SaveZoneState()
	{
		// Requires an RNRPlayerTrigger on Cinematic3Trigger. The flag follows that component's
		// IsTriggerActive, not whether the object itself is active.
		if( !Cinematic3Trigger.GetComponent<RNRPlayerTrigger>().IsTriggerActive )
		{
			SaveProperty( RNRSaveStrings.WM_CrystalForest_SallyCinDone );
		}
		
		if( SlimeDoor.IsOpen )
		{
			SaveProperty( RNRSaveStrings.WM_CrystalForest_ShrineGateOpen );
		}
	}
	
	private IEnumerator StartCutsceneAfterDelay()
	{
		// WaitForEndOfFrame holds the cutscene until the end of the current frame. The flag is
		// saved first, so a reload during or after the cutscene takes the third branch instead of
		// replaying it.
		yield return new WaitForEndOfFrame();
		
		SaveProperty( RNRSaveStrings.WM_CrystalForest_CrystalPrisonExitCinDone );
		
		Cinematic2Trigger.GetComponent<RNRCutsceneTrigger>().BeginCutscene();
	}
	
	[RNRMessengable]
	public void GiveFinalSave()
	{
		// Same literal as RNRSaveStrings.WM_CrystalForest_SallyCinDone, the flag that selects the
		// first branch on load.
		SaveProperty( "WM_CrystalForest_SallyCinDone" );
	}
}
