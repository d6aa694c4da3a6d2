/*
 * Opens a chest whose kind is chosen by the static ID (an index from 0 to 4 into per-chest
 * tables), rolls a rarity and item for each reward slot, and lets the player reveal each one. Init
 * reads probability lists, slot lists and card-use counts from remote config once. OnWillShow
 * resets state, sets the booster sprite and rolls and instantiates every reward with its button
 * disabled. OnShown plays the shaking animation and then OpenChest, which flashes the screen and,
 * 0.6 seconds later, lays out the rewards and enables their buttons. OpenReward grants one rolled
 * reward; once every button is disabled, BackHUD is shown, and the next OpenReward call closes the
 * window. OnWillHide destroys the reward objects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Valtanix;
using Valtanix.Unity;
using UnityEngine.UI;
using Valtanix.UI;
using ZENVINIA;

public class OpenChestWindow : StandardWindow
{
    enum ChestCardModes
    {
        All,
        Multiplayer,
    }
   
    enum RewardType
    {
        Card,
        Avatar
    }

    /// <summary>
    /// Set by other code before showing; it indexes BoosterSprites, chestCardModes and both config
    /// tables.
    /// </summary>
    public static int ID = 0;

    [ResourcePicker]
    public string cardRewardPrefab;
    [ResourcePicker]
    public string avatarRewardPrefab;
    public Animator BoosterAnimator;
    public SpriteRenderer BoosterSpriteRenderer;
    public Sprite[] BoosterSprites;

    public GameObject RewardsContainer;

    public Image flash;
    public ParticleSystem CaseInside;

    /// <summary>
    /// Per chest, the entries are percentage weights in the order Bronze, Silver, Gold and Epic;
    /// setupRewards reads only the first three, and Epic takes whatever remains.
    /// </summary>
    private string[][] chestProbabilities = new string[5][];
    /// <summary>
    /// Per chest, one entry per reward slot, read case-insensitively as "Card" or "Avatar".
    /// </summary>
    private string[][] chestRewards = new string[5][];
    /// <summary>
    /// Indexed by (int)rarity - 1 in getRandomItem; Init fills only the first four entries.
    /// </summary>
    private int[] raritiesCardUses = new int[5];
    /// <summary>
    /// Chests 3 and 4 yield only multiplayer cards; the others draw any allowed mode.
    /// </summary>
    private ChestCardModes[] chestCardModes = new ChestCardModes[] { ChestCardModes.All, ChestCardModes.All, ChestCardModes.All, ChestCardModes.Multiplayer, ChestCardModes.Multiplayer };

    private List<WildCards.UserWildCard> randomedVanities;

    private bool isChestOpen = false, isInitialized = false;

    private List<ChestReward> rewards;

    public static bool showInPersonalizationWindow = false;
    private static System.Action fxa = null;
    /// <summary>
    /// When false, chests in All mode reject multiplayer card draws.
    /// </summary>
    public static bool allowMultiplayerCards = false;

    /// <summary>
    /// Runs its body once per component. The probability strings are kept unparsed and are parsed
    /// with float.Parse on every roll.
    /// </summary>
    private void Init()
    {
        if (!isInitialized)
        {
            chestProbabilities[0] = Core.Plugins.Config.GetParameter("Game_BronzeChestProbability", "90;6;3;1").Split(';');
            chestRewards[0] = Core.Plugins.Config.GetParameter("Game_BronzeChestRewards", "Card;Avatar;Card;Card;Card;Card").Split(';');

            chestProbabilities[1] = Core.Plugins.Config.GetParameter("Game_SilverChestProbability", "0;92;6;2").Split(';');
            chestRewards[1] = Core.Plugins.Config.GetParameter("Game_SilverChestRewards", "Card;Avatar;Card;Card;Card;Card").Split(';');

            chestProbabilities[2] = Core.Plugins.Config.GetParameter("Game_GoldChestProbability", "0;0;94;6").Split(';');
            chestRewards[2] = Core.Plugins.Config.GetParameter("Game_GoldChestRewards", "Card;Avatar;Card;Card;Card;Card").Split(';');

            chestProbabilities[3] = Core.Plugins.Config.GetParameter("Game_MultiplayerChestProbability", "0;0;90;10").Split(';');
            chestRewards[3] = Core.Plugins.Config.GetParameter("Game_MultiplayerChestRewards", "Card;Card;Card;Card;Card;Card").Split(';');

            chestProbabilities[4] = Core.Plugins.Config.GetParameter("Game_MultiTutChestProbability", "90;10;0;0").Split(';');
            chestRewards[4] = Core.Plugins.Config.GetParameter("Game_MultiTutChestRewards", "Card;Card;Card;Card;Card;Card").Split(';');

            string[] rarityUses = Core.Plugins.Config.GetParameter("Game_ChestsRarityCardUses", "1;1;1;1").Split(';');
            for (int i = 0; i < 4; i++)
            {
                // An entry that is not an integer falls back to one use.
                if (!int.TryParse(rarityUses[i], out raritiesCardUses[i]))
                {
                    raritiesCardUses[i] = 1;
                }
            }

            rewards = new List<ChestReward>();
            isInitialized = true;
        }
    }

    protected override void OnWillShow()
    {
        base.OnWillShow();
        Init();
        // Cleared here so that setting it to true in OpenBooster plays the opening animation
        // again.
        BoosterAnimator.SetBool("OpenBooster", false);
        showInPersonalizationWindow = false;
        isChestOpen = false;

        setupCase();
        setupRewards();
        
        // The booster starts centred; showRewards later slides it out to local x -1500.
        BoosterAnimator.transform.localPosition = new Vector3(0, 0, -300);

        // Rewards cannot be opened until showRewards enables their buttons.
        for (int i = 0; i < rewards.Count; i++)
        {
            rewards[i].button.enabled = false;
        }

        Utils.InvokeAfter(delegate
        {
            Core.Audio.Play("booster_whoosh");
        }, 0.15f);
    }

    protected override void OnShown()
    {
        base.OnShown();
        StartCoroutine(OpenBooster(1.2f));
    }

    /// <summary>
    /// Called from OnShown with 1.2 seconds of shaking before the chest opens.
    /// </summary>
    IEnumerator OpenBooster(float delay)
    {
        BoosterAnimator.SetBool("OpenBooster", true);
        var shakingSFX = Core.Audio.Play("booster_shaking");

        yield return new WaitForSeconds(delay);
        shakingSFX.Stop();
        OpenChest();
    }


    private void setupCase()
    {
        BoosterSpriteRenderer.sprite = BoosterSprites[ID];
    }

    /// <summary>
    /// On any exception, the error is logged and the slot simply gets no reward object.
    /// </summary>
    private void InstantiateReward(int id, string prefabPath)
    {
        try
        {
            GameObject item = ResourcesHandler.Instantiate(prefabPath);
            item.transform.SetParent(RewardsContainer.transform);
            item.transform.localPosition = Vector3.zero;
            item.transform.localScale = Vector3.one;
            ChestReward cr = item.GetComponent<ChestReward>();
            cr.Init(this, id);
            rewards.Add(cr);
        }
        catch (System.Exception ex)
        {
            MyDebug.LogError("Error while trying to instantiate reward! PrefabPath: " + prefabPath + ". Message: " + ex.Message);
        }
        
    }

    /// <summary>
    /// Each reward is cleared before its object is destroyed, and the list is emptied so that the
    /// next setupRewards starts from zero.
    /// </summary>
    private void ClearRewards()
    {
        for (int i = 0; i < rewards.Count; i++)
        {
            rewards[i].Clear();
            ResourcesHandler.Destroy(rewards[i].gameObject);
        }

        rewards.Clear();

    }

    private void setupRewards()
    {
        Init();
        randomedVanities = new List<WildCards.UserWildCard>();
        // A per-chest counter stored under "amount_of_bought_" plus the ID is incremented each
        // time rewards are rolled; the second lookup passes the new count as the default value.
        int openedChests = Core.Data.GetProperty<int>("amount_of_bought_" + ID.ToString()).Value;
        openedChests++;
        Core.Data.GetProperty<int>("amount_of_bought_" + ID.ToString(), openedChests).Value = openedChests;
        WildCards.eRarity rarity = WildCards.eRarity.Bronze;

        int instanceID = 0;
        for (int i = 0; i < chestRewards[ID].Length; i++)
        {
            // With integer arguments this gives 0 to 99. With the bronze defaults "90;6;3;1": 0 to
            // 89 is Bronze, 90 to 95 Silver, 96 to 98 Gold, and 99 Epic.
            float rnd = Random.Range(0, 100);
            if (rnd < float.Parse(chestProbabilities[ID][0]))
            {
                rarity = WildCards.eRarity.Bronze;
            }
            else if (rnd < float.Parse(chestProbabilities[ID][0]) + float.Parse(chestProbabilities[ID][1]))
            {
                rarity = WildCards.eRarity.Silver;
            }
            else if (rnd < float.Parse(chestProbabilities[ID][0]) + float.Parse(chestProbabilities[ID][1]) + float.Parse(chestProbabilities[ID][2]))
            {
                rarity = WildCards.eRarity.Gold;
            }
            else
            {
                rarity = WildCards.eRarity.Epic;
            }

            // Slot names other than CARD and AVATAR produce no reward and no instance ID.
            string rewardType = chestRewards[ID][i].ToUpper();

            if (rewardType.Equals("CARD"))
            {
                randomedVanities.Add(getRandomItem(RewardType.Card, rarity));
                InstantiateReward(instanceID++, cardRewardPrefab);
            }
            else if (rewardType.Equals("AVATAR"))
            {
                // Null when no avatar of this rarity can be drawn.
                WildCards.UserWildCard avatarItem = getRandomItem(RewardType.Avatar, rarity);
                if (avatarItem != null)
                {
                    randomedVanities.Add(avatarItem);
                    InstantiateReward(instanceID++, avatarRewardPrefab);
                }
                else
                {
                    // No avatar of this rarity can be drawn, so the slot gives a card instead.
                    randomedVanities.Add(getRandomItem(RewardType.Card, rarity));
                    InstantiateReward(instanceID++, cardRewardPrefab);
                }
            }
        }
    }

    protected override void OnWillHide()
    {
        Core.UI.HideWindow("BackHUD");
		
        ClearRewards();
        
        base.OnWillHide();
    }

    public void OpenChest()
    {
        if (!isChestOpen)
        {
            Core.Audio.Play("open_chest");
            // Set before anything else, so further calls do nothing until OnWillShow resets it.
            isChestOpen = true;
            var timeBeforeRewards = 0.6f;

            // Real-time delays are used, so these run even when the game's time scale is zero.
            Utils.InvokeAfterRealtime(() => showRewards(), timeBeforeRewards);

            PlayFlashAnim();

            // play effects:
            CaseInside.Play();
            
            // The inside particles are stopped and cleared at the same moment the rewards appear.
            Utils.InvokeAfterRealtime(() => {
                CaseInside.Stop();
                CaseInside.Clear();
            }, timeBeforeRewards);
        }
    }

    public void PlayFlashAnim()
    {
        flash.gameObject.SetActive(true);
        flash.color = new Color(1f, 1f, 1f, 0);

        // Fades the white overlay from transparent to opaque in 0.2 seconds, back to transparent
        // in 0.5 seconds, and then deactivates it.
        LeanTween.value(gameObject, (float _value) =>
        {
            flash.color = new Color(1f, 1f, 1f, _value);
        }, 0f, 1f, 0.2f)
        .setOnComplete(() =>
        {
            LeanTween.value(gameObject, (float _value) =>
            {
                flash.color = new Color(1f, 1f, 1f, _value);
            }, 1f, 0f, 0.5f)
            .setOnComplete(() =>
            {
                flash.gameObject.SetActive(false);
            });
        });
    }

    /// <summary>
    /// This method only retuns wild card or vanity data it does not grants anything!
    /// </summary>
    private WildCards.UserWildCard getRandomItem(RewardType rewardType, WildCards.eRarity rarity)
    {
        // For avatars, the returned UserWildCard has mode None and carries the avatar ID in its
        // uses slot; OpenReward relies on both.
        WildCards.UserWildCard resultingWildCard = null;
        switch (rewardType)
        {
            case RewardType.Avatar:
                List<VanityItem> rarityItemList = new List<VanityItem>();
                List<VanityItem> avatarItems = Betting.config.avatarsGroup.items;
                for (int i = 0; i < avatarItems.Count; i++)
                {
                    // Avatar rarity values sit one below card rarity values; avatars flagged as
                    // always available are excluded from the draw.
                    if (!avatarItems[i].isAlwaysAvailable && (int)avatarItems[i].rarity == (int)rarity - 1)
                    {
                        rarityItemList.Add(avatarItems[i]);
                    }
                }

                if (rarityItemList.Count > 0)
                {
                    // default avatar data is not being returned as we don't award it
                    resultingWildCard = new WildCards.UserWildCard(WildCards.eCardType.None, WildCards.eCardMode.None, rarity, rarityItemList[Random.Range(0, rarityItemList.Count)].id);
                }
                else
                    return null;
                
                break;

            case RewardType.Card:
                ChestCardModes mode = chestCardModes[ID];
                do
                {
                    WildCards.eCardMode randomizedMode = WildCards.eCardMode.None;
                    switch (mode)
                    {
                        case ChestCardModes.All:
                            // Integer range 1 to 5, covering every mode value but None.
                            randomizedMode = (WildCards.eCardMode)Random.Range(1, 6);
                            if (!allowMultiplayerCards && randomizedMode == WildCards.eCardMode.Multiplayer)
                                continue;
                            break;

                        case ChestCardModes.Multiplayer:
                            randomizedMode = WildCards.eCardMode.Multiplayer;
                            break;
                    }

                    // Card type is drawn from 1 to 15, and the use count comes from the rarity's
                    // config entry; the loop redraws until the handler allows the card.
                    resultingWildCard = new WildCards.UserWildCard((WildCards.eCardType)Random.Range(1, 16), randomizedMode, rarity, raritiesCardUses[(int)rarity - 1]);
                    // while this card is locked or not allowed we should find another one
                        } while (!WildCards.WildCardsHandler.instance.IsWildCardAllowed(resultingWildCard));
                        
                break;
        }
       
        return resultingWildCard;
    }

    Color GetRarityParticlesColor(WildCards.eRarity rarity)
    {
        return WildCards.WildCardsHandler.wildCardsConfig.raritiesData[rarity].color;
    }

    public void OpenReward(int id)
    {
        // A reveal effect still running is stopped, skipped and reset before the reward is
        // handled.
        if (rewards[id].effect.IsPlaying)
        {
            rewards[id].effect.Stop();
            rewards[id].effect.Skip();
            rewards[id].effect.ResetEffect();
        }

        // Set by checkIfAllRewardsReceived, so once every reward is claimed, a further call closes
        // the window instead of granting anything.
        if (showInPersonalizationWindow)
        {
            Core.UI.HideCurrentFocusedWindow();
        }
        else
        {
            Core.Audio.Play("open_card");
            WildCards.UserWildCard rndWC = randomedVanities[id];
            // A mode of None marks an avatar reward rolled by getRandomItem.
            if (rndWC.mode != WildCards.eCardMode.None)
            {
                WildCards.WildCardsHandler.instance.AddWildCard(rndWC);
                rewards[id].SetTexture(WildCards.WildCardsHandler.instance.GetWildCardTexture(rndWC));
            }
            else
            {
                // avatar was awarded. rndWC.uses contains the avatar ID!
                rewards[id].SetTexture(BettingManager.bettingConfig.avatarsGroup.items[rndWC.uses - 1].itemSprite.texture);
                Betting.UnlockVanityItem(BettingManager.bettingConfig.avatarsGroup.groupId, rndWC.uses);
            }
            // Both particle systems are tinted with the rarity's configured colour.
            rewards[id].particles.startColor = GetRarityParticlesColor(rndWC.rarity);
            rewards[id].subParticles.startColor = GetRarityParticlesColor(rndWC.rarity);
            rewards[id].particles.Play();
            // Disabling the button marks this reward as claimed; checkIfAllRewardsReceived counts
            // these.
            rewards[id].button.enabled = false;
            checkIfAllRewardsReceived();
        }
    }

    private void checkIfAllRewardsReceived()
    {
        bool allRewardsRecieved = true;
        for (int i = 0; i < rewards.Count; i++)
        {
            if (rewards[i].button.enabled) allRewardsRecieved = false;
        }

        if (allRewardsRecieved)
        {
            Core.UI.ShowWindow("BackHUD");
            showInPersonalizationWindow = true;
        }
    }

    private void showRewards()
    {
        // The booster slides out after a 0.4 second delay while the rewards animate in.
        LeanTween.moveLocalX(BoosterAnimator.gameObject, -1500, 0.5f).setDelay(0.4f);

        for (int i = 0; i < rewards.Count; i++)
        {
            // Entrance animations are staggered by 0.15 seconds per reward.
            rewards[i].ShowAnimation(i * 0.15f);
        }

        // 0.15 seconds later, all buttons are enabled and reveal effects are scheduled 0.25
        // seconds apart.
        Utils.InvokeAfterRealtime(() =>
        {
            for (int i = 0; i < rewards.Count; i++)
            {
                rewards[i].button.enabled = true;
            }

            for (int i = 0; i < rewards.Count; i++)
            {
                // Hosted on Core.MonoBehaviourHost; animCard checks the list and the button again
                // when each delay ends.
                Core.MonoBehaviourHost.StartCoroutine(animCardCoroutine(i, 0.25f * i));
            }
        }, 0.15f);

    }


    private IEnumerator animCardCoroutine(int id, float delay)
    {
        yield return new WaitForSeconds(delay);
        animCard(id);
    }

    private void animCard(int id)
    {
        // Skips slots that were removed by ClearRewards or already claimed before the delay ended.
        if (rewards.Count > id && rewards[id].button.enabled)
            rewards[id].effect.Play();
    }
}
