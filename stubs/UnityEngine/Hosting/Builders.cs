// Stand-in for the Unity editor's scene and prefab assets: the game's own code marks the static methods that build them, by name.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Hosting
{
	/// <summary>Marks a static method that builds the objects of a scene; the scene's index in the build comes second.</summary>
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class SceneBuilderAttribute : Attribute
	{
		public SceneBuilderAttribute(string name, int buildIndex) { Name = name; BuildIndex = buildIndex; }
		public string Name { get; }
		public int BuildIndex { get; }
	}

	/// <summary>Marks a static method that returns the object a Resources path holds (a prefab's root GameObject, a ScriptableObject, ...).</summary>
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public sealed class ResourceBuilderAttribute : Attribute
	{
		public ResourceBuilderAttribute(string path) { Path = path; }
		public string Path { get; }
	}

	internal static class Builders
	{
		static List<(SceneBuilderAttribute, MethodInfo)> scenes;
		static Dictionary<string, MethodInfo> resources;

		static void Scan()
		{
			if (scenes != null) return;
			scenes = new List<(SceneBuilderAttribute, MethodInfo)>();
			resources = new Dictionary<string, MethodInfo>(StringComparer.OrdinalIgnoreCase);
			foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				// Only the game's assemblies: those built on this one.
				if (asm.IsDynamic || !asm.GetReferencedAssemblies().Any(r => r.Name == typeof(Builders).Assembly.GetName().Name)) continue;
				Type[] types;
				try { types = asm.GetTypes(); }
				catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
				foreach (var t in types)
					foreach (var m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
					{
						var s = m.GetCustomAttribute<SceneBuilderAttribute>();
						if (s != null) scenes.Add((s, m));
						foreach (var r in m.GetCustomAttributes<ResourceBuilderAttribute>()) resources[r.Path] = m;
					}
			}
		}

		internal static (SceneBuilderAttribute, MethodInfo) Scene(string name)
		{
			Scan();
			return scenes.FirstOrDefault(s => s.Item1.Name == name);
		}

		/// <summary>The assemblies that hold the game's scenes.</summary>
		internal static IEnumerable<Assembly> GameAssemblies { get { Scan(); return scenes.Select(s => s.Item2.DeclaringType.Assembly).Distinct(); } }

		internal static MethodInfo Resource(string path)
		{
			Scan();
			MethodInfo m;
			return resources.TryGetValue(path, out m) ? m : null;
		}
	}
}
