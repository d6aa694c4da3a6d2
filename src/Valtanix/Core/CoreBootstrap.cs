using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Valtanix.States;
using Valtanix.Unity;

namespace Valtanix.Core {
	/// <summary>
	/// Starts the framework from the first scene: makes Core's parts on Awake, so that scripts of
	/// the same scene can use them from their own Awake on; on Start initializes every
	/// ICoreModule of the game and enters the "init" state.
	/// </summary>
	public class CoreBootstrap : MonoBehaviour {
		public const string FirstStateKey = "init";

		readonly List<ICoreModule> modules = new List<ICoreModule> ();

		void Awake () {
			DontDestroyOnLoad (gameObject);
			global::Core.Setup (gameObject.AddComponent<MonoBehaviourHost> ());
			foreach (Type type in FindTypes (typeof (State))) {
				global::Core.States.Add ((State)Activator.CreateInstance (type, true));
			}
		}

		void Start () {
			List<Type> moduleTypes = FindTypes (typeof (ICoreModule)).ToList ();
			Log.Info ("Core: modules found: " + (moduleTypes.Count > 0 ? string.Join (", ", moduleTypes.Select (t => t.Name)) : "none"));
			foreach (Type type in moduleTypes) {
				var module = (ICoreModule)Activator.CreateInstance (type, true);
				modules.Add (module);
				module.Initialize ();
				Log.Info ("Core: module " + type.Name + " initialized");
			}
			global::Core.States.SwitchState (FirstStateKey);
		}

		void OnApplicationPause (bool paused) {
			if (paused) {
				global::Core.Data.SaveAll ();
			}
		}

		void OnApplicationQuit () {
			foreach (ICoreModule module in modules) {
				module.Deinitialize ();
			}
		}

		/// <summary>
		/// The concrete types of the game (and of assemblies built on it) that derive from the base.
		/// </summary>
		static IEnumerable<Type> FindTypes (Type baseType) {
			Assembly game = typeof (global::Core).Assembly;
			string gameName = game.GetName ().Name;
			return AppDomain.CurrentDomain.GetAssemblies ()
				.Where (a => a == game || a.GetReferencedAssemblies ().Any (r => r.Name == gameName))
				.SelectMany (a => a.GetTypes ())
				.Where (t => t.IsClass && !t.IsAbstract && !t.ContainsGenericParameters && baseType.IsAssignableFrom (t)
					&& t.GetConstructor (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				.OrderBy (t => t.FullName);
		}
	}
}
