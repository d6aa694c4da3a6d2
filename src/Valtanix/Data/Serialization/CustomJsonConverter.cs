/*
 * Lets ICustomJsonSerialization types write and read their own JSON text within Newtonsoft
 * serialization.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Valtanix.Data.Serialization {
	/// <summary>
	/// Hands an ICustomJsonSerialization value its own JSON text to write or read.
	/// </summary>
	internal class CustomJsonConverter : JsonConverter {
		public override bool CanConvert (Type objectType) {
			return typeof (ICustomJsonSerialization).IsAssignableFrom (objectType);
		}

		public override void WriteJson (JsonWriter writer, object value, JsonSerializer serializer) {
			// The returned text is written unchanged, so it must be valid JSON on its own.
			writer.WriteRawValue (((ICustomJsonSerialization)value).SerializeToJson ());
		}

		public override object ReadJson (JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) {
			// The value is loaded as a token so its compact text can be handed over; a JSON null
			// yields null and creates no instance.
			JToken token = JToken.Load (reader);
			if (token.Type == JTokenType.Null) {
				return null;
			}
			// A parameterless constructor is needed, whether public or not.
			var value = (ICustomJsonSerialization)Activator.CreateInstance (objectType, true);
			value.DeserializeFromJson (token.ToString (Formatting.None));
			return value;
		}
	}
}
