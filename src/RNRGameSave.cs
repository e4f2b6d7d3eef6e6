/*
 * Holds one slot's progress as plain public fields that RNRSaveDataHandler writes to JSON with
 * fields included, so every public field here is saved and read back. The field initializers are
 * the new-game state. Each world-state list grows only through its Add method, and every Add
 * method goes through AddOnce, so a name appears at most once.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The progress of one save slot. A fresh save holds the starting values; RNRSaveDataHandler
/// fills the player's part on each autosave and stores the whole object in its slot.
/// </summary>
[Serializable]
public class RNRGameSave
{
    // Zones
    public string CurrentZoneName = string.Empty;
    /// <summary>
    /// These two, like CurrentZoneName, are overwritten from RNRGameManager on each autosave, but
    /// only while a game manager instance exists.
    /// </summary>
    public string PreviousZoneName = string.Empty;
    public string LastExit = string.Empty;
    public string LastShrineVisited = string.Empty;

    public bool IsHardMode = false;
    public bool WasDifficultyChanged = false;
    /// <summary>
    /// Real seconds, grown on each autosave by the time since the last mark: a mark at 100 s and an
    /// autosave at 160 s adds 60.
    /// </summary>
    public float TimePlayed = 0.0f;

    // Player
    public int MaxHealth = 10;
    public int Health = 10;
    public int Mana = 10;
    public int HangoverLevel = 0;
    public float RecoveryTimer = 0.0f;
    /// <summary>
    /// Autosave stores the option manager's option count here, or 0 when the player has none.
    /// </summary>
    public int OptionCount = 0;

    public bool HasGreenAmulet = false;
    public bool HasRedAmulet = false;
    public bool HasItemBag = false;
    public bool HasDeadFinger = false;
    public bool HasGodEye = false;
    public bool HasTattoo = false;
    public bool HasVampiricRing = false;

    // Inventory: InventoryItems and ItemCounts are parallel lists.
    public int SoulCount = 0;
    public int KeyCount = 0;
    public int SOTICount = 0;
    public List<string> InventoryItems = new List<string>();
    public List<int> ItemCounts = new List<int>();
    public string SlotAItem = string.Empty;
    public string SlotBItem = string.Empty;
    /// <summary>
    /// Starts as ten null entries; autosave replaces it with an array as long as the inventory's
    /// hotkeys, holding an empty string for each empty hotkey.
    /// </summary>
    public string[] HotkeyItems = new string[10];
    /// <summary>
    /// Overwritten only while the inventory holds the "Blood of the Innocent" item.
    /// </summary>
    public int HealthPotionLevel = 0;

    public bool PlayerHasShield = true;
    public bool ShieldUpgradePrimary = false;
    public bool ShieldUpgradeSecondary = false;
    /// <summary>
    /// Autosave matches these pairs to abilities by their names, so a pair keeps its value while
    /// the player lacks that ability.
    /// </summary>
    public bool FireballUpgradePrimary = false;
    public bool FireballUpgradeSecondary = false;
    public bool BladeUpgradePrimary = false;
    public bool BladeUpgradeSecondary = false;
    public bool IceUpgradePrimary = false;
    public bool IceUpgradeSecondary = false;
    public bool LightningUpgradePrimary = false;
    public bool LightningUpgradeSecondary = false;

    // World state: each list holds a name at most once.
    public List<string> LevelProperties = new List<string>();
    public List<string> CorruptZones = new List<string>();
    public List<string> FoundKeys = new List<string>();
    public List<string> OpenKeyDoors = new List<string>();
    public List<string> UniqueBoxes = new List<string>();
    public List<string> BabaYagaItems = new List<string>();
    public List<string> MinimapIcons = new List<string>();

    // Achievement tracking
    public int TotalSouls = 0;
    public int TotalSOTI = 0;
    public int EnemiesKilled = 0;
    public int WispDustsUsed = 0;
    public bool UniqueSpawner1Complete = false;
    public bool UniqueSpawner2Complete = false;
    public bool UniqueSpawner3Complete = false;
    public bool UniqueSpawner4Complete = false;

    public void AddLevelProperty(string aPropertyName)
    {
        AddOnce(LevelProperties, aPropertyName);
    }

    public void AddCorruptZone(string aZoneName)
    {
        AddOnce(CorruptZones, aZoneName);
    }

    public void AddFoundKey(string aKeyName)
    {
        AddOnce(FoundKeys, aKeyName);
    }

    public void AddOpenKeyDoor(string aDoorName)
    {
        AddOnce(OpenKeyDoors, aDoorName);
    }

    public void AddUniqueBox(string aBoxName)
    {
        AddOnce(UniqueBoxes, aBoxName);
    }

    public void AddBabaYagaItem(string aItemName)
    {
        AddOnce(BabaYagaItems, aItemName);
    }

    public void AddMinimapIcon(string aIconName)
    {
        AddOnce(MinimapIcons, aIconName);
    }

    /// <summary>
    /// Contains scans the whole list, so a name already present is skipped: adding "A" twice leaves
    /// one "A".
    /// </summary>
    private static void AddOnce(List<string> aList, string aName)
    {
        if (!aList.Contains(aName))
        { aList.Add(aName); }
    }
}
