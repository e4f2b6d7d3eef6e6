/*
 * Restores and records progress in the lightning dungeon's main area. InitializeZone reads four
 * flags to open the shortcut and wave-spawner doors, remove the super juggernaut and swap Niles
 * for the teleporter. SaveZoneState derives two of those flags from live door and trigger state.
 * The wave-spawner, juggernaut and entry flags come only from messenger calls.
 */
using UnityEngine;

public class RNR_DUN_Lit_SaveData : RNRLevelInitializer
{    
    public RNRDoor ShortCutBlockDoor;
    public RNRDoor ShortCutDoor;
    
    public Collider WaveSpawnTrigger;
    public RNRDoor WaveSpawnerDoor;
    
    public GameObject Teleporter;
    public Collider TeleportTrigger;

    public GameObject SuperJuggernaut;

    public GameObject Niles1;
    public GameObject Niles2;

    override public void InitializeZone()
    {
        if (HasProperty(RNRSaveStrings.DUN_Lightning_FirstShortCutOpen))
        {
            OpenDoor(ShortCutBlockDoor);
            OpenDoor(ShortCutDoor);
        }

        // Once the wave-spawner flag is set, loading opens the spawner door, disables the spawn
        // trigger and hides Niles1.
        if (HasProperty(RNRSaveStrings.DUN_Lightning_CentralWaveSpawnerComplete))
        {
            OpenDoor(WaveSpawnerDoor);
            DeactivateCollider(WaveSpawnTrigger);
            Niles1.SetActive(false);
        }

        if (HasProperty(RNRSaveStrings.DUN_Lightning_SuperJuggDefeated))
        {
            Destroy(SuperJuggernaut);
        }
        
        // The teleporter shows only after the reveal flag is set; before that it is hidden and
        // Niles2 stays as placed.
        if(HasProperty(RNRSaveStrings.DUN_Lightning_TeleporterRevealed))
        {
            Niles2.SetActive(false);
        }
        else
        {
            Teleporter.SetActive(false);
        }
    }

    public override void SaveZoneState()
    {
        // The block door's open state alone decides this flag, and loading opens both shortcut
        // doors from it.
        if (ShortCutBlockDoor.IsOpen)
            SaveProperty(RNRSaveStrings.DUN_Lightning_FirstShortCutOpen);

        // A disabled teleport trigger is taken to mean the teleporter has been revealed.
        if (!TeleportTrigger.enabled)
        {
            SaveProperty(RNRSaveStrings.DUN_Lightning_TeleporterRevealed);
        }
    }
    
    [RNRMessengable]
    public void SaveJuggProperty()
    {
        SaveProperty(RNRSaveStrings.DUN_Lightning_SuperJuggDefeated);
    }

    [RNRMessengable]
    public void SaveWaveSpawnProperty()
    {
        SaveProperty(RNRSaveStrings.DUN_Lightning_CentralWaveSpawnerComplete);
    }
    
    [RNRMessengable]
    public void SaveDungeonEnteredProperty()
    {
        SaveProperty(RNRSaveStrings.DUN_Lightning_EnteredDungeon);
    }
}
