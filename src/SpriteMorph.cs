using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Sprite morph. It makes magic. In it's core it has effect to transform sprite into another one.
/// You have to attach it to GameObject that contains SpriteRenderer
/// </summary>
public class SpriteMorph
:
MonoBehaviour {

	//shader's params
	private int _Progress;
	/// <summary>
	/// IDs are looked up once in Awake, so Morph must not be called before Awake.
	/// </summary>
	private int _UV1Rect;
	private int _UV2Rect;
	private int _PreviousTex;

	//ref to the coroutine
	Coroutine morphCoroutine;

	//material of morph
	Material material;
	/// <summary>
	/// Stays null for UI Images, so Image falls back to its default material in CleanUp.
	/// </summary>
	private Material baseMaterial;

	//morph controll
	private float progress; 

	//sprite renderer reference
	SpriteRenderer spriteRenderer;
	Image image;

	public Sprite defaultSprite;
	public bool disableIfEmpty = false;
	/// <summary>
	/// When true, the pooled material stays applied after a morph ends until CallCleanUp is
	/// invoked.
	/// </summary>
	public bool manuallyCleanedUp = false;

	void Awake() {
		spriteRenderer = GetComponent<SpriteRenderer>();
		image = GetComponent<Image>();
		if (spriteRenderer != null) {
			//set the material to be used by morph
			baseMaterial = spriteRenderer.sharedMaterial;

			// Runs before the property IDs are set; deactivation here does not skip them, since
			// Awake continues.
			if (disableIfEmpty && GetCurrentSprite () == null) {
				gameObject.SetActive(false);
			}
		}
		if (image != null) {
			baseMaterial = null;
			
			if (disableIfEmpty && GetCurrentSprite () == null) {
				gameObject.SetActive(false);
			}
		}

		_Progress = Shader.PropertyToID ("_Progress");
		_UV1Rect = Shader.PropertyToID ("_UV1Rect");
		_UV2Rect = Shader.PropertyToID ("_UV2Rect");
		_PreviousTex = Shader.PropertyToID ("_PreviousTex");
	}

	void OnDisable() {
		CleanUp();
	}

	void CleanUp() {
		//reset fields
		morphCoroutine = null;

		//remove material
		if (material != null) {
			// Materials come from a shared pool and must be released, not destroyed.
			ObjectPools.instance.morphMaterialPool.Release(material);
		}
		material = null;
		//reset material
		if (spriteRenderer != null) {
			spriteRenderer.material = baseMaterial;
		}
		if (image != null) {
			image.material = baseMaterial;
		}

		//disable gameobject
		if (disableIfEmpty && GetCurrentSprite () == null) {
			gameObject.SetActive(false);
		}
	}
	
	//get shader's param of sprite
	Vector4 GetSpriteUVs(Sprite sprite) {
		
		if (sprite == null) {
			// A null sprite gives a zero rect, so the shader samples no area for it.
			return new Vector4(0f, 0f, 0f, 0f);
		}

		Rect rect = sprite.textureRect;
		Texture texture = sprite.texture;
		
		// Sprite rect in normalized texture space as (x, y, width, height); a 64x64 sprite at
		// (128, 0) in a 256x256 atlas gives (0.5, 0, 0.25, 0.25).
		return new Vector4 (rect.x / texture.width, rect.y / texture.height, rect.width / texture.width, rect.height / texture.height);
	}
	
	void ApplyUVRects(Sprite previousSprite, Sprite newSprite) {
		//apply current sprite's uv map
		material.SetVector(_UV1Rect, GetSpriteUVs(newSprite));
		
		//apply previous sprite's uv map
		material.SetVector(_UV2Rect, GetSpriteUVs(previousSprite));
	}
	
	Texture GetCurrentTexture() {
		Sprite sprite = GetCurrentSprite();
		return sprite == null ? null : sprite.texture;
	}
	
	void UpdateMaterial() {
		if (spriteRenderer != null) {
			spriteRenderer.material = material;
		}
		if (image != null) {
			image.material = material;
		}
	}

	Sprite GetCurrentSprite(){
		if (spriteRenderer != null) {
			return spriteRenderer.sprite;
		}
		if (image != null) {
			return image.sprite;
		}
		return null;
	}
	public void SetSprite (Sprite sprite){
		if (spriteRenderer != null) {
			spriteRenderer.sprite = sprite;
		}
		if (image != null) {
			image.sprite = sprite;
		}
	}

	public void Morph(Sprite nextSprite, float duration) {
		//don't morph if sprite stays the same
		if (GetCurrentSprite() == nextSprite) {
			return;
		}

		//stop running morph
		StopMorphCoroutine();

		//activate gameobject
		if (gameObject.activeSelf == false) {
			gameObject.SetActive(true);
		}

		// A pooled material is kept between morphs when cleanup is manual, so it is reused instead
		// of taking a second.
		if (material == null) {
			material = ObjectPools.instance.morphMaterialPool.Get ();
		}

		//apply to material
		UpdateMaterial();
		
		if (nextSprite == null) {
			nextSprite = defaultSprite;
		}
		
		//set shader params
		ApplyUVRects(GetCurrentSprite(), nextSprite);
		
		//set previous sprite texture
		material.SetTexture(_PreviousTex, GetCurrentTexture());
		
		//set morph destiny sprite
		SetSprite(nextSprite);
		//and start morph
		
		progress = 0f;
		// Progress 0 is written at once so the first frame shows the previous sprite, not the new
		// one.
		SetMorphProgress();
	
		morphCoroutine = StartCoroutine(MorphCoroutine(duration));
		
	}

	//stops morph's coroutine and do cleanup, if it wasn't morphing, does nothig
	void StopMorphCoroutine() {
		if (morphCoroutine != null) {
			StopCoroutine(morphCoroutine);
			if (!manuallyCleanedUp) {
				CleanUp();
			}
		}
	}

	//morph's progress controller
	void SetMorphProgress() {
		material.SetFloat(_Progress, progress);
	}
	
	IEnumerator MorphCoroutine(float time) {
		while (progress < 1f) {
			
			SetMorphProgress();
				
			yield return new WaitForEndOfFrame();
			
			// Progress goes up by frame time over duration; a zero duration reaches 1 after one
			// frame.
			progress += Time.deltaTime / time;
		}

		progress = 1f;
		SetMorphProgress();

		if (!manuallyCleanedUp) {
			CleanUp();
		}
	}

	public void CallCleanUp() {
		if (manuallyCleanedUp) {
			CleanUp();
		}
	}
}
