// Stand-in for the Steamworks.NET plugin (Steam client API): an in-memory Steam client with no
// network. Stats and achievements are set and read back; StoreStats answers through Callback<T>.
using System.Collections.Generic;

namespace Steamworks
{
	public enum EResult { k_EResultOK = 1 }

	public struct CGameID
	{
		public CGameID(uint aAppId) { }
	}

	public struct UserStatsReceived_t
	{
		public EResult m_eResult;
	}

	public struct UserStatsStored_t
	{
		public EResult m_eResult;
	}

	public struct UserAchievementStored_t
	{
		public string m_rgchAchievementName;
	}

	/// A registered handler for one kind of Steam callback; every live registration hears each one raised.
	public class Callback<T>
	{
		public delegate void DispatchDelegate(T aParam);

		private static readonly List<Callback<T>> _registered = new List<Callback<T>>();
		private readonly DispatchDelegate _func;

		private Callback(DispatchDelegate aFunc) { _func = aFunc; }

		public static Callback<T> Create(DispatchDelegate aFunc)
		{
			Callback<T> callback = new Callback<T>(aFunc);
			_registered.Add(callback);
			return callback;
		}

		internal static void Raise(T aParam)
		{
			foreach (Callback<T> callback in _registered.ToArray())
			{
				callback._func(aParam);
			}
		}
	}

	public static class SteamUtils
	{
		// No app is configured for the stand-in client.
		public static uint GetAppID() { return 0; }
	}

	public static class SteamUserStats
	{
		private static readonly Dictionary<string, int> _stats = new Dictionary<string, int>();
		private static readonly HashSet<string> _achieved = new HashSet<string>();
		// Achievements set since the last StoreStats; each is reported once it is stored.
		private static readonly List<string> _pending = new List<string>();

		/// Fails with 0 for a stat never set, as Steam does for an unknown stat.
		public static bool GetStat(string aName, out int aData)
		{
			return _stats.TryGetValue(aName, out aData);
		}

		public static bool SetStat(string aName, int aData)
		{
			_stats[aName] = aData;
			return true;
		}

		public static bool SetAchievement(string aName)
		{
			if (_achieved.Add(aName))
			{
				_pending.Add(aName);
			}
			return true;
		}

		public static bool StoreStats()
		{
			Callback<UserStatsStored_t>.Raise(new UserStatsStored_t { m_eResult = EResult.k_EResultOK });
			foreach (string name in _pending.ToArray())
			{
				Callback<UserAchievementStored_t>.Raise(new UserAchievementStored_t { m_rgchAchievementName = name });
			}
			_pending.Clear();
			return true;
		}

		public static bool ResetAllStats(bool aAchievementsToo)
		{
			_stats.Clear();
			if (aAchievementsToo)
			{
				_achieved.Clear();
				_pending.Clear();
			}
			return true;
		}
	}
}
