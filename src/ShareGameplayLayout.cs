/*
 * A share layout that fills in the base layout with the score, sets the background to white and
 * shows the stored gameplay capture as a sprite in its screenshot image.
 */
using UnityEngine;
using UnityEngine.UI;
using Valtanix.UI;

public class ShareGameplayLayout :ShareLayout
{
    public Image gameplayScreenshotImage;

    public Sprite sprite;

    public override void OnWillShare(string score)
    {
        base.OnWillShare(score);

        Color tmpColor = Color.white;

        background.color = tmpColor;

        sprite = RenderUiTexture.instance.TextureToSprite(ShareManager.Instance.CapturedGameplayTexture2d);
        gameplayScreenshotImage.sprite = sprite;
    }
}
