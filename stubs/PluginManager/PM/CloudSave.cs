// Stand-in for the plugin manager's cloud save: whole numbers by key in cloudsave.json under GAME_DATA_DIR; Synchronize reads it again and raises LoadCompleteHandler.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace PM
{
	public class CloudSave
	{
		static Dictionary<string, int> values;
		static string loadedFrom;

		public static event Action LoadCompleteHandler;

		/// <summary>Opens the store afresh from its file.</summary>
		public CloudSave()
		{
			Load();
		}

		/// <summary>The store is on this machine, so it is always there.</summary>
		public static bool isAvailable { get { return true; } }

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "cloudsave.json"); } }

		static Dictionary<string, int> Values
		{
			get
			{
				if (values == null || loadedFrom != FilePath) Load();
				return values;
			}
		}

		static void Load()
		{
			loadedFrom = FilePath;
			values = File.Exists(loadedFrom)
				? JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(loadedFrom)) ?? new Dictionary<string, int>()
				: new Dictionary<string, int>();
		}

		/// <summary>Reads the store again and tells the listeners it has loaded.</summary>
		public static void Synchronize()
		{
			Load();
			LoadCompleteHandler?.Invoke();
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			int value;
			return Values.TryGetValue(key, out value) ? value : defaultValue;
		}

		/// <summary>Keeps the value and writes the store to its file.</summary>
		public static void SetInt(string key, int value)
		{
			Values[key] = value;
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
		}
	}
}
