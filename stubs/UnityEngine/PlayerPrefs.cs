// Stand-in for UnityEngine.PlayerPrefs (Unity 4): values in memory, read from and saved to PlayerPrefs.json under persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		sealed class Data
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}

		static Data data;

		static string FilePath { get { return Path.Combine(Host.PersistentDataPath, "PlayerPrefs.json"); } }

		static Data Prefs {
			get {
				if (data == null) {
					string path = FilePath;
					data = File.Exists(path) ? JsonSerializer.Deserialize<Data>(File.ReadAllText(path)) : new Data();
				}
				return data;
			}
		}

		public static void SetInt(string key, int value)
		{
			Prefs.strings.Remove(key);
			Prefs.ints[key] = value;
		}

		public static int GetInt(string key, int defaultValue)
		{
			int v;
			return Prefs.ints.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Prefs.ints.Remove(key);
			Prefs.strings[key] = value;
		}

		public static string GetString(string key, string defaultValue)
		{
			string v;
			return Prefs.strings.TryGetValue(key, out v) ? v : defaultValue;
		}

		/// <summary>
		/// Only Save writes the file here. Unity also writes preferences to disk when the
		/// application quits; this stub does not.
		/// </summary>
		public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs)); }

		/// <summary>Forgets the values in memory; the next read loads the file again.</summary>
		internal static void ClearCache() { data = null; }
	}
}
