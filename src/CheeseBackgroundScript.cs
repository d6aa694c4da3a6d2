using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// This script has is used to make swiping rosettes. It has max 2 holes, from the swipes changing radius.
/// I need that because there are some patterns where one hole is to small consindering radius of window shift and
/// two big holes makes ugly shape
/// </summary>
public class CheeseBackgroundScript : MonoBehaviour {
	/// <summary>
	/// Shader properties are looked up as _Hole0.._Hole{n-1} and _Hole{n}R, so the shader must
	/// declare one pair per hole up to this count.
	/// </summary>
	public const int maxNoHoles = 2;

	//radius is unsigned and if responses to object's height / image's horizontal res
	private int[] _Hole = new int[maxNoHoles];
	private int[] _HoleR = new int[maxNoHoles];

	private bool startAnimationOnEnable = false;
	//destination radiuses
	private float[] currentR = new float[maxNoHoles];
	private float[] destR = new float[maxNoHoles];

	//material and animation
	private Material material;
	private IEnumerator animationCoroutine;
	private float animationSpeed = 0.5f;
	private float aspect;

	private bool isInitialized = false;

	public Image image;
	public Material defaultMaterial;

	/// <summary>
	/// Init is idempotent and also called from every public setter, so those may run before Awake
	/// without losing the property IDs.
	/// </summary>
	private void Awake() {
		Init();
	}
	private void OnDestroy() {
		animationCoroutine = null;
	}

	private void OnEnable() {
		if (startAnimationOnEnable) {
			StartAnimation();
		}
	}

	private void OnDisable() {
		if (animationCoroutine != null) {
			animationCoroutine = null;
			startAnimationOnEnable = true;
		}
	}

	private void Init() {
		if (isInitialized) {
			return;
		}

		isInitialized = true;

		// Aspect is sampled once, so a later resolution change is not passed to the shader.
		aspect = (float)Screen.width / (float)Screen.height;
		if (image != null) {
			// A private copy keeps hole values from leaking into other images that share the
			// source material.
			material = new Material(image.material);
			image.material = material;
			image.SetMaterialDirty();

			for (int i = 0; i < maxNoHoles; i++) {
				_Hole [i] = Shader.PropertyToID( "_Hole"+i );
				_HoleR [i] = Shader.PropertyToID( "_Hole"+i+"R" );
			}
			
			DisableMaterial();
		} else {
			MyDebug.LogWarning("There is no image attached to CheeseBackgroundScript!");
			// Only the component is destroyed; the GameObject and image stay.
			Destroy(this);
		}
	}

	public void EnableMaterial() {
		Init();

		image.material = material;
	}

	/// <summary>
	/// Radii and targets are zeroed so a later EnableMaterial starts with closed holes and no
	/// pending animation.
	/// </summary>
	public void DisableMaterial() {
		Init();

		StopAnimateRadius();
		for (int i = 0; i < maxNoHoles; i++) {
			SetRadius(0.0f, i);
		}
		for (int i = 0; i < maxNoHoles; i++) {
			destR[i] = 0f;
		}

		image.material = defaultMaterial;
	}

	/// <summary>
	/// Only the target changes; a running coroutine picks it up on its next frame, so repeated
	/// calls never start a second one.
	/// </summary>
	public void AnimateRadius(float destHeightFraction, int holeID = 0) {
		destR[holeID] = destHeightFraction;

		if (animationCoroutine == null) {
			StartAnimation();
		}
	}

	/// <summary>
	/// When inactive the start is deferred to OnEnable, because coroutines cannot run on a disabled
	/// object.
	/// </summary>
	private void StartAnimation() {
		if (isActiveAndEnabled) {
			animationCoroutine = AnimateRadiusCoroutine();
			StartCoroutine(animationCoroutine);

			startAnimationOnEnable = false;
		} else {
			startAnimationOnEnable = true;
		}
	}
	private void StopAnimateRadius() {
		if (animationCoroutine != null) {
			StopCoroutine(animationCoroutine);
			animationCoroutine = null;
		}
	}
	private IEnumerator AnimateRadiusCoroutine() {
		bool allRadiusAreReached = false;
		while (!allRadiusAreReached) {
			allRadiusAreReached = true;

			for(int i=0; i<maxNoHoles; i++) {
				if (Mathf.Abs(destR[i] - currentR[i]) > 0.001f) {
					allRadiusAreReached = false;

					// Moves at animationSpeed height fractions per second, clamped so it never
					// overshoots; at 0.5 a hole opens from 0 to 1 in 2 seconds.
					float newR = Mathf.Clamp(currentR[i] + Time.deltaTime * animationSpeed * (destR[i] > currentR[i] ? 1f: -1f),
					                         Mathf.Min(destR[i], currentR[i]),
					                         Mathf.Max(destR[i], currentR[i])
					                         );
					SetRadius(newR, i);
				}
			}

			//set values
			yield return new WaitForEndOfFrame();
		}

		// Cleared so the next AnimateRadius call starts a new coroutine.
		animationCoroutine = null;
	}

	//set fields
	public void SetRadius(float heightFraction, int holeID = 0) {
		Init();

		currentR[holeID] = heightFraction;

		material.SetFloat(_HoleR[holeID], heightFraction);
	}
	private void SetPosition(float x, float y, int holeID = 0) {
		Init();

		material.SetVector(_Hole[holeID], new Vector4(x, y, aspect, 1f));
	}
	//set position of hole in cam's view port
	public void SetPosition(Camera cam, Vector3 position, int holeID = 0) {
		if (cam != null) {
			Vector3 viewport = cam.WorldToViewportPoint (position);

			SetPosition(viewport.x, viewport.y, holeID);
		}
	}
}
