/*
 * Bridges the game's achievement enum to the Steamworks user stats API. On enable, if Steam is
 * initialized, it registers callbacks that only log and reads the persisted WispDusts, Kills and
 * Souls stats into local counters. Increment methods bump those counters, mark them dirty and
 * unlock achievements once thresholds are crossed. Update then writes all three stats and calls
 * StoreStats each frame until a store succeeds. Every method does nothing while SteamManager is
 * not initialized.
 */
using Steamworks;
using UnityEngine;

public class RNRSteamAchievements : MonoBehaviour
{
    /// <summary>
    /// App id of the running game, set in OnEnable.
    /// </summary>
    private CGameID _gameID;

    /// <summary>
    /// The callback handles are kept in fields so the registrations stay alive for the component's
    /// lifetime.
    /// </summary>
    protected Callback<UserStatsReceived_t> _steamUserStatsReceived;
    protected Callback<UserStatsStored_t> _steamUserStatsStored;
    protected Callback<UserAchievementStored_t> _steamUserAchievementStored;

    /// <summary>
    /// Dirty flag, set by every increment and cleared only once StoreStats returns true.
    /// </summary>
    private bool _isStoreStats;

    /// <summary>
    /// -1000 marks a counter as not yet loaded. OnEnable reads the Steam stat only while the value
    /// is negative, so a loaded counter is not overwritten when the component is re-enabled.
    /// </summary>
    private int _wispDustsUsed = -1000;
    private int _playerKills = -1000;
	private int _totalSouls = -1000;

    private void OnEnable()
    {
        if (SteamManager.Initialized)
        {
            _gameID = new CGameID(SteamUtils.GetAppID());

            // Registration happens only if Steam is initialized at enable time.
            _steamUserStatsReceived = Callback<UserStatsReceived_t>.Create(OnSteamUserStatsReceived);
            _steamUserStatsStored = Callback<UserStatsStored_t>.Create(OnSteamUserStatsStored);
            _steamUserAchievementStored = Callback<UserAchievementStored_t>.Create(OnSteamUserAchievementStored);

            print("Steam Initialized");
            {
                if (_wispDustsUsed < 0)
                {
                    SteamUserStats.GetStat("WispDusts", out _wispDustsUsed);
                }
                if (_playerKills < 0)
                {
                    SteamUserStats.GetStat("Kills", out _playerKills);
                }
				if (_totalSouls < 0)
                {
                    SteamUserStats.GetStat("Souls", out _totalSouls);
                }

                print("Wisp Dusts: " + _wispDustsUsed);
                print("Kills: " + _playerKills);
				print("Souls: " + _totalSouls);
            }
        }
    }

    /// <summary>
    /// The three callbacks only log; nothing in this class waits on them.
    /// </summary>
    private void OnSteamUserStatsReceived(UserStatsReceived_t aCallback)
    {
        print("Steam User Stats Received");
        print("Result: " + aCallback.m_eResult);
    }

    private void OnSteamUserStatsStored(UserStatsStored_t aCallback)
    {
        print("Steam User Stats Stored");
        print("Result: " + aCallback.m_eResult);
    }

    private void OnSteamUserAchievementStored(UserAchievementStored_t aCallback)
    {
        print("Steam User Achievement Stored");
        print(aCallback.m_rgchAchievementName);
    }

