/*
 * When enabled, shows the stored game-over capture, if one exists, as the sprite of this object's
 * Image; otherwise the current sprite is kept.
 */
using Valtanix.UI;
using UnityEngine;
using UnityEngine.UI;

public class ShareImage : MonoBehaviour 
{    

    void OnEnable()
    {
        Image image =GetComponent<Image>();

        if(ShareManager.Instance.CapturedGameoverTexture2d!=null)
        {
            image.sprite =  RenderUiTexture.instance.TextureToSprite(ShareManager.Instance.CapturedGameoverTexture2d);
        }
    }
}
