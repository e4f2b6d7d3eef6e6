// Stand-in for the Unity engine (UnityEngine.PlayerPrefs): written from callers and Unity's public documentation.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
	// Kept in playerprefs.json in the folder named by the environment variable UNITY_PREFS_DIR (else
	// unity-prefs under the local application data folder). Read on first use, written on every Set
	// and on Save. A key holds one value of one type; reading it as another type gives the default.
	public static class PlayerPrefs
	{
		sealed class Store
		{
			public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
		}

		static readonly JsonSerializerOptions s_json = new JsonSerializerOptions
			{ WriteIndented = true, NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals };
		static Store s_store;
		static string s_path;

		static string FilePath()
		{
			string dir = Environment.GetEnvironmentVariable("UNITY_PREFS_DIR");
			if (string.IsNullOrEmpty(dir))
				dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-prefs");
			return Path.Combine(dir, "playerprefs.json");
		}

		// Reloaded when the folder setting changes (tests use a folder each).
		static Store Data
		{
			get
			{
				string path = FilePath();
				if (s_store == null || path != s_path)
				{
					s_path = path;
					s_store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path), s_json) ?? new Store() : new Store();
				}
				return s_store;
			}
		}

		public static int GetInt(string key, int defaultValue = 0) => Data.Ints.TryGetValue(key, out int v) ? v : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0f) => Data.Floats.TryGetValue(key, out float v) ? v : defaultValue;
		public static string GetString(string key, string defaultValue = "") => Data.Strings.TryGetValue(key, out string v) ? v : defaultValue;

		public static void SetInt(string key, int value) { Remove(key); Data.Ints[key] = value; Save(); }
		public static void SetFloat(string key, float value) { Remove(key); Data.Floats[key] = value; Save(); }
		public static void SetString(string key, string value) { Remove(key); Data.Strings[key] = value; Save(); }

		public static bool HasKey(string key) => Data.Ints.ContainsKey(key) || Data.Floats.ContainsKey(key) || Data.Strings.ContainsKey(key);

		public static void DeleteKey(string key)
		{
			if (Remove(key))
				Save();
		}
		static bool Remove(string key) => Data.Ints.Remove(key) | Data.Floats.Remove(key) | Data.Strings.Remove(key);

		public static void Save()
		{
			Store data = Data;
			Directory.CreateDirectory(Path.GetDirectoryName(s_path));
			File.WriteAllText(s_path, JsonSerializer.Serialize(data, s_json));
		}

		// Forgets what was read, so the next use reads the file again (EngineHost.Reset).
		internal static void Unload() => s_store = null;
	}
}