    /// <summary>
    /// Maps each enum value to the name string passed to SetAchievement. A value without a case
    /// returns string.Empty, which UnlockSteamAchievement then skips.
    /// </summary>
    private static string GetSteamAchievementName(EventsDelegatesAndEnums.RNRAchievement aAchievement)
    {
        switch (aAchievement)
        {
            case EventsDelegatesAndEnums.RNRAchievement.SEED_OF_DARKNESS:
                return "Seed of Darkness";
            case EventsDelegatesAndEnums.RNRAchievement.DRAGON_SLAYER:
                return "Dragon Slayer";
            case EventsDelegatesAndEnums.RNRAchievement.PESTICIDE:
                return "Pesticide";
            case EventsDelegatesAndEnums.RNRAchievement.FREEDOM:
                return "Freedom";
            case EventsDelegatesAndEnums.RNRAchievement.DESECRATOR:
                return "Desecrator";
            case EventsDelegatesAndEnums.RNRAchievement.BOMB_SWATTER:
                return "Bomb Swatter";
            case EventsDelegatesAndEnums.RNRAchievement.NINJA_KITTY_DEMISE:
                return "Ninja Kitty";
            case EventsDelegatesAndEnums.RNRAchievement.SPEED_DEMON:
                return "Speed Demon";
            case EventsDelegatesAndEnums.RNRAchievement.DEPENDENCY:
                return "Dependency";
            case EventsDelegatesAndEnums.RNRAchievement.RIVER_OF_TEARS:
                return "River of Tears";
            case EventsDelegatesAndEnums.RNRAchievement.LORD_OF_DEATH:
                return "Lord of Death";
            case EventsDelegatesAndEnums.RNRAchievement.LORD_OF_GREED:
                return "Lord of Greed";
            case EventsDelegatesAndEnums.RNRAchievement.EARLY_EXPLORER:
                return "Early Explorer";
            case EventsDelegatesAndEnums.RNRAchievement.RIDDLE_MASTER:
                return "Riddle Master";
            case EventsDelegatesAndEnums.RNRAchievement.ENCHANTER:
                return "Enchanter";
            case EventsDelegatesAndEnums.RNRAchievement.END_BRINGER:
                return "End Bringer";
            case EventsDelegatesAndEnums.RNRAchievement.WAVE_RIDER:
                return "Wave Rider";
            case EventsDelegatesAndEnums.RNRAchievement.CHAMPION_OF_DARKNESS:
                return "Champion of Darkness";
            case EventsDelegatesAndEnums.RNRAchievement.OTHERWORDLY_PEDDLER:
                return "Otherworldly Peddler";
            case EventsDelegatesAndEnums.RNRAchievement.PYROPHOBIA:
                return "Pyrophobia";
            case EventsDelegatesAndEnums.RNRAchievement.SELF_PRESERVATIONIST:
                return "Self Preservationist";
            case EventsDelegatesAndEnums.RNRAchievement.HOW_QUICKLY_THEY_FALL:
                return "How Quickly They Fall";
            case EventsDelegatesAndEnums.RNRAchievement.BIOTECHNIC_DISASTER:
                return "Biotechnic Disaster";
            case EventsDelegatesAndEnums.RNRAchievement.CEPHALID_SLAUGHTER:
                return "Cephalid Slaughter";
            case EventsDelegatesAndEnums.RNRAchievement.BODY_TRADER:
                return "Body Trader";
            case EventsDelegatesAndEnums.RNRAchievement.SATE_THE_HUNGER:
                return "Sate the Hunger";
            case EventsDelegatesAndEnums.RNRAchievement.CHAMPION_OF_LIGHT_AND_DARK:
                return "Champion of Light and Dark";
            case EventsDelegatesAndEnums.RNRAchievement.SOUL_COLLECTOR:
                return "Soul Collector";
            case EventsDelegatesAndEnums.RNRAchievement.MASTER_KEY:
                return "Master Key";
            case EventsDelegatesAndEnums.RNRAchievement.HOARDER:
                return "Hoarder";
            case EventsDelegatesAndEnums.RNRAchievement.THE_TRUE_MASTER:
                return "The True Master";
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Calls Steam directly and bypasses the lock list in RNRAchievementHandler; GiveAchievement is
    /// the path that respects locks.
    /// </summary>
    public void UnlockSteamAchievement(EventsDelegatesAndEnums.RNRAchievement aAchievement)
    {
        if (SteamManager.Initialized)
        {
            string lName = GetSteamAchievementName(aAchievement);
            print("Steam Achievement Unlocked: " + lName);
            if (lName != string.Empty)
            {
                SteamUserStats.SetAchievement(lName);
            }
        }
    }

    public void IncrementKills()
    {
        if (SteamManager.Initialized)
        {
            _playerKills++;
            _isStoreStats = true;
            // Kills go straight to Steam, so LORD_OF_DEATH cannot be locked. With the default
            // threshold of 5000, the 5000th kill unlocks it, and each later kill calls
            // SetAchievement again.
            if (_playerKills >= RNRAchievementHandler.TotalEnemiesAchievementValue)
            {
                UnlockSteamAchievement(EventsDelegatesAndEnums.RNRAchievement.LORD_OF_DEATH);
            }
        }
    }

    public void IncrementWispDustsUsed()
    {
        if (SteamManager.Initialized)
        {
            _wispDustsUsed++;
            _isStoreStats = true;

            // DEPENDENCY goes through GiveAchievement, so it respects locks, and the 10 is a
            // literal rather than a handler threshold. A stored count of 9 reaches 10 on the next
            // use and triggers it.
            if (_wispDustsUsed >= 10)
            {
                RNRAchievementHandler.GiveAchievement(EventsDelegatesAndEnums.RNRAchievement.DEPENDENCY);
            }
        }
    }

	public void IncrementSoulsGained( int aAmount )
	{
		if (SteamManager.Initialized)
		{
			// aAmount is added as given and the running total is compared with
			// TotalSoulAchievementValue; for example, 149990 plus 20 gives 150010, which unlocks
			// LORD_OF_GREED at the default 150000.
			_totalSouls += aAmount;
			_isStoreStats = true;

			if (_totalSouls >= RNRAchievementHandler.TotalSoulAchievementValue )
			{
				UnlockSteamAchievement( EventsDelegatesAndEnums.RNRAchievement.LORD_OF_GREED );
			}
		}
	}

    private void Update()
    {
        if (!SteamManager.Initialized)
            return;

        if (_isStoreStats)
        {
            // SetStat results are only logged; whether the write is retried depends solely on
            // StoreStats.
            bool lWispDustStat = SteamUserStats.SetStat("WispDusts", _wispDustsUsed);
            print("Wisp Dust Success: " + lWispDustStat);
            bool lKillStat = SteamUserStats.SetStat("Kills", _playerKills);
            print("Kills Success: " + lKillStat);
			bool lSoulStat = SteamUserStats.SetStat("Souls", _totalSouls);
            print("Souls Success: " + lSoulStat);
            bool lStatComplete = SteamUserStats.StoreStats();
            print("Store Successful: " + lStatComplete);
            // A failed store leaves the flag set, so all three stats are written and stored again
            // on the next frame.
            _isStoreStats = !lStatComplete;
        }
    }
}
