/*
 * Keeps typed properties and persists them as JSON, one file per Persistence value. The
 * constructor loads each existing file into a map of raw values. GetProperty moves a key's raw
 * value into a live SmartProperty. Save writes back both the untouched raw values and the live
 * properties of one persistence, so a key is held by at most one of the two maps.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Valtanix.Data.Preferences;
using Valtanix.Data.Serialization;

namespace Valtanix.Data {
	/// <summary>
	/// Core.Data: typed properties by key, kept in one JSON file per persistence under the
	/// application's data folder and read back at the next start.
	/// </summary>
	public class DataStore {
		readonly Dictionary<string, ISmartProperty> properties = new Dictionary<string, ISmartProperty> ();
		/// <summary>
		/// Saved values not yet requested, each with the persistence it came from; Save writes them
		/// back so keys that were never requested survive.
		/// </summary>
		readonly Dictionary<string, KeyValuePair<Persistence, JToken>> stored = new Dictionary<string, KeyValuePair<Persistence, JToken>> ();

		internal DataStore () {
			// Enum order puts Local before Cloud, so a key found in both files keeps the Cloud
			// value. A file that fails to parse, or whose root is not an object, is logged and
			// skipped.
			foreach (Persistence persistence in Enum.GetValues (typeof (Persistence))) {
				string path = FilePath (persistence);
				if (!File.Exists (path)) {
					continue;
				}
				try {
					foreach (var pair in (JObject)Json.Parse (File.ReadAllText (path))) {
						stored[pair.Key] = new KeyValuePair<Persistence, JToken> (persistence, pair.Value);
					}
				} catch (Exception e) {
					Log.Error ("Data: " + path + " could not be read: " + e.Message);
				}
			}
		}

		/// <summary>
		/// Without a persistence, the property keeps the stored one, or Local when nothing is
		/// stored.
		/// </summary>
		public SmartProperty<T> GetProperty<T> (string key) {
			return GetProperty (key, default (T), null);
		}

		public SmartProperty<T> GetProperty<T> (string key, T defaultValue) {
			return GetProperty (key, defaultValue, null);
		}

		public SmartProperty<T> GetProperty<T> (string key, Persistence persistence) {
			return GetProperty (key, default (T), (Persistence?)persistence);
		}

		public SmartProperty<T> GetProperty<T> (string key, T defaultValue, Persistence persistence) {
			return GetProperty (key, defaultValue, (Persistence?)persistence);
		}

		/// <summary>
		/// The first request for a key makes the property, from the stored value if there is one;
		/// later requests get the same property. A request with another type converts the value.
		/// </summary>
		SmartProperty<T> GetProperty<T> (string key, T defaultValue, Persistence? persistence) {
			ISmartProperty existing;
			if (properties.TryGetValue (key, out existing)) {
				var same = existing as SmartProperty<T>;
				if (same != null) {
					return same;
				}
				// A different value type was asked for, so the current value goes back to the raw
				// map as JSON and is converted below; for example, an int 5 asked for as float
				// gives 5f.
				stored[key] = new KeyValuePair<Persistence, JToken> (existing.Persistence, ToJson (existing.BoxedValue));
				properties.Remove (key);
			}
			T value = defaultValue;
			// An explicit persistence moves the key to that file from the next Save on.
			Persistence where = persistence ?? Persistence.Local;
			KeyValuePair<Persistence, JToken> saved;
			if (stored.TryGetValue (key, out saved)) {
				where = persistence ?? saved.Key;
				try {
					value = saved.Value.ToObject<T> (Json.Serializer);
				} catch (Exception e) {
					Log.Warning ("Data: stored value of '" + key + "' is not a " + typeof (T).Name + ": " + e.Message);
				}
				stored.Remove (key);
			}
			var property = new SmartProperty<T> (key, value, where);
			properties[key] = property;
			return property;
		}

		/// <summary>
		/// Writes every property of this persistence to its file.
		/// </summary>
		public void Save (Persistence persistence) {
			var result = new JObject ();
			foreach (var pair in stored) {
				if (pair.Value.Key == persistence) {
					result[pair.Key] = pair.Value.Value;
				}
			}
			foreach (ISmartProperty property in properties.Values) {
				if (property.Persistence == persistence) {
					result[property.Key] = ToJson (property.BoxedValue);
				}
			}
			// On a first run the folder may not exist yet. The whole file is rewritten each time.
			Directory.CreateDirectory (Application.persistentDataPath);
			File.WriteAllText (FilePath (persistence), result.ToString (Formatting.Indented));
		}

		public void SaveAll () {
			foreach (Persistence persistence in Enum.GetValues (typeof (Persistence))) {
				Save (persistence);
			}
		}

		static JToken ToJson (object value) {
			// Non-null values go through the shared serializer, so its field rules and custom
			// converters apply.
			return value == null ? JValue.CreateNull () : JToken.FromObject (value, Json.Serializer);
		}

		static string FilePath (Persistence persistence) {
			// For example, Persistence.Cloud gives data.cloud.json.
			return Path.Combine (Application.persistentDataPath, "data." + persistence.ToString ().ToLowerInvariant () + ".json");
		}
	}
}
