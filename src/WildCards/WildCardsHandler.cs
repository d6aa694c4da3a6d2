/*
 * Keeps the player's wild card collection in cloud data, tracks the card chosen for the current
 * game, and renders card images from hidden sample UI objects. Start publishes the instance and
 * runs Init. Init loads the static config and the saved collection, drops cards the config no
 * longer allows or that have no uses left, hooks game and locale events, and starts rendering a
 * texture for every owned card. Adding a card, or spending a use when the collection reports a
 * change, fires OnAvailableCardsUpdate; Init wires that event to Save, so these changes reach the
 * cloud. Game entry and board creation restore the chosen card from the mode's progress, restart
 * and exit clear it, and OnUsedCardChange tells listeners about each change. Most lookups go
 * through IsWildCardAllowed, so a card must match the config's type, mode and rarity before it is
 * used, rendered or added.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using Valtanix;
using Valtanix.UI.DefinedWindows;
using UnityEngine;

namespace WildCards
{
    /// <summary>
    /// Scene component that exposes itself through the static instance once Start has run, so
    /// callers must not use instance or wildCardsConfig before then.
    /// </summary>
    public class WildCardsHandler : MonoBehaviour
    {
        /// <summary>
        /// Cards rendered between frame yields while the loading window is shown; the user is
        /// waiting, so more work per frame is accepted.
        /// </summary>
        private const int CardsPerFrameSynchronous = 4;
        /// <summary>
        /// Cards rendered between frame yields when no loading window is shown, keeping the
        /// per-frame cost lower while play continues.
        /// </summary>
        private const int CardsPerFrameAsynchronous = 2;
        /// <summary>
        /// The loading window appears only when strictly more than this many textures are missing;
        /// 20 missing cards render without it, 21 show it.
        /// </summary>
        private const int MinCardsToShowLoadingScreen = 20;
        /// <summary>
        /// Key of the data property holding the collection; Init, LoadFromCloud and Save must all
        /// use the same key.
        /// </summary>
        private const string CloudName = "WildCards";

        /// <summary>
        /// Set in Start; instance methods such as OnGameRestart and AddRandomCard call back through
        /// it.
        /// </summary>
        public static WildCardsHandler instance;
        /// <summary>
        /// Shared config assigned in Init and read directly by other methods, for example
        /// GetCardName.
        /// </summary>
        public static WildCardsConfig wildCardsConfig;
        
        /// <summary>
        /// Fired after the owned cards change; Init subscribes Save, so every invocation also
        /// writes to the cloud.
        /// </summary>
        public static Action OnAvailableCardsUpdate;
        /// <summary>
        /// Fired whenever usedWildCard or usedRarityData is set or cleared.
        /// </summary>
        public static Action OnUsedCardChange;
        /// <summary>
        /// Fired with the card type after UseWildCard has recorded the choice.
        /// </summary>
        public static Action<eCardType> OnPickUserWildCard;

        #region Serialized

        #endregion

        /// <summary>
        /// Cache of full-size card textures keyed by card; only GetWildCardTexture fills it, and
        /// RenderAvailableCards empties it before each full re-render.
        /// </summary>
        private Dictionary<UserWildCard, Texture2D> wildCardsTextures;
        /// <summary>
        /// Handle of the running render pass, kept so a new pass can stop the old one first.
        /// </summary>
        private IEnumerator renderingCoroutine;

        public UserWildCards userWildCards;
        /// <summary>
        /// Card chosen for the current game, or null when none is active; usedRarityData holds the
        /// config entry for its rarity.
        /// </summary>
        public UserWildCard usedWildCard;
        public RarityData usedRarityData;
        /// <summary>
        /// Each sample card has a matching RectTransform below it; the render methods fill the
        /// sample, draw that rect to a texture, then hide and clear the sample again.
        /// </summary>
        public CardScript cardSample;
        public CardScript smallCardSample;
        public CardScript cardIconSample;
        public RectTransform sampleRectTransform;
        public RectTransform smallSampleRectTransform;
        public RectTransform iconSampleRectTransform;
        public LoadingWindowExtension loadingWindow;

        #region Unity Functions

        private void Start()
        {
            // Assigned before Init so anything Init triggers can already reach the instance.
            instance = this;
            Init();
        }

        private void Init()
        {
            wildCardsTextures = new Dictionary<UserWildCard, Texture2D>();
            // Config must be loaded before ValidateCards and the initial render, because both call
            // IsWildCardAllowed, which reads it.
            wildCardsConfig = Core.Config.GetDeserializedContainer<WildCardsConfig>(WildCardsConfig.configKey);
            // The new UserWildCards passed in is the default used when no saved collection exists
            // yet.
            SmartProperty<UserWildCards> property = Core.Data.GetProperty<UserWildCards>(CloudName, new UserWildCards());
            userWildCards = property.Value;
            // Rebuilds the collection's derived data after loading; GetModeWildCards and
            // ContainsModeWildCard read modeWildCards from it.
            userWildCards.OnAfterDeserialize();
            // A later cloud value replaces the one read above through LoadFromCloud.
            property.ValueChanged += LoadFromCloud;
            ValidateCards();

            // Both board creation and game entry restore the card stored in the mode's progress.
            GUtility.OnBoardCreate += SetBoardCard;
            GUtility.OnGameRestart += OnGameRestart;
            GUtility.OnGameOver += OnGameExit;
            GameState.OnGameEnter += SetBoardCard;
            GameState.OnGameExit += OnGameExit;
            // Links every collection change to a cloud write.
            OnAvailableCardsUpdate += Save;

            Core.Locale.LanguageChanged += LanguageChanged;

            // Runs the first render pass without the loading window.
            RenderAvailableCards(true);
        }

        private void OnDestroy()
        {
            // Saving here keeps the latest cards even if no update event fired.
            Save();
            // These events are static and outlive the component, so a handler left attached would
            // keep calling methods of a destroyed object.
            GUtility.OnBoardCreate -= SetBoardCard;
            GUtility.OnGameRestart -= OnGameRestart;
            GUtility.OnGameOver -= OnGameExit;
            GameState.OnGameEnter -= SetBoardCard;
            GameState.OnGameExit -= OnGameExit;
            OnAvailableCardsUpdate -= Save;
            Core.Locale.LanguageChanged -= LanguageChanged;
        }
        
        /// <summary>
        /// Reads the value again from the store rather than using newValue, then repeats the
        /// OnAfterDeserialize step that Init performs.
        /// </summary>
        private void LoadFromCloud(UserWildCards newValue)
        {
            SmartProperty<UserWildCards> property = Core.Data.GetProperty<UserWildCards>(CloudName, new UserWildCards());
            userWildCards = property.Value;
            userWildCards.OnAfterDeserialize();
            // Removes the handler from the property, so only the first ValueChanged after Init
            // reaches this method.
            property.ValueChanged -= LoadFromCloud;
        }

        private void Save()
        {
            // Requests the property with cloud persistence, using the current collection as its
            // default value.
            SmartProperty<UserWildCards> property = Core.Data.GetProperty<UserWildCards>(CloudName, userWildCards, Valtanix.Data.Preferences.Persistence.Cloud);
            property.Value = userWildCards;
            // Saves the cloud persistence first, then calls SaveAll for every other store.
            Core.Data.Save(Valtanix.Data.Preferences.Persistence.Cloud);
            Core.Data.SaveAll();
        }

        /// <summary>
        /// Restores the card saved in the current mode's progress. ElriLio2 keeps its own
        /// progress object, and Multiplayer is skipped.
        /// </summary>
        private void SetBoardCard()
        {
            // usedWildCard is assigned before the allow check, so a card the config rejects still
            // becomes usedWildCard; only usedRarityData and the event depend on the check.
            if (GUtility.Me.gameMode == GameModes.ElriLio2)
            {
                if (ElriLio2.GUtilityForElriLio2.Me.PProgress.usedWildCard != null)
                {
                    usedWildCard = ElriLio2.GUtilityForElriLio2.Me.PProgress.usedWildCard;
                    if (IsWildCardAllowed(usedWildCard))
                    {
                        usedRarityData = wildCardsConfig.typeWildCard[usedWildCard.type].rarities[usedWildCard.rarity];
                        if (OnUsedCardChange != null)
                            OnUsedCardChange();
                    }
                }
            }
            else
            {
                // Uses curMode for the multiplayer test here, while the outer branch tests
                // gameMode.
                if (GUtility.Me.curMode != GameModes.Multiplayer && GUtility.Me.CurPMode.usedWildCard != null)
                {
                    usedWildCard = GUtility.Me.CurPMode.usedWildCard;
                    if (IsWildCardAllowed(usedWildCard))
                    {
                        usedRarityData = wildCardsConfig.typeWildCard[usedWildCard.type].rarities[usedWildCard.rarity];
                        if (OnUsedCardChange != null)
                            OnUsedCardChange();
                    }
                }
            }
        }

        private void OnGameRestart()
        {
            // In multiplayer a restart keeps the current card and opens no selector.
            if (GUtility.Me.gameMode != GameModes.Multiplayer)
            {
                // Must be cleared before TryShowInGameSelector, because CanShowGameSelector only
                // opens the picker when no card is in use.
                usedWildCard = null;
                instance.TryShowInGameSelector();
                if (OnUsedCardChange != null)
                    OnUsedCardChange();
            }
        }

        private void OnGameExit()
        {
            usedWildCard = null;
            if (OnUsedCardChange != null)
                OnUsedCardChange();
            if (GUtility.Me.gameMode == GameModes.Multiplayer)
            {
                // Leaving a multiplayer game also drops the betting player's custom settings.
                ZENVINIA.Betting.playerCustomSettings = null;
            }
        }

        /// <summary>
        /// Remove cards that are not allowed by the config or have no uses left
        /// </summary>
        private void ValidateCards() {
            // Iterates over a copy because RemoveCard changes userWildCards.wildCards, which would
            // upset the index walk over the live list.
            List<UserWildCard> userCards = new List<UserWildCard>(userWildCards.wildCards);
            for (int i = 0; i < userCards.Count; i++) {
                if(!IsWildCardAllowed(userCards[i]) || userCards[i].uses <= 0) {
                    userWildCards.RemoveCard(userCards[i]);
                    MyDebug.LogWarning("Removing user wild card: " + userCards[i].ToString() + ". Probably was removed from config in new version.");
                }
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Shows the picker only when the current mode still allows picking and the player owns at
        /// least one card for that mode.
        /// </summary>
        public void TryShowInGameSelector()
        {
            if (CanShowGameSelector() && ContainsModeWildCard(GUtility.Me.gameMode))
            {
                Core.UI.ShowWindow(AppModule.PickACardHUDName);
            }
        }

        public void TryShowMultiplayerSelector()
        {
            bool show = false;
            // While betting results are shown, only cards whose rarity the current bet level
            // allows count toward showing the picker.
            bool showingResults = ZENVINIA.Betting.IsResultWindowShown();
            if (showingResults)
            {
                List<eRarity> filterRarities = new List<eRarity>();
                // The level id string is parsed as an index into betAllowedCards, so it must be
                // numeric and within the array.
                eRarity[] tmpAllowedRarities = wildCardsConfig.betAllowedCards[int.Parse(ZENVINIA.Betting.currentLevel.levelId)].allowedRarities;
                // An empty allowedRarities array leaves show false, so no picker opens for that
                // level.
                if (tmpAllowedRarities.Any())
                {
                    for (int i = 0; i < tmpAllowedRarities.Length; i++)
                    {
                        filterRarities.Add(tmpAllowedRarities[i]);
                    }
                    show = ContainsModeWildCard(GameModes.Multiplayer, filterRarities);
                }
            }
            else
            {
                // Outside the results screen, any owned multiplayer card is enough to show the
                // picker.
                show = ContainsModeWildCard(GameModes.Multiplayer);
            }
            if (show)
            {
                Core.UI.ShowWindow(AppModule.PickACardHUDName);
            }
        }

        public bool CanShowGameSelector()
        {
            // A card whose type is None counts as no card, so the picker can still open.
            return (usedWildCard == null || usedWildCard.type == eCardType.None) && ModeAllowsInGameSelection();
        }

        /// <summary>
        /// Picking is only allowed before a run has begun: no card stored in the mode's progress
        /// and a score of zero.
        /// </summary>
        public bool ModeAllowsInGameSelection()
        {
            GameModes mode = GUtility.Me.gameMode;
            if (mode == GameModes.Multiplayer) {
                return false;
            }
            if (mode == GameModes.ElriLio2) {
                // ElriLio2 reads its own progress object and its saved classic score instead of
                // CurPMode.
                return ElriLio2.GUtilityForElriLio2.Me.PProgress.usedWildCard == null && ElriLio2.GUtilityForElriLio2.Me.PProgress.SavedClassicScore == 0;
            }
            // For the other modes the tutorial also blocks picking.
            return !GUtility.Me.PProgress.IsTutorial && GUtility.Me.CurPMode.usedWildCard == null && GUtility.Me.CurPMode.Score == 0;
        }

        private void LanguageChanged(string language)
        {
            // Passes false, which requests the loading-window pass, so cached textures are rebuilt
            // after the language changes.
            RenderAvailableCards(false); 
        }

        /// <summary>
        /// The asynchronous flag decides only whether the pass may show the loading window; both
        /// branches run the same coroutine.
        /// </summary>
        private void RenderAvailableCards(bool asynchronous = true)
        {
            // Stops any pass still running so only one pass fills the cache and drives the loading
            // window.
            if (renderingCoroutine != null)
            {
                StopCoroutine(renderingCoroutine);
                renderingCoroutine = null;
            }

            if (wildCardsTextures == null)
            {
                wildCardsTextures = new Dictionary<UserWildCard, Texture2D>();
            }
            else
            {
                // Emptying the cache makes the next pass render every owned card again.
                wildCardsTextures.Clear();
            }

            if (asynchronous)
            {
                renderingCoroutine = RenderAvailableCardsCoroutine();
                StartCoroutine(renderingCoroutine);
            }
            else
            {
                renderingCoroutine = RenderAvailableCardsCoroutine(true);
                StartCoroutine(renderingCoroutine);
            }
        }

        /// <summary>
        /// Renders textures for owned cards that are not yet cached, yielding to the next frame at
        /// regular steps. Example with two cards per frame: the counter is odd after the 1st, 3rd
        /// and 5th rendered card, so the loop yields then. With four per frame it yields after the
        /// 3rd, 7th and 11th card.
        /// </summary>
        public IEnumerator RenderAvailableCardsCoroutine(bool loadingScreen = false)
        {
            List<UserWildCard> cardList = userWildCards.wildCards;
            // Number of owned cards still missing a texture; after RenderAvailableCards clears the
            // cache this equals the whole collection.
            int cardsToRender = cardList.Count - wildCardsTextures.Count;
            // Even when requested, the loading window appears only for more than
            // MinCardsToShowLoadingScreen missing cards.
            loadingScreen = loadingScreen && cardsToRender > MinCardsToShowLoadingScreen;
            if (loadingScreen)
            {
                if (loadingWindow == null)
                {
                    // Looks the window up only on first use and keeps it in the field for later
                    // passes.
                    loadingWindow = Core.UI.GetWindow<LoadingWindowExtension>();
                }
                loadingWindow.Show(cardsToRender,"loadingText");
                // Rendering starts only after the loading window reports it is shown.
                yield return new WaitForWindowShow(Core.UI.DefinedWindows.LoadingWindow);
            }

            if (cardsToRender > 0)
            {
                int RenderCardsPerFrame = loadingScreen? CardsPerFrameSynchronous : CardsPerFrameAsynchronous;
                int loadedCards = 0;
                for (int i = 0; i < cardList.Count; i++)
                {
                    if (!wildCardsTextures.ContainsKey(cardList[i]))
                    {
                        // Renders and caches one texture; the returned texture is not needed here.
                        GetWildCardTexture(cardList[i]);
                        loadedCards++;
                    }
                    // A card already cached leaves the counter unchanged, so if it stands at N-1
                    // the loop yields again on that iteration.
                    if (loadedCards % RenderCardsPerFrame == RenderCardsPerFrame - 1)
                        yield return new WaitForEndOfFrame();
                    if (loadingScreen)
                    {
                        loadingWindow.SetProgress(loadedCards);
                    }
                }
            }
            if (loadingScreen)
            {
                ((Valtanix.UI.IUIElement)Core.UI.DefinedWindows.LoadingWindow).Hide();
            }
        }

        private static Func<UserWildCard, eRarity> raritySelector; 

        /// <summary>
        /// Adds the card only if the config allows it; on success the update event also triggers
        /// Save. Returns whether the card was added.
        /// </summary>
        public bool AddWildCard(UserWildCard card)
        {
            if (IsWildCardAllowed(card))
            {
                userWildCards.AddCard(card);
                if (OnAvailableCardsUpdate != null)
                    OnAvailableCardsUpdate();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Records the chosen card both here and in the current mode's progress, so SetBoardCard
        /// can restore it later. A disallowed card is ignored without any notice.
        /// </summary>
        public void UseWildCard(UserWildCard card)
        {
            if (IsWildCardAllowed(card))
            {
                usedWildCard = card;
                WildCardData type = wildCardsConfig.typeWildCard[card.type];
                usedRarityData = wildCardsConfig.typeWildCard[card.type].rarities[card.rarity];
                GameModes mode = GUtility.Me.gameMode;
                if (mode == GameModes.ElriLio2)
                {
                    ElriLio2.GUtilityForElriLio2.Me.PProgress.usedWildCard = card;
                    ElriLio2.GUtilityForElriLio2.Me.PProgress.lastUsedWildCard = card;
                    // Stores a copy of the rarity parameters in the progress, built from
                    // usedRarityData through its constructor.
                    ElriLio2.GUtilityForElriLio2.Me.PProgress.usedCardParams = new RarityData(usedRarityData);
                }
                else
                {
                    GUtility.Me.CurPMode.usedWildCard = card;
                    GUtility.Me.CurPMode.lastUsedWildCard = card;
                    GUtility.Me.CurPMode.usedCardParams = new RarityData(usedRarityData);
                }

                // Spends one use; only when RemoveCardUse returns true is the update event fired,
                // and with it Save.
                bool needSave = userWildCards.RemoveCardUse(card);

                if (needSave)
                {
                    if (OnAvailableCardsUpdate != null)
                        OnAvailableCardsUpdate();
                }
            
                // Listeners hear about the card in use before OnPickUserWildCard reports its type.
                if (OnUsedCardChange != null)
                    OnUsedCardChange();
            
                if(OnPickUserWildCard != null)
                    OnPickUserWildCard(card.type);
            }
            
        }

        /// <summary>
        /// A card is allowed only if its type exists in the config, that type lists the card's
        /// mode, and that type has a rarity entry for the card's rarity.
        /// </summary>
        public bool IsWildCardAllowed(UserWildCard card)
        {
            if (card == null)
                return false;
            WildCardData type;
            wildCardsConfig.typeWildCard.TryGetValue(card.type, out type);
            return type != null && type.modes.Contains(card.mode) && type.rarities.ContainsKey((int)card.rarity);
        }

        /// <summary>
        /// Makes up to 101 attempts to build an allowed random card and adds the first that passes.
        /// If no attempt passes, the last card built is still returned even though AddWildCard
        /// rejects it.
        /// </summary>
        public UserWildCard AddRandomCard(eCardMode cardMode, eRarity rarity)
        {
            UserWildCard card = null;
            for (int i = 0; i <= 100; i++)
            {
                // A rarity of None or below, or of Diamond or above, is replaced by a value cast
                // from a random integer in 1 to 4, since Random.Range excludes its upper bound for
                // integers.
                eRarity tryRarity = (rarity <= eRarity.None || rarity >= eRarity.Diamond)? (eRarity)UnityEngine.Random.Range(1, 5): rarity;
                // In the same way, a mode outside the open range None to JokerMode becomes a
                // random integer in 1 to 5 cast to eCardMode.
                eCardMode tryMode = (cardMode <= eCardMode.None || cardMode >= eCardMode.JokerMode) ? (eCardMode)UnityEngine.Random.Range(1, 6) : cardMode;
                // The card type is drawn from integers 1 to 15, with one use.
                card = new UserWildCard((eCardType)UnityEngine.Random.Range(1, 16), tryMode, tryRarity, 1);
                if (instance.IsWildCardAllowed(card))
                    break;
            }
            if (card != null)
            {
                instance.AddWildCard(card);
            }
            else
            {
                Debug.LogError("Can't add this card " + cardMode + " " + rarity);
            }

            return card;
        }

        public int GetUserCardsCount()
        {
            // Counts collection entries, not their uses.
            return userWildCards.wildCards.Count;
        }

        /// <summary>
        /// Adds up uses, counting each card as at least one: cards with 3 and 0 uses give 3 + 1 =
        /// 4.
        /// </summary>
        public int GetTotalUserCardsCount()
        {
            int result = 0;
            foreach (UserWildCard card in userWildCards.wildCards)
            {
                result += Mathf.Max(card.uses,1);
            }
            return result;
        }

        public int GetUsedCardIntParam(eCardType  type)
        {
            return GetCardIntParam(usedWildCard, usedRarityData, type);
        }

        /// <summary>
        /// Returns rarityData.intParam only when the card exists and has the requested type; asking
        /// for any other type returns 0.
        /// </summary>
        public static int GetCardIntParam(UserWildCard card, RarityData rarityData, eCardType type)
        {
            if (card != null && card.type == type)
            {
                return rarityData.intParam;
            }
            return 0;
        }

        /// <summary>
        /// Returns the config rarity entry for an allowed card, or null for a card that is null or
        /// not allowed.
        /// </summary>
        public RarityData GetCardParams(UserWildCard card)
        {
            if (card != null && IsWildCardAllowed(card)) {
                return wildCardsConfig.typeWildCard[card.type].rarities[card.rarity];
            }
            return null;
        }

        /// <summary>
        /// Maps a game mode to the card mode used in the collection: Challenge uses Extreme cards
        /// and ElriLio2 uses BlockLock cards. Brawl modes share eCardMode.Brawl, and any other mode
        /// becomes None.
        /// </summary>
        public static eCardMode GameModeToCardMode(GameModes mode)
        {
            switch (mode)
            {
                case GameModes.Classic:
                    return eCardMode.Classic;
                case GameModes.Challenge:
                    return eCardMode.Extreme;
                case GameModes.Multiplayer:
                    return eCardMode.Multiplayer;
                case GameModes.ElriLio2:
                    return eCardMode.BlockLock;
                default:
                {
                    if (GameModesHandler.IsBrawlMode(mode))
                        return eCardMode.Brawl;
                    return eCardMode.None;
                }
            }
        }

        public List<UserWildCard> GetModeWildCards(GameModes mode)
        {
            return GetModeWildCards(GameModeToCardMode(mode));
        }

        /// <summary>
        /// Returns null, not an empty list, when the collection has no entry for the mode.
        /// </summary>
        public List<UserWildCard> GetModeWildCards(eCardMode mode)
        {
            List<UserWildCard> result;
            userWildCards.modeWildCards.TryGetValue(mode, out result);
            return result;
        }

        /// <summary>
        /// The filtered overloads return null when the mode has no entry; otherwise they return a
        /// deferred LINQ query over the collection's live list.
        /// </summary>
        public IEnumerable<UserWildCard> GetFilteredModeCards(GameModes mode, eRarity rarity)
        {
            List<UserWildCard> baseList = GetModeWildCards(mode);
            if (baseList == null)
                return null;
            return FilterCards(baseList, rarity);
        }

        public IEnumerable<UserWildCard> GetFilteredModeCards(eCardMode mode, eRarity rarity)
        {
            List<UserWildCard> baseList = GetModeWildCards(mode);
            if (baseList == null)
                return null;
            return FilterCards(baseList, rarity);
        }

        public IEnumerable<UserWildCard> GetFilteredModeCards(GameModes mode, List<eRarity> rarities)
        {
            List<UserWildCard> baseList = GetModeWildCards(mode);
            if (baseList == null)
                return null;
            return FilterCards(baseList, rarities);
        }

        public IEnumerable<UserWildCard> GetFilteredModeCards(eCardMode mode, List<eRarity> rarities)
        {
            List<UserWildCard> baseList = GetModeWildCards(mode);
            if (baseList == null)
                return null;
            return FilterCards(baseList, rarities);
        }

        /// <summary>
        /// Filters the whole collection rather than a single mode's list.
        /// </summary>
        public IEnumerable<UserWildCard> GetFilteredCards(List<eCardMode> modes, List<eRarity> rarities)
        {
            return FilterCards(userWildCards.wildCards, modes, rarities);
        }

        /// <summary>
        /// The FilterCards overloads are deferred Where queries; they are evaluated when
        /// enumerated, so they see later changes to the list.
        /// </summary>
        public static IEnumerable<UserWildCard> FilterCards(List<UserWildCard> baseCardList, eCardMode mode, eRarity rarity)
        {
            return baseCardList.Where(card => card.mode == mode && card.rarity == rarity);
        }

        public static IEnumerable<UserWildCard> FilterCards(List<UserWildCard> baseCardList, eRarity rarity)
        {
            return baseCardList.Where(card => card.rarity == rarity);
        }

        public static IEnumerable<UserWildCard> FilterCards(List<UserWildCard> baseCardList, List<eCardMode> modes, List<eRarity> rarities)
        {
            return baseCardList.Where(card => (modes.Contains(card.mode) && rarities.Contains(card.rarity)));
        }

        public static IEnumerable<UserWildCard> FilterCards(List<UserWildCard> baseCardList, List<eRarity> rarities)
        {
            return baseCardList.Where(card => rarities.Contains(card.rarity));
        }

        public static IEnumerable<UserWildCard> SortCards(IEnumerable<UserWildCard> list)
        {
            // Orders by rarity ascending; OrderBy is stable, so cards of equal rarity keep their
            // input order.
            return list.OrderBy(card => card.rarity);
        }

        public bool ContainsModeWildCard(GameModes mode, List<eRarity> rarities)
        {
            return ContainsModeWildCard(GameModeToCardMode(mode), rarities);
        }

        public bool ContainsModeWildCard(eCardMode mode, List<eRarity> rarities)
        {
            List<UserWildCard> modeCards;
            // True only when the mode has an entry and at least one of its cards has one of the
            // given rarities.
            return userWildCards.modeWildCards.TryGetValue(mode, out modeCards) && FilterCards(modeCards, rarities).Any();
        }

        public bool ContainsModeWildCard(GameModes mode)
        {
            return ContainsModeWildCard(GameModeToCardMode(mode));
        }

        public bool ContainsModeWildCard(eCardMode mode)
        {
            // Checks only that the collection has an entry for the mode, not how many cards it
            // holds.
            return userWildCards.modeWildCards.ContainsKey(mode);
        }

        #region Rendering
        public Texture2D GetWildCardTexture(int cardHashCode)
        {
            // Builds a card from its hash code and renders it through the same allow check and
            // cache.
            return GetWildCardTexture(new UserWildCard(cardHashCode));
        }

        public Texture2D GetWildCardTexture(string cardHashCode)
        {
            return GetWildCardTexture(new UserWildCard(cardHashCode));
        }

        public Texture2D GetUsedCardTexture()
        {
            return GetWildCardTexture(usedWildCard);
        }

        /// <summary>
        /// Returns the cached texture for an allowed card, rendering it on the first request; a
        /// card that is not allowed returns null and is not cached.
        /// </summary>
        public Texture2D GetWildCardTexture(UserWildCard card)
        {
            if (!IsWildCardAllowed(card))
            {
                MyDebug.LogWarning("WildCard you want to render does not exist in config!");
                return null;
            }
            Texture2D texture;
            wildCardsTextures.TryGetValue(card, out texture);
            if (texture == null)
            {
                cardSample.Initialize(card, true);
                // The sample must be active while it is drawn and is hidden and cleared right
                // after, so it never stays visible.
                cardSample.gameObject.SetActive(true);
                texture = RenderUiTexture.instance.RenderToTexture(sampleRectTransform);
                cardSample.gameObject.SetActive(false);
                cardSample.Clear();
                // Cached only after a successful render, so later requests for the same card skip
                // drawing.
                wildCardsTextures.Add(card, texture);
            }
            return texture;
        }

        public Texture2D GetWildCardIcon(int cardHashCode)
        {
            return GetWildCardIcon(new UserWildCard(cardHashCode));
        }

        public Texture2D GetWildCardIcon(string cardHashCode)
        {
            return GetWildCardIcon(new UserWildCard(cardHashCode));
        }

        public Texture2D GetUsedCardIcon()
        {
            return GetWildCardIcon(usedWildCard);
        }

        /// <summary>
        /// Icons are drawn again on every call and not cached, so each call returns a new texture.
        /// </summary>
        public Texture2D GetWildCardIcon(UserWildCard card)
        {
            if (!IsWildCardAllowed(card))
            {
                MyDebug.LogWarning("WildCard you want to render does not exist in config!");
                return null;
            }
            cardIconSample.Initialize(card, true);
            cardIconSample.gameObject.SetActive(true);
            Texture2D texture = RenderUiTexture.instance.RenderToTexture(iconSampleRectTransform);
            cardIconSample.gameObject.SetActive(false);
            cardIconSample.Clear();
            return texture;
        }

        public Texture2D GetSmallWildCard(int cardHashCode, bool allowText = false)
        {
            return GetSmallWildCard(new UserWildCard(cardHashCode), allowText);
        }

        public Texture2D GetSmallWildCard(string cardHashCode, bool allowText = false)
        {
            return GetSmallWildCard(new UserWildCard(cardHashCode), allowText);
        }

        public Texture2D GetUsedSmallCard(bool allowText = false)
        {
            return GetSmallWildCard(usedWildCard, allowText);
        }

        /// <summary>
        /// Small cards are drawn again on every call as well; allowText is passed to the sample,
        /// while the full-size card always passes true.
        /// </summary>
        public Texture2D GetSmallWildCard(UserWildCard card, bool allowText = false)
        {
            if (!IsWildCardAllowed(card))
            {
                MyDebug.LogWarning("WildCard you want to render does not exist in config!");
                return null;
            }
            smallCardSample.Initialize(card, allowText);
            smallCardSample.gameObject.SetActive(true);
            Texture2D texture = RenderUiTexture.instance.RenderToTexture(smallSampleRectTransform);
            smallCardSample.gameObject.SetActive(false);
            smallCardSample.Clear();
            return texture;
        }

        public string GetUsedCardName()
        {
            return GetCardName(usedWildCard);
        }

        public string GetCardName(UserWildCard card)
        {
            // Reads the config by type without the allow check used by the render methods, so the
            // card must not be null and its type must exist in the config.
            return WildCardsHandler.wildCardsConfig.typeWildCard[(int) card.type].name;
        }
        #endregion

        #region Bots
        public static string RandomBotCard()
        {
            // Uses the current betting level id, parsed as an integer, as the level argument.
            return RandomBotCard(Int32.Parse(ZENVINIA.Betting.currentLevel.levelId));
        }

        public static string RandomBotCard(int level)
        {
            return null;
        }
        #endregion
        #region Debug
        /// <summary>
        /// Tries every type, mode and rarity with 10 uses; AddWildCard keeps only allowed
        /// combinations, and each card it adds fires the update event and so a Save.
        /// </summary>
        public void AddAllWildCards()
        {
            foreach (eCardType cardType in Enum.GetValues(typeof(eCardType)))
            {
                foreach (eCardMode cardMode in Enum.GetValues(typeof(eCardMode)))
                {
                    foreach (eRarity cardRarity in Enum.GetValues(typeof(eRarity)))
                    {
                        instance.AddWildCard(new UserWildCard(cardType, cardMode, cardRarity, 10));
                    }
                }
            }
        }

        /// <summary>
        /// Removes the same combinations built with 10 uses; it fires no update event, so nothing
        /// is saved until a later update or OnDestroy.
        /// </summary>
        public void RemoveAllWildCards()
        {
            foreach (eCardType cardType in Enum.GetValues(typeof(eCardType)))
            {
                foreach (eCardMode cardMode in Enum.GetValues(typeof(eCardMode)))
                {
                    foreach (eRarity cardRarity in Enum.GetValues(typeof(eRarity)))
                    {
                        userWildCards.RemoveCard(new UserWildCard(cardType, cardMode, cardRarity, 10));
                    }
                }
            }
        }
        #endregion
        #endregion
    }
}
