using System.IO;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Valtanix.Data.Serialization {
	/// <summary>
	/// JSON helpers, and the serializer that config containers and Core.Data use: fields as Unity
	/// serializes them, and ICustomJsonSerialization types through their own methods.
	/// </summary>
	public static class Json {
		internal static readonly JsonSerializer Serializer = JsonSerializer.Create (new JsonSerializerSettings {
			ContractResolver = new FieldContractResolver (),
			ObjectCreationHandling = ObjectCreationHandling.Replace,
			ReferenceLoopHandling = ReferenceLoopHandling.Ignore
		});

		/// <summary>
		/// A JSON text as a tree, with strings kept as written (no date guessing).
		/// </summary>
		internal static JToken Parse (string text) {
			using (var reader = new JsonTextReader (new StringReader (text)) { DateParseHandling = DateParseHandling.None }) {
				return JToken.Load (reader);
			}
		}

		/// <summary>
		/// The text escaped for use between the quotes of a JSON string.
		/// </summary>
		public static string Escape (string text) {
			if (text == null) {
				return string.Empty;
			}
			var result = new StringBuilder (text.Length);
			foreach (char c in text) {
				switch (c) {
				case '"': result.Append ("\\\""); break;
				case '\\': result.Append ("\\\\"); break;
				case '\n': result.Append ("\\n"); break;
				case '\r': result.Append ("\\r"); break;
				case '\t': result.Append ("\\t"); break;
				case '\b': result.Append ("\\b"); break;
				case '\f': result.Append ("\\f"); break;
				default:
					if (c < ' ') {
						result.Append ("\\u").Append (((int)c).ToString ("x4"));
					} else {
						result.Append (c);
					}
					break;
				}
			}
			return result.ToString ();
		}
	}
}
