using Valtanix.Data;

namespace Valtanix.Core {
	/// <summary>
	/// Core.Config as code inside the Valtanix namespaces reaches it: there the name Core means
	/// this namespace, so this class forwards to the global Core.Config.
	/// </summary>
	public static class Config {
		public static Container GetContainer (string key) {
			return global::Core.Config.GetContainer (key);
		}

		public static T GetDeserializedContainer<T> (string key) {
			return global::Core.Config.GetDeserializedContainer<T> (key);
		}
	}
}
