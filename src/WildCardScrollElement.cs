using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using WildCards;

/// <summary>
/// One card of the WildCardScroller. A tap zooms the card; a card that sits in the slot or is
/// being dragged is shown faded.
/// </summary>
public class WildCardScrollElement : MonoBehaviour, IPointerClickHandler
{
    public UserWildCard userWildCard;
    public RawImage wildCardImage;

    public void SetCard(UserWildCard card)
    {
        userWildCard = card;
        wildCardImage.texture = WildCardsHandler.instance.GetWildCardTexture(card);
        SetTaken(false);
    }

    public void SetTaken(bool taken)
    {
        Color color = wildCardImage.color;
        color.a = taken ? 0.5f : 1f;
        wildCardImage.color = color;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        Core.UI.GetWindow<ZoomWildCardWindow>().Show(wildCardImage.texture);
    }
}
