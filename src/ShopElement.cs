/*
 * One shop tile covering coin packs, token packs, coin-to-token conversion and accessories. An
 * Init overload fills its value and price labels from shop data, a fixed price or store item data.
 * When enabled it refreshes whether it can be pressed and whether an accessory is owned or
 * equipped, and again whenever the shop reports a confirmed purchase or an accessory change. A
 * press either records the pending purchase in Shop.LastPurchase and asks the shop to buy, or
 * equips or unequips an owned accessory.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ShopElement : MonoBehaviour
{
    private const string usedAccesoryString = "Used";
    private const string ownedAccessoryString = "Owned";

    public enum AccessotyState
    {
        notBought, owned, used
    }

    public enum ElementType
    {
        none, buyCoins, buyTokens, convertCoins, buyAccessories
    }

    public ElementType elementType;
    public string shopId;

    [SerializeField]
    private int accessoryNumber;

    [SerializeField]
    private Button button;
    [SerializeField]
    private CanvasGroup canvasGroup;

    [SerializeField]
    private TextMeshProUGUI valueText;
    [SerializeField]
    private TextMeshProUGUI priceText;

    [SerializeField]
    private string defaultItemName;

    private int elementValue;
    private float elementPrice;

    private string accessoryName;
    private AccessotyState accessoryState;

    private void OnEnable()
    {
        // Refreshes at once, because events fired while disabled were missed.
        UpdateInterectableState();

        Shop.onPurchaseWasConfirmed += UpdateInterectableState;
        Shop.onAccessoriesWereChanged += UpdateInterectableState;
    }

    /// <summary>
    /// Takes the entry whose bundle id matches this tile's shopId; with no match the tile shows 0
    /// and an empty price.
    /// </summary>
    public void Init(List<ShopInfo.ShopElement> elements)
    {
        foreach (ShopInfo.ShopElement e in elements)
        {
            if (e.bundleId == shopId)
            {
                Init(e.value, e.price);
                return;
            }
        }
        Init(0, 0);
    }
  
    public void Init(int value, float price)
    {
        elementValue = value;
        elementPrice = price;

        string valueString = value.ToString();
        // -1 is the value shown as "Unlimited".
        if (value == -1)
        {
            valueString = "Unlimited";
        }
        string priceString = string.Empty;
        if (elementType == ElementType.convertCoins)
        {
            // The "0" format rounds to a whole number, so 49.6 shows as "50", followed by the
            // inline sprite.
            priceString = string.Format("{0}<sprite=0>", price.ToString("0"));
        }
        else if (elementType == ElementType.buyCoins || elementType == ElementType.buyTokens)
        {
            // Real-money packs take their price from the store item with the same id, not from the
            // price argument.
            PurchasableItem p = Unibiller.GetPurchasableItemById(shopId);
            string currency = p.isoCurrencySymbol;
            // USD gives "$1.99"; other codes are kept with a space, as "EUR 1.99".
            if (currency == "USD")
            {
                currency = "$";
            }
            else
            {
                currency += " ";
            }
            priceString = string.Format("{0}{1}", currency, p.priceInLocalCurrency);
        }

        // Types with no branch above show "Price: " with nothing after it.
        priceText.text = string.Format("Price: {0}", priceString);
        valueText.text = string.Format("<size=+2>{0}</size>", valueString);
    }

    /// <summary>
    /// Used by accessory tiles: the shown name comes from the inspector, and the price is in coins.
    /// </summary>
    public void Init(float price)
    {
        accessoryName = defaultItemName;
        elementPrice = price;

        priceText.text = string.Format("Price: {0}<sprite=0>", price);
        valueText.text = string.Format("<size=+2>{0}</size>", accessoryName);
    }

    private void UpdateInterectableState()
    {
        if (elementType == ElementType.buyTokens)
        {
            // A token count of -1 matches the "Unlimited" value shown by Init, and makes token
            // purchases unavailable.
            SetInteractable(UserInfo.PlayerData.boosterTokens != -1);
        }
        else if (elementType == ElementType.convertCoins)
        {
            // Conversion needs enough coins for the price and also stops once tokens are
            // unlimited.
            SetInteractable((UserInfo.PlayerData.coins >= elementPrice) && (UserInfo.PlayerData.boosterTokens != -1));
        }
        else if (elementType == ElementType.buyAccessories)
        {
            // Ownership is a substring test against the stored accessory string.
            if (UserInfo.AccessoriesString.Contains(shopId))
            {
                if (shopId.Equals("golf.gm.slowBar"))
                {
                    SetInteractable(true);
                    if (UserInfo.CurrentPowerBarIsSlow)
                    {
                        SetAccesoryState(AccessotyState.used);
                    }
                    else
                    {
                        SetAccesoryState(AccessotyState.owned);
                    }
                }
                else if (shopId.Contains("golf.gm.ball"))
                {
                    // The equipped skin is matched by appending its number to the id prefix: with
                    // skin 3, only "golf.gm.ball3" shows as used.
                    if (shopId.Equals("golf.gm.ball" + UserInfo.CurrentBallSkin))
                    {
                        SetAccesoryState(AccessotyState.used);
                    }
                    else
                    {
                        SetAccesoryState(AccessotyState.owned);
                    }
                }
                else
                {
                    // Every owned accessory that is neither the slow bar nor a ball is checked as
                    // a laser pointer.
                    if (shopId.Equals("golf.gm.laser" + UserInfo.CurrentAimPointer))
                    {
                        SetAccesoryState(AccessotyState.used);
                    }
                    else
                    {
                        SetAccesoryState(AccessotyState.owned);
                    }
                }
            }
            else
            {
                // Unowned accessories are enabled only when the player has enough coins for them.
                SetInteractable((UserInfo.PlayerData.coins >= elementPrice));
                SetAccesoryState(AccessotyState.notBought);
            }
        }
    }

    private void SetAccesoryState(AccessotyState state)
    {
        accessoryState = state;
        // notBought leaves the price text from Init in place; the other states replace it with a
        // label.
        if (state == AccessotyState.owned)
        {
            priceText.text = ownedAccessoryString;
        }
        else if (state == AccessotyState.used)
        {
            priceText.text = usedAccesoryString;
        }
    }

    public void ButtonPressed()
    {
        if (elementType == ElementType.buyCoins || elementType == ElementType.buyTokens)
        {
            // The purchase details are stored before the buy call, so the shop's confirmation can
            // tell what was bought.
            Shop.LastPurchase = new Shop.Purchase(elementType, shopId, elementValue, elementPrice, string.Empty, 0);
            Shop.Instance.BuyConsumable(shopId);
        }
        else if (elementType == ElementType.convertCoins)
        {
            Shop.LastPurchase = new Shop.Purchase(elementType, shopId, elementValue, elementPrice, string.Empty, 0);
            Shop.Instance.BuyLocalProduct(shopId);
        }
        else if (elementType == ElementType.buyAccessories)
        {
            // A press on an accessory depends on its state: buy it if not owned, equip it if
            // owned, unequip it if in use.
            switch (accessoryState)
            {
                case AccessotyState.notBought:
                    Shop.LastPurchase = new Shop.Purchase(elementType, shopId, elementValue, elementPrice, accessoryName, accessoryNumber);
                    Shop.Instance.BuyLocalProduct(shopId);
                    break;
                case AccessotyState.owned:
                    if (shopId.Equals("golf.gm.slowBar"))
                    {
                        UserInfo.CurrentPowerBarIsSlow = true;
                    }
                    else if (shopId.Contains("golf.gm.ball"))
                    {
                        UserInfo.CurrentBallSkin = accessoryNumber;
                    }
                    else if (shopId.Contains("golf.gm.laser"))
                    {
                        UserInfo.CurrentAimPointer = accessoryNumber;
                    }
                    // The accessory-change event then refreshes every enabled tile, including this
                    // one.
                    Shop.Instance.UpdateAccessories();
                    break;
                case AccessotyState.used:
                    if (shopId.Equals("golf.gm.slowBar"))
                    {
                        UserInfo.CurrentPowerBarIsSlow = false;
                    }
                    else if (shopId.Contains("golf.gm.ball"))
                    {
                        // Unequipping falls back to skin 0 and pointer 0.
                        UserInfo.CurrentBallSkin = 0;
                    }
                    else if (shopId.Contains("golf.gm.laser"))
                    {
                        UserInfo.CurrentAimPointer = 0;
                    }
                    Shop.Instance.UpdateAccessories();
                    break;
            }
        }
    }

    public void SetActive(bool state)
    {
        gameObject.SetActive(state);
    }

    private void SetInteractable(bool state)
    {
        canvasGroup.interactable = state;
        canvasGroup.alpha = state ? 1 : 0.5f;
        button.interactable = state;
    }

    private void OnDisable()
    {
        // Matches the subscriptions in OnEnable, so disabled tiles stop refreshing.
        Shop.onPurchaseWasConfirmed -= UpdateInterectableState;
        Shop.onAccessoriesWereChanged -= UpdateInterectableState;
    }
}
