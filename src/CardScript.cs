/*
 * Fills a card view from a UserWildCard by looking up its type, rarity and mode in the shared
 * wild-card config. Sprites are loaded from Resources by the paths the config gives. Rarity
 * appears either as a unique frame sprite or as coloured bars. The name, mode and description
 * labels can be suppressed with allowText. Coin-gain and score-gain cards also show their
 * percentage. Clear only empties the four image sprites.
 */
using UnityEngine;
using UnityEngine.UI;
using Valtanix.UI;
using WildCards;

public class CardScript : MonoBehaviour
{
    public Image modeImage;
    public Image rarityImage;
    public Image mainImage;
    public Image additionalImage;
    public Image[] bars;
    public Image uniqueFrameImage;
    public Label cardName;
    public Label modeName;
    public Label descriptionsText;
    public Label numbersImage;
    public Label textImage;

    public bool colorCardName = true;

    public void Initialize(UserWildCard card, bool allowText = true)
    {
        WildCardsConfig config = WildCards.WildCardsHandler.wildCardsConfig;
        // The per-rarity data for this card type; its intParam feeds the description and the
        // percentage shown below.
        RarityData rarityData = config.typeWildCard[card.type].rarities[card.rarity];

        string uniqueFrameSprite = config.raritiesData[card.rarity].uniqueFrameSprite;

        // Coloured bars are used when the rarity has no frame sprite path or when no frame image
        // is assigned; otherwise the frame replaces the bars.
        if (string.IsNullOrEmpty(uniqueFrameSprite) || uniqueFrameImage == null)
        {
            if (uniqueFrameImage != null)
            {
                uniqueFrameImage.enabled = false;
            }
            for (int i = 0; i < bars.Length; i++)
            {
                bars[i].gameObject.SetActive(true);
                bars[i].color = config.raritiesData[card.rarity].color;
            }
        }
        else
        {
            uniqueFrameImage.enabled = true;
            uniqueFrameImage.sprite = Resources.Load<Sprite>(uniqueFrameSprite);
            for (int i = 0; i < bars.Length; i++)
            {
                bars[i].gameObject.SetActive(false);
            }
        }

        if (modeImage != null)
        {
            modeImage.sprite = Resources.Load<Sprite>(config.icons.modes[card.mode]);
        }
        if (rarityImage != null)
        {
            rarityImage.sprite = Resources.Load<Sprite>(config.icons.rarities[card.rarity]);
        }
        if (cardName != null)
        {
            if (allowText)
            {
                cardName.gameObject.SetActive(true);
                cardName.SetText(config.typeWildCard[card.type].name);
                // With colorCardName off, the name is always white whatever the rarity.
                cardName.color = (colorCardName) ? config.raritiesData[card.rarity].titleColor : Color.white;
            }
            else
            {
                cardName.gameObject.SetActive(false); 
            }
        }
        if (modeName != null)
        {
            if (allowText)
            {
                modeName.gameObject.SetActive(true);
                modeName.SetText(config.modesData[card.mode].name);
            }
            else
            {
                modeName.gameObject.SetActive(false); 
            }
        }
        // Unlike the two labels above, the description is not deactivated when allowText is false;
        // it keeps whatever state it had.
        if (descriptionsText != null && allowText)
        {
            descriptionsText.gameObject.SetActive(true);
            descriptionsText.SetText(config.typeWildCard[card.type].description, rarityData.intParam.ToString());        
        }
        // Hidden by default; the switch below turns it back on only for the two gain card types.
        numbersImage.gameObject.SetActive(false);

        if (mainImage != null)
        {
            mainImage.sprite = Resources.Load<Sprite>(config.icons.types[card.type]);
        }
        if (additionalImage != null)
        {
            // The card type's effect enum is cast to int to index the effect icon paths.
            additionalImage.sprite = Resources.Load<Sprite>(config.icons.typesEffects[(int)config.typeWildCard[card.type].typeEffect]);
        }
        
        switch (card.type)
        {
            case eCardType.CoinsGain:
                numbersImage.gameObject.SetActive(true);
                // Example: an intParam of 15 is shown as "15%".
                numbersImage.SetTextDirectly(config.typeWildCard[card.type].rarities[card.rarity].intParam + "%");
                textImage.SetText("Coins");
                break;
            case eCardType.ScoreGain:
                numbersImage.gameObject.SetActive(true);
                numbersImage.SetTextDirectly(config.typeWildCard[card.type].rarities[card.rarity].intParam + "%");
                textImage.SetText("Score");
                break;
        }
    }
    /// <summary>
    /// Labels, bars and the frame image are left as they are; only the sprites are released.
    /// </summary>
    public void Clear()
    {
        if (modeImage != null)
        {
            modeImage.sprite = null;
        }
        if (rarityImage != null)
        {
            rarityImage.sprite = null;
        }
        if (mainImage != null)
        {
            mainImage.sprite = null;
        }
        if (additionalImage != null)
        {
            additionalImage.sprite = null;
        }
    }
}
