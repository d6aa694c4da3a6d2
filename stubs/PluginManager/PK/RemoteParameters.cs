// Stand-in for the plugin manager's remote configuration: the parameters named in remote_parameters.json in GAME_DATA_DIR, read at each call.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace PK
{
	public static class RemoteParameters
	{
		/// <summary>The settings file: a JSON object whose members are the parameters.</summary>
		public static string FilePath { get { return Path.Combine(Application.persistentDataPath, "remote_parameters.json"); } }

		/// <summary>The parameter's value as text, or null when the file does not name it.</summary>
		public static string Get(string key)
		{
			if (!File.Exists(FilePath)) return null;
			var values = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath));
			JsonElement value;
			if (values == null || !values.TryGetValue(key, out value)) return null;
			return value.ValueKind == JsonValueKind.String ? value.GetString() : value.GetRawText();
		}
	}
}
