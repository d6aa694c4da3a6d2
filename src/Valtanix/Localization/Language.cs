namespace Valtanix.Localization {
	/// <summary>
	/// A language of the locale, named as UnityEngine.SystemLanguage names it ("English").
	/// </summary>
	public class Language {
		public Language (string name) {
			Name = name;
		}

		public string Name { get; private set; }
	}
}
