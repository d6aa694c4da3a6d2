/*
 * Grants a reward and shows it in a modal popup: a card, chest, coins, gems, avatar or tutorial
 * chest. Show opens the window and stores a close callback. It then calls ClaimReward to grant and
 * display the reward, and raises the static OnRewardShow event. ClaimReward can also run alone
 * with showElements false; it grants the reward and then turns every reward image off. OnHidden
 * clears the images and runs the stored callback once.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Valtanix.UI;

public class RewardPopup : ModalWindow
{
    /// <summary>
    /// Raised after each Show with the reward type and value.
    /// </summary>
    public static System.Action<RewardsConfig.RewardType, int> OnRewardShow;

    public UnityEngine.UI.Image chestImage;
    public UnityEngine.UI.RawImage cardImage;
    public UnityEngine.UI.RawImage avatarImage;
    public GameObject coinsImage;
    public GameObject gemsImage;
    public Valtanix.UI.Label text;

    /// <summary>
    /// Run once when the popup is hidden; the MultiTutChest case appends to it.
    /// </summary>
    System.Action close;

    static System.Action fyl;

    public void Show(RewardsConfig.RewardStruct reward, Action _close = null)
    {
        Show(reward.type, reward.value, _close);
    }

    public void Show(RewardsConfig.RewardType reward, int value, Action _close = null)
    {
        // close is assigned before ClaimReward because the MultiTutChest case appends to it;
        // assigning later would drop that addition.
        Show();

        close = _close;

        ClaimReward(reward, value);

        if (OnRewardShow != null)
            OnRewardShow(reward, value);
    }

    public void ClaimReward(RewardsConfig.RewardStruct reward, bool showElements = true)
    {
        ClaimReward(reward.type, reward.value, showElements);
    }

    public void ClaimReward(RewardsConfig.RewardType reward, int value, bool showElements = true)
    {
        switch (reward)
        {
            case RewardsConfig.RewardType.Card:
                // value is cast to a card rarity, and the handler adds a random card of that
                // rarity.
                WildCards.UserWildCard wc = WildCards.WildCardsHandler.instance.AddRandomCard(WildCards.eCardMode.None, (WildCards.eRarity)value);

                cardImage.texture = WildCards.WildCardsHandler.instance.GetWildCardTexture(wc);
                cardImage.gameObject.SetActive(true);
                text.SetParameter(0, Core.Locale.GetStringFormat("TheCard", Core.Locale.GetString(wc.rarity.ToString())));
                break;
            case RewardsConfig.RewardType.MultiplayerCard:
                WildCards.UserWildCard mpc = WildCards.WildCardsHandler.instance.AddRandomCard(WildCards.eCardMode.Multiplayer, (WildCards.eRarity)value);

                cardImage.texture = WildCards.WildCardsHandler.instance.GetWildCardTexture(mpc);
                cardImage.gameObject.SetActive(true);
                text.SetParameter(0, Core.Locale.GetStringFormat("TheCard", Core.Locale.GetString(mpc.rarity.ToString())));
                break;
            case RewardsConfig.RewardType.Chest:
                chestImage.gameObject.SetActive(true);
                // Values 1 to 4 map to chest_00 to chest_03 and booster_1 to booster_4. Any other
                // value shows the chest image but sets no text and adds no item.
                if (value == 1)
                {
                    text.SetParameter(0, Core.Locale.GetString("BronzePack"));
                    Core.Store.AddConsumableItems("chest_00", 1);
                    chestImage.sprite = Resources.Load<Sprite>("Sprites/Items/booster_1");
                }
                else if (value == 2)
                {
                    text.SetParameter(0, Core.Locale.GetString("SilverPack"));
                    Core.Store.AddConsumableItems("chest_01", 1);
                    chestImage.sprite = Resources.Load<Sprite>("Sprites/Items/booster_2");
                }
                else if (value == 3)
                {
                    text.SetParameter(0, Core.Locale.GetString("GoldPack"));
                    Core.Store.AddConsumableItems("chest_02", 1);
                    chestImage.sprite = Resources.Load<Sprite>("Sprites/Items/booster_3");
                }
                else if (value == 4)
                {
                    text.SetParameter(0, Core.Locale.GetString("MultiplayerPack"));
                    Core.Store.AddConsumableItems("chest_03", 1);
                    chestImage.sprite = Resources.Load<Sprite>("Sprites/Items/booster_4");
                }
                break;
            case RewardsConfig.RewardType.Coins:
                coinsImage.gameObject.SetActive(true);
                text.SetParameter(0, Core.Locale.GetStringFormat("earnedCoins", value.ToString()));
                // Coins go to the store's default currency, while gems name the "gems" currency.
                Core.Store.AddCurrency(value);
                break;
            case RewardsConfig.RewardType.Gems:
                gemsImage.gameObject.SetActive(true);
                text.SetParameter(0, Core.Locale.GetStringFormat("EarnedGems", value.ToString()));
                Core.Store.AddCurrency("gems", value);
                break;
            case RewardsConfig.RewardType.Avatar:

                WildCards.eRarity rarity;
                // Values 1 to 4 are used as the rarity. Otherwise one is drawn with Range(1, 5),
                // which gives 1 to 4 because the int upper bound is exclusive.
                if (value > 0 && value < 5)
                {
                    rarity = (WildCards.eRarity)value;
                }
                else
                {
                    rarity = (WildCards.eRarity)UnityEngine.Random.Range(1, 5);
                }

                int randomAvatarIndex = RandomAvatar(rarity);
                if (randomAvatarIndex == 0)
                {
                    // No locked avatar of this rarity is left, so a card of it is given instead,
                    // as a chest does.
                    value = (int)rarity;
                    goto case RewardsConfig.RewardType.Card;
                }
                avatarImage.gameObject.SetActive(true);
                // The item sits at index id - 1 because RandomAvatar returns an id that counts
                // from 1.
                avatarImage.texture = ZENVINIA.BettingManager.bettingConfig.avatarsGroup.items[randomAvatarIndex - 1].itemSprite.texture;
                ZENVINIA.Betting.UnlockVanityItem(ZENVINIA.BettingManager.bettingConfig.avatarsGroup.groupId, randomAvatarIndex);
                text.SetParameter(0, Core.Locale.GetStringFormat("TheAvatar", Core.Locale.GetString(rarity.ToString())));

                break;
            case RewardsConfig.RewardType.MultiTutChest:

                chestImage.gameObject.SetActive(true);
                text.SetParameter(0, Core.Locale.GetString("BasicMultiplayerPack"));
                chestImage.sprite = Resources.Load<Sprite>("Sprites/Items/booster_1");
                // Appended rather than assigned, so the caller's callback still runs; on hide, the
                // chest-opening window opens with ID 4.
                close += delegate ()
                {
                    OpenChestWindow.ID = 4;
                    Core.UI.GetWindow<OpenChestWindow>().Show();
                };

                break;
        }

        // Saves after every branch, chest values outside 1 to 4 included.
        Core.Data.SaveAll();

        // With showElements false the reward is still granted, but every reward image is turned
        // off again.
        if (!showElements)
            CleanUp();
    }

    void GetCard()
    {

    }

    void CleanUp()
    {
        cardImage.gameObject.SetActive(false);
        chestImage.gameObject.SetActive(false);
        coinsImage.gameObject.SetActive(false);
        gemsImage.gameObject.SetActive(false);
        avatarImage.gameObject.SetActive(false);
    }

    /// <summary>
    /// Images are cleared so the next reward starts blank, and close is nulled after it runs so it
    /// fires once per showing.
    /// </summary>
    protected override void OnHidden()
    {
        base.OnHidden();

        CleanUp();

        if (close != null)
        {
            close();
            close = null;
        }
    }

    /// <summary>
    /// Keeps avatars that are not always available and are still locked, and whose rarity number is
    /// one less than the asked rarity's (asking rarity 2 matches items whose rarity is 1). It
    /// returns a random id among these, or 0 when none is left, which sends ClaimReward to the card
    /// branch.
    /// </summary>
    int RandomAvatar(WildCards.eRarity rarity)
    {
        List<ZENVINIA.VanityItem> tempItems = new List<ZENVINIA.VanityItem>();
        List<ZENVINIA.VanityItem> items = ZENVINIA.Betting.config.avatarsGroup.items;
        for (int i = 0; i < items.Count; i++)
        {
            if ((items[i].isAlwaysAvailable == false) && (int)items[i].rarity == ((int)rarity - 1) && (ZENVINIA.VanityItemsManager.IsVanityItemUnlocked(items[i].groupId, items[i].id) == false))
            {
                tempItems.Add(items[i]);
            }
        }
        if (tempItems.Count > 0)
        {
            // Returns the item's id; ids count from 1, so the item stands at id - 1 in items.
            return tempItems[UnityEngine.Random.Range(0, tempItems.Count)].id;
        }
        return 0;
    }
}
