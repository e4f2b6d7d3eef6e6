/*
 * Rebuilds the north desert zone from saved flags. The wave-spawn, cave puzzle and Sally flags
 * each have a matching check in SaveZoneState, which writes them back from the state of the door
 * or collider. The Niles and Meteor checks read a dungeon flag and the inventory, and this class
 * never writes either of those.
 */
using UnityEngine;

using EventsDelegatesAndEnums;

public class RNR_WM_DesertNorth_SaveData : RNRLevelInitializer 
{
    public Collider WaveSpawnTrigger;
    public RNRDoor WaveSpawnDoor;
    public Collider SallyCutsceneTrigger;
    public RNRDoor ChainSwitchDoor;
    public RNRDamageSwitchHelper ChainSwitchA;
    public RNRDamageSwitchHelper ChainSwitchB;
    public RNRDamageSwitchHelper ChainSwitchC;
    public RNRDamageSwitchHelper ChainSwitchD;

    public GameObject Niles;
    public GameObject Spellbook;

    public override void InitializeZone()
    {
        if (HasProperty(RNRSaveStrings.WM_DesertNorth_WaveSpawnerComplete))
        {
            DeactivateCollider(WaveSpawnTrigger);
            OpenDoor(WaveSpawnDoor);
        }

        if (HasProperty(RNRSaveStrings.WM_DesertNorth_CavePuzzleSolved))
        {
            OpenDoor(ChainSwitchDoor);
            ChainSwitchA.KillSwitch();
            ChainSwitchB.KillSwitch();
            ChainSwitchC.KillSwitch();
            ChainSwitchD.KillSwitch();
        }

        if(HasProperty(RNRSaveStrings.WM_DesertNorth_SallyMet))
        {
            DeactivateCollider(SallyCutsceneTrigger);
        }

        if(HasProperty(RNRSaveStrings.DUN_Lightning_EnteredDungeon))
        {
            Niles.SetActive(false);
        }

        if (GlobalData.Player.Inventory.ContainsItem("Meteor"))
        {
            Destroy(Spellbook);
        }
    }

    public override void SaveZoneState()
    {
        // A disabled cutscene trigger counts as Sally having been met, which matches the
        // DeactivateCollider call made on load.
        if (!SallyCutsceneTrigger.enabled)
        {
            SaveProperty(RNRSaveStrings.WM_DesertNorth_SallyMet);
        }

        if (WaveSpawnDoor.IsOpen)
        {
            SaveProperty(RNRSaveStrings.WM_DesertNorth_WaveSpawnerComplete);
        }

        if (ChainSwitchDoor.IsOpen)
        {
            SaveProperty(RNRSaveStrings.WM_DesertNorth_CavePuzzleSolved);
        }
    }

    [RNRMessengableAttribute]
    public void SaveCrystalState()
    {
        // Writes the literal key WM_DesertNorth_SallyMet directly when invoked by message,
        // independent of the trigger's state.
        SaveProperty("WM_DesertNorth_SallyMet");
    }

}
