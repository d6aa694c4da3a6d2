using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using UnityEngine;

namespace ElriLio {
	/// <summary>
	/// The game's engine helpers: save slots, XML serialization, the camera of the gameplay per
	/// screen aspect, waits and the internet checks.
	/// </summary>
	public static class GameEngine {
		/// <summary>
		/// The input layer the game is in ("Base", "Wait", "Game Play", "Start New Game",
		/// "Multiplayer", "Settings").
		/// </summary>
		public static string CurrentLayer = "Base";

		public static IEnumerator Wait(float seconds) {
			yield return new WaitForSeconds(seconds);
		}

		/// <summary>
		/// A slot is a file of its own in the application's data folder.
		/// </summary>
		static string SlotPath(string slot) {
			return Path.Combine(Application.persistentDataPath, slot + ".sav");
		}

		/// <summary>
		/// Writes the data to the slot; a crash while writing leaves the previous save whole.
		/// </summary>
		public static bool SavePlayerData(string slot, string data) {
			try {
				string path = SlotPath(slot);
				Directory.CreateDirectory(Path.GetDirectoryName(path));
				File.WriteAllText(path + ".tmp", data, Encoding.UTF8);
				File.Move(path + ".tmp", path, true);
				return true;
			} catch (Exception e) {
				Log.Error("GameEngine: slot " + slot + " could not be written: " + e.Message);
				return false;
			}
		}

		/// <summary>
		/// False, and the data unchanged, when the slot was never written.
		/// </summary>
		public static bool LoadPlayerData(string slot, ref string data) {
			string path = SlotPath(slot);
			if (!File.Exists(path))
				return false;
			data = File.ReadAllText(path, Encoding.UTF8);
			return true;
		}

		public static string Serialize(Type type, object value, SerializationType serializationType) {
			var serializer = new XmlSerializer(type);
			using (var writer = new StringWriter()) {
				serializer.Serialize(writer, value);
				return writer.ToString();
			}
		}

		public static object Deserialize(Type type, string data, SerializationType serializationType) {
			var serializer = new XmlSerializer(type);
			using (var reader = new StringReader(data)) {
				return serializer.Deserialize(reader);
			}
		}


		/// <summary>
		/// How wide the screen is against the 9:16 the game is laid out for: 1 at 9:16 or wider,
		/// less on taller screens, never below minModifier.
		/// </summary>
		public static float GetAspectModifier(float minModifier) {
			float aspect = (float)Screen.width / Screen.height;
			return Mathf.Clamp(aspect / (9f / 16f), minModifier, 1f);
		}

		public static eCamPropertiesType GetCamPropertiesType() {
			float ratio = (float)Screen.height / Screen.width;
			if (ratio < 1.6f)
				return eCamPropertiesType.Wide;
			if (ratio > 1.9f)
				return eCamPropertiesType.Tall;
			return eCamPropertiesType.Default;
		}

		/// <summary>
		/// The mode's camera entry for the screen's aspect; the Default entry, or else the first,
		/// when the mode has none for it.
		/// </summary>
		public static CamGameplayProperties GetCameraGameplayProperties(GameModes mode) {
			CamGameplayProperties[] properties = null;
			foreach (Mode editorMode in Singleton<GUtility>.Me.EMode) {
				if (editorMode.ModeName == mode)
					properties = editorMode.gameplayCameraProperties;
			}
			if (properties == null || properties.Length == 0)
				return new CamGameplayProperties();

			eCamPropertiesType type = GetCamPropertiesType();
			CamGameplayProperties fallback = properties[0];
			foreach (CamGameplayProperties entry in properties) {
				if (entry.type == type)
					return entry;
				if (entry.type == eCamPropertiesType.Default)
					fallback = entry;
			}
			return fallback;
		}

		/// <summary>
		/// Tall screens (a notch or rounded corners) need the top of the UI moved down.
		/// </summary>
		public static bool UIPadding() {
			return GetCamPropertiesType() == eCamPropertiesType.Tall;
		}


		public static bool IsInternetConnection() {
			return Application.internetReachability != NetworkReachability.NotReachable;
		}

		/// <summary>
		/// Without a connection it tells the player so and returns true.
		/// </summary>
		public static bool TryShowNoInternetConnectionDialog() {
			if (IsInternetConnection())
				return false;
			Core.UI.DefinedWindows.MessageDialog.Show("noInternetConnection", "checkInternet", "ok");
			return true;
		}

		public static bool IsPlayServicesAvailable() {
			return Core.Plugins != null && Core.Plugins.GameServices.IsAvailable();
		}

	}
}
