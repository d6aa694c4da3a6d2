/*
 * Drives the top and bottom strength of a full-screen gradient from a ScrollRect's vertical
 * position, writing the same values to a regular material and a font material. Each setter skips
 * the material write when the value has not changed.
 */
using UnityEngine;
using Valtanix;
using UnityEngine.UI;

public class WholeScreenGradient : MonoBehaviour {
	[HighlightIfNullOrEmpty]
	public Material wholeScreenGradientMaterial;
	[HighlightIfNullOrEmpty]
	public Material wholeScreenGradientFontMaterial;
	[HighlightIfNullOrEmpty]
	public ScrollRect scrollRect;

	public float scrollContentPotency = 0.5f;
	public float maxPotency = 1.0f;

	bool isInitialized = false;
	static int _TopPotency;
	static int _BottomPotency;

	void Start() {
		Init();

		// Seeds the caches with the values already stored in the material, so identical values are
		// not written again.
		lastTopEdge = wholeScreenGradientMaterial.GetFloat(_TopPotency);
		lastBottomEdge = wholeScreenGradientMaterial.GetFloat(_BottomPotency);

		OnValueChanged(scrollRect.normalizedPosition);	
	}

	void OnEnable() {
		// -1 sits below the clamp's lower bound of 0, so the values computed next are always
		// written to the materials.
		lastTopEdge = -1;
		lastBottomEdge = -1;

		OnValueChanged (scrollRect.normalizedPosition);
	}

	void Init() {
		if (isInitialized == false) {
			isInitialized = true;

			_TopPotency = Shader.PropertyToID("_TopPotency");
			_BottomPotency = Shader.PropertyToID("_BottomPotency");
		}
	}

	float lastTopEdge;
	float lastBottomEdge;
	//this functions has its mean only when gradient should have several colors
	public void SetTopEdge(float value) {
		if (value != lastTopEdge) {
			lastTopEdge = value;

			wholeScreenGradientMaterial.SetFloat (_TopPotency, value);
			wholeScreenGradientFontMaterial.SetFloat (_TopPotency, value);
		}
	}
	public void SetBottomEdge(float value) {
		if (value != lastBottomEdge) {
			lastBottomEdge = value;
			
			wholeScreenGradientMaterial.SetFloat (_BottomPotency, value);
			wholeScreenGradientFontMaterial.SetFloat (_BottomPotency, value);
		}
	}

	#region scroll view

	//called by ScrollRect
	public void OnValueChanged(Vector2 pos) {
		float normalisedPos = Mathf.Clamp(pos.y, 0, 1);
		
		// Bottom strength grows with the scroll position and top strength with its complement. For
		// example, with scrollContentPotency 0.5, maxPotency 1 and y 0.25, bottom is 0.5 and top
		// is 1.5, clamped to 1.
		SetBottomEdge(Mathf.Clamp (maxPotency * normalisedPos / scrollContentPotency, 0, maxPotency));
		SetTopEdge(Mathf.Clamp (maxPotency * (1 - normalisedPos) / scrollContentPotency, 0, maxPotency));
	}
	#endregion
}
