using System;
using System.Globalization;
using Valtanix.Plugins.Configuration;

namespace Valtanix {
	/// <summary>
	/// Typed reads of remote parameters.
	/// </summary>
	public static class ConfigExtensions {
		/// <summary>
		/// The parameter converted to T, or defaultValue when there is none.
		/// </summary>
		public static T GetParameter<T> (this IConfig config, string key, T defaultValue) {
			string value = config.GetParameter (key, null);
			return value == null ? defaultValue : (T)Convert.ChangeType (value, typeof (T), CultureInfo.InvariantCulture);
		}
	}
}
