// Stand-in for Unity's Graphic and MaskableGraphic: colour, material and raycast flag kept as values, and cross-fades that run over game time; nothing is drawn.
using System.Collections;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform), typeof(CanvasRenderer))]
	public abstract class Graphic : UIBehaviour
	{
		static Material defaultUIMaterial;

		[SerializeField] protected Material m_Material;
		[SerializeField] Color m_Color = Color.white;
		[SerializeField] bool m_RaycastTarget = true;
		[System.NonSerialized] Coroutine fade;

		public static Material defaultGraphicMaterial { get { return defaultUIMaterial ?? (defaultUIMaterial = new Material(Shader.Find("UI/Default")) { name = "Default UI Material" }); } }

		public virtual Material defaultMaterial { get { return defaultGraphicMaterial; } }

		public virtual Color color { get { return m_Color; } set { m_Color = value; SetVerticesDirty(); } }

		public virtual bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }

		public virtual Material material
		{
			get { return m_Material != null ? m_Material : defaultMaterial; }
			set { m_Material = value; SetMaterialDirty(); }
		}

		public RectTransform rectTransform { get { return transform as RectTransform; } }

		public CanvasRenderer canvasRenderer { get { return GetComponent<CanvasRenderer>(); } }

		public virtual void SetAllDirty() { SetLayoutDirty(); SetVerticesDirty(); SetMaterialDirty(); }

		public virtual void SetLayoutDirty() { }

		public virtual void SetVerticesDirty() { }

		public virtual void SetMaterialDirty() { }

		/// <summary>Fades the drawn alpha (the CanvasRenderer's, not color) to alpha over duration seconds of game time, or of real time.</summary>
		public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
		{
			var target = canvasRenderer.GetColor();
			target.a = alpha;
			CrossFade(target, duration, ignoreTimeScale);
		}

		void CrossFade(Color target, float duration, bool ignoreTimeScale)
		{
			if (fade != null) StopCoroutine(fade);
			fade = null;
			// Unity finishes the fade at once when the object cannot run a coroutine.
			if (duration <= 0f || !gameObject.activeInHierarchy) { canvasRenderer.SetColor(target); return; }
			fade = StartCoroutine(Fade(canvasRenderer.GetColor(), target, duration, ignoreTimeScale));
		}

		IEnumerator Fade(Color from, Color to, float duration, bool ignoreTimeScale)
		{
			for (float t = 0f; t < duration;)
			{
				t += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
				canvasRenderer.SetColor(Color.Lerp(from, to, Mathf.Clamp01(t / duration)));
				yield return null;
			}
			fade = null;
		}

		protected override void OnDisable()
		{
			base.OnDisable();
			fade = null;
		}
	}

	public abstract class MaskableGraphic : Graphic
	{
	}
}
