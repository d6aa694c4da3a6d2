using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Valtanix.Data.Serialization;

namespace Valtanix.Data {
	/// <summary>
	/// Core.Config: the config containers, one JSON text asset per key in Resources. A file
	/// &lt;key&gt;.json in the data folder takes its place, as a config the phone downloaded would.
	/// </summary>
	public class ConfigStore {
		readonly Dictionary<string, Container> containers = new Dictionary<string, Container> ();

		/// <summary>
		/// The container for the key, or null when the build has none.
		/// </summary>
		public Container GetContainer (string key) {
			Container container;
			if (!containers.TryGetValue (key, out container)) {
				container = Read (key);
				containers[key] = container;
			}
			return container;
		}

		public T GetDeserializedContainer<T> (string key) {
			Container container = GetContainer (key);
			return container != null ? container.Deserialize<T> () : default (T);
		}

		static Container Read (string key) {
			string downloaded = Path.Combine (Application.persistentDataPath, key + ".json");
			var asset = File.Exists (downloaded) ? new TextAsset (File.ReadAllText (downloaded)) : Resources.Load<TextAsset> (key);
			if (asset == null) {
				return null;
			}
			try {
				return new Container (Json.Parse (asset.text));
			} catch (Exception e) {
				Log.Error ("Config: container '" + key + "' could not be read: " + e.Message);
				return null;
			}
		}
	}
}
