/*
 * Cross-fades an icon from its current sprite to a new one on whichever SpriteRenderer or Image
 * shares its GameObject. MorphSprite takes a material from a shared pool and stores the outgoing
 * sprite's texture as _PreviousMainTex. It then assigns the new sprite and starts a coroutine that
 * drives the _Progress float from 0 toward 1 over the given duration. CleanUp returns the pooled
 * material and restores the base material. It runs when the morph ends, when a newer morph
 * replaces a running one, and on disable. The object is hidden whenever it is left without a
 * sprite.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public struct TileSpriteSet
{
    public Sprite baseSprite;
    public Sprite[] sprites;
    /// <summary>
    /// Returns null for any index outside the array, for example -1 or sprites.Length, instead of
    /// throwing.
    /// </summary>
    public Sprite GetSprite(int number)
    {
        if(number >= 0 && number < sprites.Length)
        {
            return sprites[number];
        }
        else
        {
            return null;
        }
    }
    public Sprite GetSprite()
    {
        return baseSprite;
    }
}

public class AnimatedIconHandler : MonoBehaviour
{
    /// <summary>
    /// Cached shader property IDs, resolved once in Start and used by every SetMorphProgress and
    /// MorphSprite call.
    /// </summary>
    private int _Progress;
    private int _PreviousMainTex;

    /// <summary>
    /// Non-null only while a morph is running; StopMorphCoroutine uses it to decide whether there
    /// is a pooled material to hand back.
    /// </summary>
    private Coroutine morphCoroutine;

    private Material material;
    private Material baseMaterial;

    private SpriteRenderer spriteRenderer;
    private Image image;

    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        image = GetComponent<Image>();
        if (spriteRenderer != null)
        {
            // Remembered so CleanUp can put the renderer back on its own material after the pooled
            // one is released.
            baseMaterial = spriteRenderer.sharedMaterial;
            if (spriteRenderer.sprite == null)
            {
                this.gameObject.SetActive(false);
            }
        }
        if (image != null)
        {
            // An Image is restored to null, which makes it fall back to its default UI material.
            baseMaterial = null;
            if (image.sprite == null)
            {
                this.gameObject.SetActive(false);
            }
        }

        _Progress = Shader.PropertyToID("_Progress");
        _PreviousMainTex = Shader.PropertyToID("_PreviousMainTex");
    }

    void OnDisable()
    {
        CleanUp();
    }

    void CleanUp()
    {
        // Reset first so a later StopMorphCoroutine does not try to stop a finished coroutine or
        // clean up twice.
        morphCoroutine = null;
        if (material != null)
        {
            ObjectPools.instance.morphMaterialPool.Release(material);
        }
        material = null;

        if (spriteRenderer != null)
        {
            spriteRenderer.material = baseMaterial;
            if (spriteRenderer.sprite == null)
            {
                gameObject.SetActive(false);
            }
        }
        if (image != null)
        {
            image.material = baseMaterial;
            if (image.sprite == null)
            {
                gameObject.SetActive(false);
            }
        }
    }

    public void MorphSprite(Sprite newSprite, float duration)
    {
        // A coroutine cannot be started on an inactive GameObject, so the icon is shown before
        // anything else.
        if (!this.gameObject.activeSelf)
        {
            this.gameObject.SetActive(true);
        }

        // Any running morph is stopped and its material released before a new one is taken, so the
        // handler holds at most one pooled material.
        StopMorphCoroutine();

        material = ObjectPools.instance.morphMaterialPool.Get();
        if (spriteRenderer != null)
        {
            // The old texture must be read before the sprite is replaced on the next lines; a null
            // sprite gives a null previous texture.
            material.SetTexture(_PreviousMainTex, spriteRenderer.sprite == null ? null : spriteRenderer.sprite.texture);
            spriteRenderer.material = material;        
            spriteRenderer.sprite = newSprite;
        }
        if (image != null)
        {
            material.SetTexture(_PreviousMainTex, image.sprite == null ? null : image.sprite.texture);
            image.material = material;
            image.sprite = newSprite;
        }

        // Starts the blend fully on the previous texture so the first rendered frame does not
        // jump.
        SetMorphProgress(0);

        morphCoroutine = StartCoroutine(MorphCoroutine(duration));
    }
    
    void StopMorphCoroutine()
    {
        if (morphCoroutine != null)
        {
            StopCoroutine(morphCoroutine);
            CleanUp();
        }
    }

    void SetMorphProgress(float progress)
    {
        material.SetFloat(_Progress, progress);
    }

    IEnumerator MorphCoroutine(float time)
    {
        // t advances by the fraction of the duration each frame took: with duration 0.5 at 60 fps
        // it grows by about 0.033, giving roughly 30 frames. A duration of 0 makes the step
        // infinite, so only progress 0 is applied before cleanup.
        for (float t =0 ;t<1.0f;t+= Time.deltaTime/time)
        {
            SetMorphProgress(t);
            yield return new WaitForEndOfFrame();
        }

        // The last progress written stays below 1; CleanUp then swaps back to the base material,
        // which shows only the new sprite.
        CleanUp();
    }
    
    public Image GetImage()
    {
        return image;
    }
}
