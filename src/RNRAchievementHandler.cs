/*
 * Keeps a static list of achievements locked during play and gates unlocking through it: checker
 * components call LockAchievement when a challenge condition fails, and GiveAchievement forwards
 * to the Steam achievements component only when the achievement is not in that list. Locks persist
 * until ClearLockedAchievements runs, so a lock must land before the matching give to block it.
 * The class also holds thresholds read by other classes, plus two checks over the active save data
 * that award WAVE_RIDER and HOARDER.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RNRAchievementHandler
{
    /// <summary>
    /// Duplicates are allowed; Contains matches any copy, and Clear removes them all.
    /// </summary>
    private static List<EventsDelegatesAndEnums.RNRAchievement> _lockedAchievements = new List<EventsDelegatesAndEnums.RNRAchievement>();
    public static int TotalSoulAchievementValue = 150000;
    public static int TotalEnemiesAchievementValue = 5000;
	public static int TotalShrineAchievementValue = 9;
    public static int TotalSOTIAchievementValue = 10;
    public static float CrystalMechFightLength = 105.0f;
    public static int TotalKeyDoors = 20;
    public static int TotalItems = 28;
    public static float SpeedDemonTime = 6300.0f;
    private static bool _trophiesRegistered = false;

	public static void LockAchievement( EventsDelegatesAndEnums.RNRAchievement aAchievement )
	{		
		_lockedAchievements.Add(aAchievement);
	}
	
	public static void ClearLockedAchievements()
	{
        _lockedAchievements.Clear();
	}

	public static void GiveAchievement( EventsDelegatesAndEnums.RNRAchievement aAchievement )
	{
        if (_lockedAchievements.Contains(aAchievement))
        {
            Debug.Log("Achievement Locked: " + aAchievement);
            return;
        }

		GlobalData.SteamAchievements.UnlockSteamAchievement( aAchievement );
	}
	
	public static void SetUniqueWaveSpawnerComplete( int aIndex )
	{
		// Maps the index to a spawner flag: 4 or more sets spawner 4, 3 sets spawner 3, 2 sets
		// spawner 2, and anything from 1 down, including zero or negatives, sets spawner 1. For
		// example, 3 fails the first test, passes the second and sets UniqueSpawner3Complete.
		if (aIndex > 3)
		{
			GlobalData.Instance.ActiveSaveData.UniqueSpawner4Complete = true;
		}
		else if ( aIndex > 2 )
		{
			GlobalData.Instance.ActiveSaveData.UniqueSpawner3Complete = true;
		}
		else if ( aIndex > 1 )
		{
			GlobalData.Instance.ActiveSaveData.UniqueSpawner2Complete = true;
		}
		else
		{
			GlobalData.Instance.ActiveSaveData.UniqueSpawner1Complete = true;
		}
		
		// The flags live in the save data, so the award fires only on the call that completes the
		// fourth spawner, across any number of earlier calls.
		if ( GlobalData.Instance.ActiveSaveData.UniqueSpawner1Complete &&
		     GlobalData.Instance.ActiveSaveData.UniqueSpawner2Complete &&
		     GlobalData.Instance.ActiveSaveData.UniqueSpawner3Complete &&
		     GlobalData.Instance.ActiveSaveData.UniqueSpawner4Complete
		   )
		{
		GiveAchievement( EventsDelegatesAndEnums.RNRAchievement.WAVE_RIDER );
		}
	}

	public static void CheckHoarderAchievement()
	{
		RNRGameSave lSave = GlobalData.Instance.ActiveSaveData;
		if (lSave == null)
		{
			return;
		}

        // Needs at least 28 inventory entries plus the dead finger; either amulet then satisfies
        // the next check.
        if (lSave.InventoryItems.Count >= 28 && lSave.HasDeadFinger )
		{
			if ( lSave.HasGreenAmulet || lSave.HasRedAmulet )
			{
				if ( lSave.HasGodEye &&
				     lSave.HasItemBag &&
				     lSave.HasTattoo &&
				     lSave.HasVampiricRing &&
				     lSave.FireballUpgradePrimary &&
				     lSave.FireballUpgradeSecondary &&
				     lSave.BladeUpgradePrimary &&
				     lSave.BladeUpgradeSecondary &&
				     lSave.LightningUpgradePrimary &&
				     lSave.LightningUpgradeSecondary &&
				     lSave.IceUpgradePrimary &&
				     lSave.IceUpgradeSecondary &&
				     lSave.ShieldUpgradePrimary &&
				     lSave.ShieldUpgradeSecondary &&
				     lSave.HealthPotionLevel >= 2
				   )
				{
					GiveAchievement( EventsDelegatesAndEnums.RNRAchievement.HOARDER );
				}
			}
		}
	}
}
