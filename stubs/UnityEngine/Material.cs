// Stand-in for Unity's Material and Shader: named shader properties keep the values set on them; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

		public static int PropertyToID(string name)
		{
			int id;
			if (!ids.TryGetValue(name, out id)) ids[name] = id = ids.Count + 1;
			return id;
		}

		/// <summary>
		/// Any name gives a new shader in this stub, never null, unlike Unity, where Shader.Find
		/// gives null when no shader has that name.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		static readonly int mainTex = Shader.PropertyToID("_MainTex");
		static readonly int mainColor = Shader.PropertyToID("_Color");
		readonly Dictionary<int, object> values = new Dictionary<int, object>();

		/// <summary>The renderer whose own copy this is (Renderer.material).</summary>
		internal Renderer owner;

		public Material(Shader shader) { this.shader = shader; }

		/// <summary>A copy of the source material's shader and property values.</summary>
		public Material(Material source)
		{
			if (source == null) return;
			shader = source.shader;
			name = source.name;
			foreach (var v in source.values) values[v.Key] = v.Value;
			mainTextureScale = source.mainTextureScale;
			mainTextureOffset = source.mainTextureOffset;
		}

		public Shader shader { get; set; }
		public Vector2 mainTextureScale { get; set; } = Vector2.one;
		public Vector2 mainTextureOffset { get; set; }

		public Color color { get { return GetColor(mainColor); } set { SetColor(mainColor, value); } }
		public Texture mainTexture { get { return GetTexture(mainTex); } set { SetTexture(mainTex, value); } }

		public void SetFloat(int id, float value) { values[id] = value; }
		public float GetFloat(int id) { return Get(id, 0f); }

		public void SetColor(int id, Color value) { values[id] = value; }
		public Color GetColor(int id) { return Get(id, Color.white); }

		public void SetVector(int id, Vector4 value) { values[id] = value; }

		public void SetTexture(int id, Texture value) { values[id] = value; }
		public Texture GetTexture(int id) { return Get<Texture>(id, null); }

		T Get<T>(int id, T fallback)
		{
			object v;
			return values.TryGetValue(id, out v) && v is T t ? t : fallback;
		}
	}
}
