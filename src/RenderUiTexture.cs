/*
 * Renders a single UI element into a texture using a dedicated camera and canvas, which are
 * switched on only for the duration of the call. The element and its children are moved to the
 * Screenshot layer, reparented under the render canvas and rendered once into a temporary
 * RenderTexture. The result is read back into a Texture2D, and the element's parent, position,
 * scale and layers are then restored.
 */
using UnityEngine;
using System.Collections.Generic;

public class RenderUiTexture : MonoBehaviour {

	public static RenderUiTexture instance;

	public Camera renderCamera;
	public Canvas renderCanvas;
	public UnityEngine.UI.CanvasScaler renderCanvasScaler;
	int screenshotLayer;

	void Awake() {
		screenshotLayer = LayerMask.NameToLayer("Screenshot");
		instance = this;
	}

	public Texture2D RenderToTexture(RectTransform objectToRender) {
		renderCamera.gameObject.SetActive(true);
		renderCanvasScaler.gameObject.SetActive(true);

		//remember current object layers
		Dictionary<Transform, int> originalObjectLayers = new Dictionary<Transform, int>();
		// Layers are saved per transform because children may sit on different layers, and each
		// one is restored individually afterwards.
		int objectLayer = objectToRender.gameObject.layer;
		Transform[] objectChildrenTransforms = objectToRender.GetComponentsInChildren<Transform >();
		for (int i = 0; i < objectChildrenTransforms.Length; i++) {
			originalObjectLayers.Add(objectChildrenTransforms[i], objectChildrenTransforms[i].gameObject.layer);
			//change object and children layers to "Rendering"
			objectChildrenTransforms[i].gameObject.layer = screenshotLayer;
		}
		//remember current rectTransform
		Vector3 originalScale = objectToRender.localScale;
		Vector3 originalPosition = objectToRender.localPosition;
		Transform originalParent = objectToRender.parent;
		//set new rectTransform
		objectToRender.SetParent(renderCanvasScaler.transform);
		objectToRender.localPosition = Vector3.zero;
		Vector2 objectToRenderSize = objectToRender.sizeDelta;
		// The texture size is the element's sizeDelta truncated to whole pixels; for example,
		// 512.7 by 300 gives 512 by 300.
		int textureWidth = (int) objectToRenderSize.x;
		int textureHeight = (int) objectToRenderSize.y;
		//scale to fit bigger range
		float scaleFactor = (textureWidth) > (textureHeight) * renderCamera.aspect ? 
			renderCanvasScaler.referenceResolution.y / textureHeight : 
			renderCanvasScaler.referenceResolution.x / textureWidth;
		// The scale maps the element's height onto the canvas reference height; for example, a
		// reference height of 1920 and an element height of 480 give a scale of 4.
		objectToRender.localScale = Vector3.one * renderCanvasScaler.referenceResolution.y / textureHeight;

		//render to texture
		RenderTexture renderTexture = new RenderTexture(textureWidth, textureHeight, 24, RenderTextureFormat.ARGB32);
		renderCamera.targetTexture = renderTexture;
		renderCamera.Render();

		//read texture
		RenderTexture.active = renderTexture;
		// ReadPixels copies from the active render target, which is why the RenderTexture was made
		// active just before.
		Texture2D screenshotTexture = new Texture2D(textureWidth, textureHeight, TextureFormat.RGBA32, false);
		screenshotTexture.filterMode = FilterMode.Bilinear;
		screenshotTexture.ReadPixels(new Rect(0, 0, textureWidth, textureHeight),0,0);
		screenshotTexture.Apply();

		//turn off to free up memory
		renderCamera.targetTexture = null;
		RenderTexture.active = null;
		// The camera target and the active target are cleared before the RenderTexture is
		// destroyed, so neither still points at it.
		DestroyImmediate(renderTexture);

		//restore original layers and rectTransform
		objectToRender.SetParent(originalParent);
		objectToRender.localPosition = originalPosition;
		objectToRender.localScale = originalScale;
		objectToRender.gameObject.layer = objectLayer;
		for (int i = 0; i < objectChildrenTransforms.Length; i++)
			objectChildrenTransforms[i].gameObject.layer = originalObjectLayers[objectChildrenTransforms[i]];

		renderCamera.gameObject.SetActive(false);
		renderCanvasScaler.gameObject.SetActive(false);
		return screenshotTexture;
	}

	public Sprite RenderToSprite(RectTransform objectToRender) {
		return TextureToSprite(RenderToTexture(objectToRender));
	}

	public Sprite TextureToSprite(Texture2D texture) {
		// The pivot is the centre, and the rect covers the whole texture.
		var sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(.5f, .5f));
		return sprite;
	}
}
