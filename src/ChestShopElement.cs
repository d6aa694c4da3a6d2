/*
 * Runs one chest slot in the shop: it shows how many of the chest item the player owns and its
 * price in the chosen currency, and a click either opens an owned chest or starts a purchase.
 * Awake builds the purchase confirmation content once; TryBuy shows it and subscribes PopupResult,
 * which unsubscribes itself and calls Buy when the second button is pressed. When the player
 * cannot afford the chest, the soft-currency shop opens on the matching tab instead. Setup
 * refreshes the displayed count and price after each consume or purchase.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Valtanix.Store;
using Valtanix.UI;
using Valtanix.UI.DefinedWindows;

public class ChestShopElement : MonoBehaviour
{
    [StoreItemSelector]
    public string ItemType = "chest_00";
    public GameObject AvailableContent;
    public Label AvailableAmount;
    public Label Price;
    public int ID;
    [CurrencySelector]
    public string DefaultCurreny = "gold";
    private MessageDialogContent confirmContent;

    void Awake()
    {
		    MessageDialogContent content = new MessageDialogContent();
            content.titleContent = new LabelContent("ConfirmPurchase");

            IStoreItem item = Core.Store.GetStoreItem(ItemType);
            // When there is no store item, the dialog keeps only its title and has no text or
            // buttons.
            if(item != null)
            {
                content.textContent = new LabelContent("BuyConfirm", new List<LabelText>{
                    new LabelText(item.ItemNameLocaleKey),
                    new LabelText(item.GetCurrencyCost(DefaultCurreny).ToString()),
                    new LabelText(Core.Store.GetCurrency(DefaultCurreny).CurrencyNameLocaleKey)
                });
                // Button order matters: PopupResult treats index 1, the second entry here, as
                // confirmation.
                content.buttonsContent = new LabelContent[]{
                    new LabelContent("No"),
                    new LabelContent("Yes"),
                };
            }
            confirmContent = content;
    }

    void Start()
    {
        Setup();
    }

    public void Setup()
    {
        // Reads the count from the store each time; a count of zero or less hides the owned badge.
        if(Core.Store.GetItemCount(ItemType) > 0)
        {
            AvailableContent.SetActive(true);
            AvailableAmount.SetTextDirectly("x" + Core.Store.GetItemCount(ItemType).ToString());
        }
        else
            AvailableContent.SetActive(false);
        Price.SetTextDirectly(Core.Store.GetItemCurrencyCost(ItemType, DefaultCurreny).ToString());
    }

    public void Click()
    {
        Core.Audio.Play("Button");
        if(Core.Store.GetItemCount(ItemType) <= 0)
        {
            TryBuy();
            return;
        }

        if(Core.Store.ConsumeItem(ItemType, 1))
       {

            // The chosen slot ID is written to the window's static field before the window is
            // shown, so it is already in place when the window opens.
            OpenChestWindow.ID = ID;
            Core.UI.ShowWindow("openChest");
            TutorialUIWindow.SetDoneTutorialUIStep(TutorialUIWindow.eSteps.OpenStoreCards, true);
            TutorialUIWindow.SetDoneTutorialUIStep(TutorialUIWindow.eSteps.OpenPack, true);
        }
        else
        {
            Debug.LogError("TODO: not enough items");
        }
        Setup();
    }

    void Buy()
    {
        // The spent amount is reported only for "gems" or "coins"; any other currency is bought
        // without that report. The cost is looked up again after the purchase succeeds.
        if(Core.Store.TryItemPurchaseForCurrency(ItemType, DefaultCurreny, 1))
        {
            if (DefaultCurreny.CompareTo("gems") == 0)
            {
                ElriLio.GamesCurrencyConsume.Consume(ElriLio.eCurrencyType.Diamond, Core.Store.GetItemCurrencyCost(ItemType, DefaultCurreny), ElriLio.eConsumePlace.PurchasePack);
            }else if(DefaultCurreny.CompareTo("coins") == 0)
            {
                ElriLio.GamesCurrencyConsume.Consume(ElriLio.eCurrencyType.Coin, Core.Store.GetItemCurrencyCost(ItemType, DefaultCurreny), ElriLio.eConsumePlace.PurchasePack);
            }
            Setup();
        }
    }

    void PopupResult(int result)
    {
        // Unsubscribes first, so that one dialog answer triggers at most one purchase from this
        // element.
        Core.UI.DefinedWindows.MessageDialog.ButtonPressed -= PopupResult;

        if(result == 1)
            Buy();
    }

    public void TryBuy()
    {
        Core.Audio.Play("Button");
        if(Core.Store.CanPurchaseForCurrency(ItemType, DefaultCurreny, 1))
        {
            Core.UI.DefinedWindows.MessageDialog.ButtonPressed += PopupResult;
            Core.UI.DefinedWindows.MessageDialog.Show(confirmContent);
        }
        else
        {
            switch(DefaultCurreny)
            {
                case "coins":
                    InAppShopWindow.state = InAppShopWindow.eInAppShopState.Coins;
                    break;
                case "gems":
                    InAppShopWindow.state = InAppShopWindow.eInAppShopState.Gems;
                    break;
            }
            Core.UI.ShowWindow("SoftShop");
        }
    }
}
