/*
 * Drives one reward card in the chest-opening window. The card starts hidden at zero scale and
 * pops in with a delayed scale tween and a sound. On Open it reports its index to the parent
 * window and flips 180 degrees around Y. Init must run before Open, because Open calls into the
 * stored parent.
 */
using UnityEngine;

public class ChestReward : MonoBehaviour
{
    private OpenChestWindow parent;
    private int id;
    private int _MainTex;
    public GameObject rotableContent;
    public new MeshRenderer renderer;
    public Valtanix.UI.Button button;
    public Valtanix.Effects.Effect effect;
    public ParticleSystem particles;
    public ParticleSystem subParticles;

    void Awake()
    {
        // Copies the shared material so that SetTexture changes only this card, not every renderer
        // using the asset.
        renderer.material = new Material(renderer.material);
        _MainTex = Shader.PropertyToID("_MainTex");
        rotableContent.transform.localScale = Vector3.zero;
    }

    public void Init(OpenChestWindow parent, int id)
    {
        this.parent = parent;
        this.id = id;
    }

    public void Clear()
    {
        rotableContent.transform.localScale = Vector3.zero;
        rotableContent.transform.localRotation = Quaternion.Euler(0, 0, 0);
    }

    public void ShowAnimation(float delay)
    {
        LeanTween.scale(rotableContent.gameObject, new Vector3(1, 1, 1), 0.3f).setDelay(delay).setOnStart(()=> {Core.Audio.Play("card_show");});
    }

    public void Open()
    {
        parent.OpenReward(id);
        LeanTween.rotateLocal(rotableContent.gameObject, new Vector3(0, 180, 0), 0.3f);
    }

    public void SetTexture(Texture texture)
    {
        renderer.material.SetTexture(_MainTex, texture);
    }
}
