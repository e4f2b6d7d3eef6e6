using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// Three save slots and the game settings, all kept in PlayerPrefs. A slot holds its RNRGameSave
/// as one JSON string under "SaveSlot" + slot number; an empty slot has no key.
/// </summary>
public static class RNRSaveDataHandler
{
    private const string SlotKeyPrefix = "SaveSlot";
    private const string MasterVolumeKey = "MasterVolume";
    private const string MusicVolumeKey = "MusicVolume";
    private const string SFXVolumeKey = "SFXVolume";
    private const string TextSpeedKey = "TextSpeed";
    private const string GameLanguageKey = "GameLanguage";
    private const string GamepadRumbleKey = "GamepadRumble";

    private static readonly JsonSerializerOptions _jsonOptions = new JsonSerializerOptions { IncludeFields = true };

    private static int _activeSlot = -1;
    private static bool _isSaveBlocked = false;
    // Time.realtimeSinceStartup when play time was last added to the active save.
    private static float _playTimeMark = 0.0f;

    #region Save Slots

    /// <summary>
    /// The slot that new games and autosaves write to; play time counts from here.
    /// </summary>
    public static void SetActiveSlot(int aSlot)
    {
        _activeSlot = aSlot;
        _playTimeMark = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// Writes a fresh save into the slot and makes it the save in play.
    /// </summary>
    public static void CreateNewSave(int aSlot, bool aIsHardMode)
    {
        RNRGameSave save = new RNRGameSave();
        save.IsHardMode = aIsHardMode;

        SetActiveSlot(aSlot);
        WriteSlot(aSlot, save);
        GlobalData.SetCurrentSaveData(save);
    }

    /// <summary>
    /// Returns the slot's save read back from storage, or null when the slot is empty.
    /// </summary>
    public static RNRGameSave LoadGame(int aSlot)
    {
        string key = SlotKeyPrefix + aSlot;
        if (!PlayerPrefs.HasKey(key))
        { return null; }

        return JsonSerializer.Deserialize<RNRGameSave>(PlayerPrefs.GetString(key), _jsonOptions);
    }

    /// <summary>
    /// Takes the player's state, zone and play time into the save in play and writes it to the
    /// active slot. Does nothing without a save or slot, or once the save block is on.
    /// </summary>
    public static void AutoSaveGame()
    {
        RNRGameSave save = GlobalData.SaveData;
        if (_isSaveBlocked || save == null || _activeSlot < 1)
        { return; }

        if (GlobalData.Player != null)
        { TakePlayerState(save, GlobalData.Player); }

        if (RNRGameManager.Instance != null)
        {
            save.CurrentZoneName = RNRGameManager.CurrentZoneName;
            save.PreviousZoneName = RNRGameManager.PreviousZoneName;
            save.LastExit = RNRGameManager.LastExitTaken;
        }

        float now = Time.realtimeSinceStartup;
        save.TimePlayed += now - _playTimeMark;
        _playTimeMark = now;

        WriteSlot(_activeSlot, save);
    }

    /// <summary>
    /// Writes a copy of the save into the slot and returns that copy.
    /// </summary>
    public static RNRGameSave CopyDataToSlot(RNRGameSave aSaveData, int aSlot)
    {
        WriteSlot(aSlot, aSaveData);
        return LoadGame(aSlot);
    }

    public static void DeleteSave(int aSlot)
    {
        PlayerPrefs.DeleteKey(SlotKeyPrefix + aSlot);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Debug console: autosaves stop writing for the rest of the session.
    /// </summary>
    public static void TurnOnSaveBlock()
    {
        _isSaveBlocked = true;
    }

    private static void WriteSlot(int aSlot, RNRGameSave aSaveData)
    {
        PlayerPrefs.SetString(SlotKeyPrefix + aSlot, JsonSerializer.Serialize(aSaveData, _jsonOptions));
        PlayerPrefs.Save();
    }

    /// <summary>
    /// The reverse of RNRPlayer's LoadSaveData.
    /// </summary>
    private static void TakePlayerState(RNRGameSave aSave, RNRPlayer aPlayer)
    {
        RNRInventory inventory = aPlayer.Inventory;

        aSave.MaxHealth = aPlayer.MaxHealth;
        aSave.Health = aPlayer.Health;
        aSave.Mana = aPlayer.Mana;
        aSave.HangoverLevel = aPlayer.HangoverLevel;
        aSave.RecoveryTimer = aPlayer.RecoveryTimer;
        aSave.OptionCount = (aPlayer.OptionManager != null) ? aPlayer.OptionManager.Options.Count : 0;

        aSave.HasGreenAmulet = aPlayer.HasGreenAmulet;
        aSave.HasRedAmulet = aPlayer.HasRedAmulet;
        aSave.HasItemBag = aPlayer.HasItemBag;
        aSave.HasDeadFinger = aPlayer.HasDeadFinger;
        aSave.HasGodEye = aPlayer.HasGodEye;
        aSave.HasTattoo = aPlayer.HasTattoo;
        aSave.HasVampiricRing = aPlayer.HasVampiricRing;

        aSave.SoulCount = inventory.SoulCount;
        aSave.KeyCount = inventory.KeyCount;
        aSave.SOTICount = inventory.SoulOfTheInnocentCount;
        aSave.PlayerHasShield = inventory.HasShield;
        aSave.ShieldUpgradePrimary = inventory.HasShieldUpgradePrimary;
        aSave.ShieldUpgradeSecondary = inventory.HasShieldUpgradeSecondary;

        aSave.InventoryItems = new List<string>();
        aSave.ItemCounts = new List<int>();
        for (int i = 0; i < inventory.AllItems.Count; i++)
        {
            RNRInventoryItem item = inventory.AllItems[i];
            aSave.InventoryItems.Add(item.Name);
            aSave.ItemCounts.Add(item.Count);
        }

        aSave.SlotAItem = (inventory.SlotAItem != null) ? inventory.SlotAItem.Name : string.Empty;
        aSave.SlotBItem = (inventory.SlotBItem != null) ? inventory.SlotBItem.Name : string.Empty;

        aSave.HotkeyItems = new string[inventory.HotkeyItems.Length];
        for (int i = 0; i < inventory.HotkeyItems.Length; i++)
        {
            INVUsableItem hotkeyItem = inventory.HotkeyItems[i];
            aSave.HotkeyItems[i] = (hotkeyItem != null) ? hotkeyItem.Name : string.Empty;
        }

        // Upgrades of abilities the player lacks keep their saved values.
        List<INVAbility> abilities = inventory.Abilities;
        for (int i = 0; i < abilities.Count; i++)
        {
            INVAbility ability = abilities[i];
            if (ability.Name == "Fireball")
            {
                aSave.FireballUpgradePrimary = ability.HasPrimaryUpgrade;
                aSave.FireballUpgradeSecondary = ability.HasSecondaryUpgrade;
            }
            else if (ability.Name == "Black Blade")
            {
                aSave.BladeUpgradePrimary = ability.HasPrimaryUpgrade;
                aSave.BladeUpgradeSecondary = ability.HasSecondaryUpgrade;
            }
            else if (ability.Name == "Ice Shot")
            {
                aSave.IceUpgradePrimary = ability.HasPrimaryUpgrade;
                aSave.IceUpgradeSecondary = ability.HasSecondaryUpgrade;
            }
            else if (ability.Name == "Lightning")
            {
                aSave.LightningUpgradePrimary = ability.HasPrimaryUpgrade;
                aSave.LightningUpgradeSecondary = ability.HasSecondaryUpgrade;
            }
        }

        INVBloodOfTheInnocent potion = inventory.GetItem("Blood of the Innocent") as INVBloodOfTheInnocent;
        if (potion != null)
        { aSave.HealthPotionLevel = potion.UpgradeLevel; }
    }

    #endregion Save Slots

    #region Settings

    public static float GetMasterVolume()
    {
        return PlayerPrefs.GetFloat(MasterVolumeKey, 1.0f);
    }

    public static void SetMasterVolume(float aVolume)
    {
        PlayerPrefs.SetFloat(MasterVolumeKey, aVolume);
        PlayerPrefs.Save();
    }

    public static float GetMusicVolume()
    {
        return PlayerPrefs.GetFloat(MusicVolumeKey, 0.8f);
    }

    public static void SetMusicVolume(float aVolume)
    {
        PlayerPrefs.SetFloat(MusicVolumeKey, aVolume);
        PlayerPrefs.Save();
    }

    public static float GetSFXVolume()
    {
        return PlayerPrefs.GetFloat(SFXVolumeKey, 1.0f);
    }

    public static void SetSFXVolume(float aVolume)
    {
        PlayerPrefs.SetFloat(SFXVolumeKey, aVolume);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 1 slow, 2 normal, 3 fast; the conversation panel multiplies its reveal speed by it.
    /// </summary>
    public static int GetTextSpeed()
    {
        return PlayerPrefs.GetInt(TextSpeedKey, 2);
    }

    public static void SetTextSpeed(int aTextSpeed)
    {
        PlayerPrefs.SetInt(TextSpeedKey, aTextSpeed);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// A GameLanguage value; before one is stored, the system's language.
    /// </summary>
    public static int GetGameLanguage()
    {
        return PlayerPrefs.GetInt(GameLanguageKey, GetBestSystemLanguage());
    }

    public static void SetGameLanguage(int aLanguage)
    {
        PlayerPrefs.SetInt(GameLanguageKey, aLanguage);
        PlayerPrefs.Save();
    }

    public static bool GetGamepadRumble()
    {
        return PlayerPrefs.GetInt(GamepadRumbleKey, 1) != 0;
    }

    public static void SetGamepadRumble(bool aIsRumble)
    {
        PlayerPrefs.SetInt(GamepadRumbleKey, aIsRumble ? 1 : 0);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// The GameLanguage of the system's UI language, English when the game lacks it.
    /// </summary>
    public static int GetBestSystemLanguage()
    {
        switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
        {
            case "fr": return (int)EventsDelegatesAndEnums.GameLanguage.French;
            case "de": return (int)EventsDelegatesAndEnums.GameLanguage.German;
            case "es": return (int)EventsDelegatesAndEnums.GameLanguage.Spanish;
            case "it": return (int)EventsDelegatesAndEnums.GameLanguage.Italian;
            default: return (int)EventsDelegatesAndEnums.GameLanguage.English;
        }
    }

    #endregion Settings
}
