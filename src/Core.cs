using Valtanix.Advertisements;
using Valtanix.Audio;
using Valtanix.Data;
using Valtanix.Localization;
using Valtanix.Plugins;
using Valtanix.States;
using Valtanix.Store;
using Valtanix.Unity;

/// <summary>
/// The framework's entry point: every part of it is reached through here. The parts are made
/// by the bootstrap of the first scene (Valtanix.Core.CoreBootstrap) at each start.
/// </summary>
public static partial class Core {
	public static DataStore Data { get; private set; }
	public static ConfigStore Config { get; private set; }
	public static LocaleManager Locale { get; private set; }
	public static StateMachine States { get; private set; }
	public static MonoBehaviourHost MonoBehaviourHost { get; private set; }
	public static IPlugins Plugins { get; private set; }
	public static StoreManager Store { get; private set; }
	public static AudioManager Audio { get; private set; }
	public static AdvertsManager Adverts { get; private set; }

	/// <summary>
	/// A "back" step, as the phone's back key asks for: the top window of the history hides (a
	/// modal always, the cards' choose board over a game as its start button does, a screen when
	/// another lies under it); on the last screen, such as the main menu, the game is asked to close.
	/// </summary>
	public static void RequestBack () {
		var top = UI.GetTopHistoryWindow ();
		if (top != null && (UI.Hierarchy.CanStepBack || top is Valtanix.UI.ModalWindow || top is WildCardChooseBoard) && top.IsVisible && !top.IsHiding) {
			top.Hide ();
		} else {
			AndroidStaff.BackButtonManager.Back ();
		}
	}

	internal static void Setup (MonoBehaviourHost host) {
		Log.Info ("Core: starting Data, Config, Locale, States, UI");
		MonoBehaviourHost = host;
		Data = new DataStore ();
		Config = new ConfigStore ();
		Locale = new LocaleManager ();
		States = new StateMachine ();
		UI.Setup ();
		Plugins = new Valtanix.TestModules.Plugins.Plugins ();
		Plugins.Initialize ();
		Log.Info ("Core: plugins initialized; starting Store, Audio, Adverts");
		Store = new StoreManager (Plugins.Store);
		Audio = new AudioManager (host);
		Adverts = new AdvertsManager (Plugins.Ads, host);
	}
}
