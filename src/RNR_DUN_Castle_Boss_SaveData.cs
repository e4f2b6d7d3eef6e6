/*
 * Restores the castle boss room: once the AmonDestroyed flag is set, loading opens the exit door
 * and destroys the boss and its cutscene trigger. At save time that flag is set only while the
 * player's inventory holds "Lightning".
 */
using UnityEngine;

public class RNR_DUN_Castle_Boss_SaveData : RNRLevelInitializer
{
    public RNRDoor BossExit = null;
    public GameObject DragonBoss;
    public GameObject BossCutsceneTrigger;
    
    public override void InitializeZone()
    {        
        if (HasProperty(RNRSaveStrings.DUN_Castle_AmonDestroyed))
        {
            OpenDoor(BossExit);
            Destroy(DragonBoss);
            Destroy(BossCutsceneTrigger);
        }
    }

	public override void SaveZoneState()
	{
		if( GlobalData.Player.Inventory.ContainsItem( "Lightning" ) )
		{
			SaveProperty( RNRSaveStrings.DUN_Castle_AmonDestroyed );
		}
	}

	[RNRMessengable]
    public void SaveDesert()
    {
		SaveProperty( "Lightning" );
    }
}
