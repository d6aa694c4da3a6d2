// Stand-in for Unity's UnityEvent and UnityAction: listeners added in code, and the handlers a scene wires by target and method name.
using System;
using System.Collections.Generic;
using UnityEngine.Hosting;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	/// <summary>A handler wired as the inspector would: a method called by name on a target, which a copy of the object points at the copy.</summary>
	[Serializable]
	public class PersistentCall
	{
		public Object target;
		public string methodName;
		/// <summary>The inspector's fixed argument (an object, a bool ...), when the call has one.</summary>
		public object argument;
	}

	[Serializable]
	public abstract class UnityEventBase
	{
		[SerializeField] List<PersistentCall> persistentCalls = new List<PersistentCall>();
		// Listeners added in code are not copied with the object, as in Unity.
		[NonSerialized] internal Delegate runtimeCalls;

		/// <summary>Wires a handler as a scene would: the method is called by name on the target, with the event's argument if it takes one.</summary>
		public void AddPersistentListener(Object target, string methodName)
		{
			persistentCalls.Add(new PersistentCall { target = target, methodName = methodName });
		}

		/// <summary>Wires a handler that the scene gives a fixed argument to: the method is called with that argument.</summary>
		public void AddPersistentListener(Object target, string methodName, object argument)
		{
			persistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument });
		}

		/// <summary>Calls the wired handlers, then each listener; what one throws is logged and the rest still run.</summary>
		internal void InvokeAll<TCall>(object arg, bool withArg, Action<TCall> invoke) where TCall : Delegate
		{
			foreach (var call in persistentCalls.ToArray())
				if (call.target) Messages.Send(call.target, call.methodName, call.argument ?? arg, withArg || call.argument != null);
			if (runtimeCalls == null) return;
			foreach (TCall d in runtimeCalls.GetInvocationList())
				Messages.Guard(() => invoke(d));
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { runtimeCalls = Delegate.Combine(runtimeCalls, call); }
		public void Invoke() { InvokeAll<UnityAction>(null, false, d => d()); }
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void Invoke(T0 arg0) { InvokeAll<UnityAction<T0>>(arg0, true, d => d(arg0)); }
	}
}
