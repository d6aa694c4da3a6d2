using System;
using System.Collections.Generic;

namespace Valtanix.States {
	/// <summary>
	/// Core.States: one state at a time, with sub-states entered on top of it. A switch asked for
	/// while another is under way runs after it.
	/// </summary>
	public class StateMachine {
		readonly Dictionary<string, State> states = new Dictionary<string, State> ();
		readonly List<State> stack = new List<State> ();
		readonly Queue<Action> requests = new Queue<Action> ();
		bool switching;

		/// <summary>
		/// Raised with the previous and the new active state after every switch, enter or leave.
		/// </summary>
		public event Action<State, State> ActiveStateChanged;

		/// <summary>
		/// The active state: the top sub-state, if any.
		/// </summary>
		public State Active { get { return stack.Count > 0 ? stack[stack.Count - 1] : null; } }

		internal void Add (State state) {
			states[state.Key] = state;
		}

		public void SwitchState (string key, object arg = null, LoadingWindowBehaviour loadingWindowBehaviour = LoadingWindowBehaviour.Default) {
			Run (() => {
				State next = Find (key);
				if (next == null) {
					return;
				}
				State previous = Active;
				for (int i = stack.Count - 1; i >= 0; i--) {
					stack[i].Exit ();
				}
				stack.Clear ();
				stack.Add (next);
				Changed (previous, next, arg);
			});
		}

		public void EnterSubstate (string key) {
			Run (() => {
				State next = Find (key);
				if (next == null) {
					return;
				}
				if (Active == null || stack.Contains (next)) {
					Log.Error ("States: sub-state '" + key + "' cannot be entered now.");
					return;
				}
				State previous = Active;
				stack.Add (next);
				Changed (previous, next, null);
			});
		}

		internal void LeaveSubstate (State state) {
			Run (() => {
				if (stack.Count < 2 || Active != state) {
					Log.Warning ("States: '" + state.Key + "' is not the active sub-state.");
					return;
				}
				stack.RemoveAt (stack.Count - 1);
				state.Exit ();
				Log.Info ("States: " + state.Key + " -> " + Active.Key);
				Active.OnBecameActive ();
				if (ActiveStateChanged != null) {
					ActiveStateChanged (state, Active);
				}
			});
		}

		void Changed (State previous, State next, object arg) {
			Log.Info ("States: " + (previous != null ? previous.Key : "none") + " -> " + next.Key);
			next.Enter (arg);
			if (ActiveStateChanged != null) {
				ActiveStateChanged (previous, next);
			}
		}

		State Find (string key) {
			State state;
			if (!states.TryGetValue (key, out state)) {
				Log.Error ("States: no state '" + key + "'.");
			}
			return state;
		}

		void Run (Action request) {
			requests.Enqueue (request);
			if (switching) {
				return;
			}
			switching = true;
			try {
				while (requests.Count > 0) {
					requests.Dequeue () ();
				}
			} finally {
				switching = false;
				requests.Clear ();
			}
		}
	}
}
