// Stand-in for Unity's message dispatch: calls a script's method by name, whatever its access, and logs what it throws.
using System;
using System.Collections.Concurrent;
using System.Reflection;

namespace UnityEngine.Hosting
{
	public static class Messages
	{
		static readonly ConcurrentDictionary<(Type, string), MethodInfo[]> cache = new ConcurrentDictionary<(Type, string), MethodInfo[]>();

		internal static MethodInfo[] Find(Type type, string name)
		{
			return cache.GetOrAdd((type, name), key =>
			{
				for (var t = key.Item1; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				{
					var found = Array.FindAll(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly), m => m.Name == key.Item2 && !m.IsGenericMethodDefinition);
					if (found.Length > 0) return found;
				}
				return new MethodInfo[0];
			});
		}

		/// <summary>Calls the named method if the object has one; true when it was found.</summary>
		public static bool Send(object target, string name, object arg, bool withArg)
		{
			var methods = Find(target.GetType(), name);
			if (methods.Length == 0) return false;
			var result = Call(target, methods, arg, withArg);
			// A message that names an IEnumerator method starts it as a coroutine.
			if (result is System.Collections.IEnumerator routine && target is MonoBehaviour mb && mb.gameObject != null && mb.gameObject.activeInHierarchy)
				Coroutines.Start(mb, routine);
			return true;
		}

		internal static object Call(object target, string name, object arg, bool withArg)
		{
			var methods = Find(target.GetType(), name);
			return methods.Length == 0 ? null : Call(target, methods, arg, withArg);
		}

		static object Call(object target, MethodInfo[] methods, object arg, bool withArg)
		{
			MethodInfo chosen = null;
			foreach (var m in methods)
			{
				var ps = m.GetParameters();
				if (ps.Length == 1 && (withArg || arg != null) && (arg == null || ps[0].ParameterType.IsInstanceOfType(arg))) { chosen = m; break; }
				if (ps.Length == 0 && chosen == null) chosen = m;
				if (ps.Length == 1 && chosen == null && ps[0].HasDefaultValue) chosen = m;
			}
			if (chosen == null) chosen = methods[0];
			var parameters = chosen.GetParameters();
			object[] args = parameters.Length == 0 ? null : new[] { arg ?? (parameters[0].HasDefaultValue ? parameters[0].DefaultValue : Default(parameters[0].ParameterType)) };
			try
			{
				return chosen.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
		}

		static object Default(Type t) { return t.IsValueType ? Activator.CreateInstance(t) : null; }

		/// <summary>Runs an action and logs what it throws, as Unity does for every script callback.</summary>
		public static void Guard(Action action)
		{
			try { action(); }
			catch (Exception e) { Debug.LogException(e); }
		}
	}
}
