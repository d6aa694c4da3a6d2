/*
 * When the game engine's UIPadding check is true, sets the top offset to -70, moving the rect's
 * top edge down while keeping its x offset.
 */
using UnityEngine;

public class UIPadding : MonoBehaviour
{
    float top = -70;
    void Awake()
    {
        RectTransform rect = GetComponent<RectTransform>();
        if (ElriLio.GameEngine.UIPadding())
        {
            rect.offsetMax = new Vector2(rect.offsetMax.x, top);
        }
    }
}
