/*
 * Restores and records the forest temple's doors. InitializeZone opens doors for each saved flag
 * through each door's own OpenDoor and toggles the two Lestra objects. SaveZoneState writes each
 * flag from the IsOpen state of one representative door per group. The mini-boss flag is written
 * only through GiveMiniBossString.
 */
using UnityEngine;

public class RNR_ForestTemple_SaveData : RNRLevelInitializer
{
    
    public GameObject LestraA;
    public GameObject LestraB;

	public RNRForestTempleDoor FinalExtraDoor;
	public RNRForestTempleDoor ExtraDoor;

	public RNRForestTempleDoor ShortCutDoor;
	public RNRPressureSwitch ShortCutPressureSwitch;
 
    public Collider MiniBossTrigger;
    public RNRForestTempleDoor MiniBossDoor1;

	public RNRForestTempleDoor PrimaryDoor1;
	public RNRForestTempleDoor PrimaryDoor2;
	public RNRForestTempleDoor PrimaryDoor3;
	public RNRForestTempleDoor PrimaryDoor4;
	public RNRForestTempleDoor PrimaryLightDoor;    
	public RNRForestTempleDoor Puzzle2SecondDoor;
    
    public override void InitializeZone()
    {
        if (HasProperty(RNRSaveStrings.DUN_ForestTemple_MiniBossDefeated))
        {
            MiniBossDoor1.OpenDoor();
            // A disabled collider raises no trigger events, so the mini-boss trigger stays inert
            // on reload.
            MiniBossTrigger.enabled = false;
        }
        
        if (HasProperty(RNRSaveStrings.DUN_ForestTemple_SecondGateOpen))
        {
            Puzzle2SecondDoor.OpenDoor();
            LestraA.SetActive(false);
            LestraB.SetActive(true);
        }
        
        // This block runs after the second-gate block, so with both flags Lestra B ends up hidden.
        // Swapping the order of the two blocks would leave Lestra B active.
        if (HasProperty(RNRSaveStrings.DUN_ForestTemple_BossWayOpen))
        {
            PrimaryDoor1.OpenDoor();
            PrimaryDoor2.OpenDoor();
            PrimaryDoor3.OpenDoor();
            PrimaryDoor4.OpenDoor();
            PrimaryLightDoor.OpenDoor();

            LestraA.SetActive(false);
            LestraB.SetActive(false);            
        }

		if( HasProperty( RNRSaveStrings.DUN_ForestTemple_ShortCutOpen ) )
		{
			ShortCutDoor.OpenDoor();
			ShortCutPressureSwitch.Disable();
		}

		if( HasProperty( RNRSaveStrings.DUN_ForestTemple_SouthEastSecretOpen ) )
		{
			ExtraDoor.OpenDoor();
		}

		if( HasProperty( RNRSaveStrings.DUN_ForestTemple_SouthWestSecretOpen ) )
		{
			FinalExtraDoor.OpenDoor();
		}
     }
    
    [RNRMessengable]
    public void GiveMiniBossString()
    {
        SaveProperty(RNRSaveStrings.DUN_ForestTemple_MiniBossDefeated);
    }
    
    public override void SaveZoneState()
    {
        if (Puzzle2SecondDoor.IsOpen)
            SaveProperty(RNRSaveStrings.DUN_ForestTemple_SecondGateOpen);

        // Only the first primary door is checked, yet on load this flag opens all four primary
        // doors and the light door.
        if (PrimaryDoor1.IsOpen)
            SaveProperty(RNRSaveStrings.DUN_ForestTemple_BossWayOpen);
		
		if( FinalExtraDoor.IsOpen )
			SaveProperty( RNRSaveStrings.DUN_ForestTemple_SouthWestSecretOpen );
		
		if( ExtraDoor.IsOpen )
			SaveProperty( RNRSaveStrings.DUN_ForestTemple_SouthEastSecretOpen );
		
		if( ShortCutDoor.IsOpen )
			SaveProperty( RNRSaveStrings.DUN_ForestTemple_ShortCutOpen );
	}
}
