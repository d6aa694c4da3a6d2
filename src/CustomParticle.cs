/*
 * Animates one effect object over a fixed duration. Each Init overload records a base position and
 * optional text, sprite or colour, and all but the exSprite overload start the coroutine. On each
 * frame the coroutine advances time, eases the progress, and from it lerps the position, colour or
 * alpha, character size, sprite scale and rotation.
 */
using UnityEngine;
using System.Collections;

public class CustomParticle : MonoBehaviour
{
	/// <summary>
	/// When true, progress uses unscaled delta time, so the animation still runs while
	/// Time.timeScale is zero.
	/// </summary>
	public bool unscaledTime = true;
	
	[HideInInspector]
	public Transform transform;

	public Ease easeType;

	public TextMesh valueFont;
	public SpriteRenderer sprite;

	public Color startColor;
	public Color endColor;
	public float duration;

	public Vector3 startPos;
	public Vector3 endPos;
	
	public Vector2 startScale;
	public Vector2 endScale;
	
	public float startCharSize;
	public float endCharSize;
	public float rotationPerSec;
	public bool alphaOverTime;
	
	private float time;
	private float t;
	private float easeT;
	private Color tempColor;
	
	private Vector3 position;
	
	void Awake()
	{
		transform = GetComponent<Transform>();
	}
	
	public void Init(Vector3 pos)
	{
		time = 0;
		position = pos;
		StartCoroutine(ParticleCoroutine());
	}
	public void Init(string value, Vector3 pos)
	{
		time = 0;
		position = pos;

		if (valueFont != null) valueFont.text = value;

		StartCoroutine(ParticleCoroutine());
	}
	public void Init(string value, Vector3 pos, Color col)
	{
		time = 0;
		position = pos;

		if (valueFont != null)
		{
			valueFont.text = value;
			valueFont.color = col;
		}

		StartCoroutine(ParticleCoroutine());
	}

	public void Init(Sprite s, Vector3 pos, Color col)
	{
		time = 0;
		position = pos;

		sprite.sprite = s;
		sprite.color = col;

		StartCoroutine(ParticleCoroutine());
	}
	
	/// <summary>
	/// Treats startPos and endPos as absolute by zeroing the base position, and resets rotation,
	/// scale and character size; it does not start the animation.
	/// </summary>
	public void Init(Vector3 startPos, Vector3 endPos, exSprite texture)
	{
		time = 0;
		this.startPos = startPos;
		this.endPos = endPos;
		
		position = Vector3.zero;

		if (rotationPerSec != 0)
		{
			transform.localRotation = Quaternion.Euler(0,0,0);
		}

		if (sprite != null)
		{
			sprite.transform.localScale = startScale;
		}
		if (startCharSize != 0 && endCharSize != 0 && valueFont != null)
		{
			valueFont.characterSize = startCharSize;
		}
	}

	IEnumerator ParticleCoroutine()
	{
		// Progress runs from 0 toward 1 as time/duration: with duration 2, t is 0.25 after 0.5 s.
		// A duration of zero or less skips the loop entirely.
		while (time < duration)
		{

			if (unscaledTime)
			{
				time += Time.unscaledDeltaTime;
			}
			else
			{
				time += Time.deltaTime;
			}
			t = time/duration;
			easeT = Equations.ChangeFloat(t, 0, 1, 1, easeType);
			
			if (valueFont != null)
			{
				if (alphaOverTime)
				{
					tempColor = valueFont.color;
					// Only alpha is rewritten, fading from 1 to 0, so the colour set in Init is
					// kept.
					tempColor.a = Mathf.Lerp(1, 0, easeT);
					valueFont.color = tempColor;
				}
				else
				{
					tempColor = Color.Lerp(startColor, endColor, easeT);
					valueFont.color = tempColor;
				}
				
				valueFont.characterSize = Mathf.Lerp(startCharSize, endCharSize, easeT);
			}

			transform.position = Vector3.Lerp(position + startPos,position + endPos, easeT);
			
			if (sprite != null)
			{
				sprite.transform.localScale = Vector2.Lerp(startScale, endScale, easeT);
				
				if (alphaOverTime)
				{
					tempColor = sprite.color;
					tempColor.a = Mathf.Lerp(1, 0, easeT);
					sprite.color = tempColor;
				}
			}
			
			if (rotationPerSec != 0)
			{
				// Applies rotationPerSec degrees once per loop pass, that is, once per frame.
				transform.Rotate(0,0,rotationPerSec);
			}
			
			yield return new WaitForEndOfFrame();
		}
	}
}
