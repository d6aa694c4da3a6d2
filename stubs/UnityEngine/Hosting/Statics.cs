// Stand-in for a new process of the player: the game's static fields go back to the values they had before the first scene loaded.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine.Hosting
{
	internal static class Statics
	{
		static List<(FieldInfo field, object value)> initial;

		/// <summary>Records the static fields of the game's types (their initializers run first), once.</summary>
		internal static void Record()
		{
			if (initial != null) return;
			initial = new List<(FieldInfo, object)>();
			foreach (var type in Builders.GameAssemblies.SelectMany(Types).Where(t => !t.ContainsGenericParameters))
			{
				RuntimeHelpers.RunClassConstructor(type.TypeHandle);
				foreach (var field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!field.IsLiteral && !field.IsInitOnly) initial.Add((field, field.GetValue(null)));
			}
		}

		/// <summary>Gives each recorded field its first value again; an empty collection it held is replaced by a new empty one.</summary>
		internal static void Restore()
		{
			if (initial == null) return;
			foreach (var (field, value) in initial)
				field.SetValue(null, value is ICollection c && c.Count == 0 && value.GetType().GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(value.GetType()) : value);
		}

		static IEnumerable<Type> Types(Assembly asm)
		{
			try { return asm.GetTypes(); }
			catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
		}
	}
}
