// Stand-in for Unity's Resources: text files from the build output's Resources folder, blank art named after its path, and the prefabs that the game's [ResourceBuilder] methods build.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.Hosting;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

		/// <summary>The folder that src/Resources is copied to.</summary>
		internal static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		/// <summary>The asset at the path (without extension) as the type asked for, or null when there is none.</summary>
		public static Object Load(string path, Type type)
		{
			if (path == null) return null;
			string key = type.FullName + ":" + path;
			Object found;
			if (loaded.TryGetValue(key, out found) && Object.IsAlive(found)) return found;
			found = Build(path, type);
			if (found != null) loaded[key] = found;
			return found;
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			var op = new AsyncOperation();
			op.Complete();
			return op;
		}

		static Object Build(string path, Type type)
		{
			var builder = Builders.Resource(path);
			if (builder != null)
			{
				var args = builder.GetParameters().Length == 1 ? new object[] { path } : null;
				var built = Engine.Load(() => Prefab(builder.Invoke(null, args) as Object));
				if (type.IsInstanceOfType(built)) return built;
				if (built is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
			}
			if (type.IsAssignableFrom(typeof(TextAsset)))
			{
				var file = TextFile(path);
				if (file != null) return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileNameWithoutExtension(file) };
			}
			return Placeholder(type, path);
		}

		/// <summary>Takes a built GameObject tree out of the world: a prefab is an asset, not a scene object, so it neither wakes nor updates.</summary>
		static Object Prefab(Object built)
		{
			if (built is GameObject go) foreach (var g in go.Subtree(true).ToList()) Engine.Unregister(g);
			return built;
		}

		static string TextFile(string path)
		{
			var dir = Path.GetDirectoryName(Path.Combine(Folder, path));
			if (!Directory.Exists(dir)) return null;
			string name = Path.GetFileName(path);
			return Directory.GetFiles(dir).FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase));
		}

		static Object Placeholder(Type type, string path)
		{
			Object art = null;
			if (type == typeof(Sprite))
			{
				var texture = new Texture2D(100, 100) { name = path };
				art = Sprite.Create(texture, new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f));
			}
			else if (type == typeof(Texture2D) || type == typeof(Texture)) art = new Texture2D(100, 100);
			else if (type == typeof(Material)) art = new Material((Shader)null);
			else if (type == typeof(AudioClip)) art = new AudioClip { length = 1f };
			else if (type == typeof(Font)) art = new Font();
			if (art != null) art.name = path;
			return art;
		}

		/// <summary>Forgets what was loaded, as at a new start of the player.</summary>
		internal static void Reset() { loaded.Clear(); }
	}
}
