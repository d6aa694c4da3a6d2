using System;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Valtanix.Data.Config;
using Valtanix.Data.Serialization;

namespace Valtanix.Data {
	/// <summary>
	/// The serialized form of one config node: a JSON tree that can be read as a whole or by path.
	/// </summary>
	public class Container {
		readonly JToken token;

		internal Container (JToken token) {
			this.token = token;
		}

		/// <summary>
		/// The tree read into a new T. A ConfigNode gets OnDeserialization afterwards.
		/// </summary>
		public T Deserialize<T> () {
			object result;
			if (typeof (ScriptableObject).IsAssignableFrom (typeof (T))) {
				result = ScriptableObject.CreateInstance (typeof (T));
				using (var reader = token.CreateReader ()) {
					Json.Serializer.Populate (reader, result);
				}
			} else {
				result = token.ToObject<T> (Json.Serializer);
			}
			var node = result as ConfigNode;
			if (node != null) {
				node.OnDeserialization (this);
			}
			return (T)result;
		}

		/// <summary>
		/// The sub-tree at a "/"-separated path of field names, or null when there is none.
		/// </summary>
		public Container GetContainer (string path) {
			JToken current = token;
			foreach (string name in path.Split (new[] { '/' }, StringSplitOptions.RemoveEmptyEntries)) {
				var obj = current as JObject;
				if (obj == null || !obj.TryGetValue (name, out current)) {
					return null;
				}
			}
			return current is JObject ? new Container (current) : null;
		}

		public bool ContainsPropertyKey (string key) {
			var obj = token as JObject;
			return obj != null && obj.ContainsKey (key);
		}

		/// <summary>
		/// A plain value as it stands in the tree (string, long, double, bool), or a container.
		/// </summary>
		public object GetProperty (string key) {
			var obj = token as JObject;
			JToken value;
			if (obj == null || !obj.TryGetValue (key, out value)) {
				return null;
			}
			var plain = value as JValue;
			return plain != null ? plain.Value : new Container (value);
		}
	}
}
