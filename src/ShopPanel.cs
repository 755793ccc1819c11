/*
 * Drives the shop window's sections and records which one is open in the static OpenedWindow.
 * While enabled, it listens for the biller's ready event. One frame after that event fires, it
 * fills the category and accessory icons from ShopInfo. ShowMainShopWindow toggles the main icon
 * view. ShowShopCategory switches to a category and chooses between a basic icon layout and a
 * scrolling accessory layout.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;

public class ShopPanel : MonoBehaviour {

	public enum ShopWindow{none, main, coins, tokens, convert, accessories};
    public static ShopWindow OpenedWindow;

	[SerializeField] GameObject windowObject;
	[SerializeField] GameObject mainIconsObject;
	[SerializeField] GameObject categoryIconsObject;

	[SerializeField] GameObject basicLayoutObject;
	[SerializeField] GameObject scrollingLayoutObject;

	[SerializeField] ShopElement[] categoryIcons;
    [SerializeField] ShopElement[] accessoryIcons;

	[SerializeField] GameObject unlimitedTokensTextObject;

	void OnEnable(){
		// Paired with the removal in OnDisable, so the ready event reaches the panel only while it
		// is enabled.
		Unibiller.onBillerReady += BillerReady;
	}

	void BillerReady (UnibillState obj)
	{
		StartCoroutine (InitShopElementsInNextFrame ());
	}

	IEnumerator InitShopElementsInNextFrame(){
		// Waits one frame before reading ShopInfo after the biller reports ready.
		yield return null;
		InitShopElements ();
	}

	public void ShowMainShopWindow(bool state){
		if (state) {
			mainIconsObject.SetActive(true);
			windowObject.SetActive(true);
			categoryIconsObject.SetActive(false);
			OpenedWindow = ShopWindow.main;

		} else {
			mainIconsObject.SetActive(false);
			windowObject.SetActive(false);
            OpenedWindow = ShopWindow.none;
		}
	}

	public void ShowShopCategory(ShopElement.ElementType elementsType){

		switch (elementsType) {
		case ShopElement.ElementType.buyCoins:
                OpenedWindow = ShopWindow.coins;
                unlimitedTokensTextObject.SetActive(false);
			break;
		case ShopElement.ElementType.buyTokens:
                OpenedWindow = ShopWindow.tokens;
                // A token count of -1 shows the unlimited-tokens text in the token and conversion
                // views.
                unlimitedTokensTextObject.SetActive(UserInfo.PlayerData.boosterTokens == -1);
			break;
		case ShopElement.ElementType.convertCoins:
                OpenedWindow = ShopWindow.convert;
                unlimitedTokensTextObject.SetActive(UserInfo.PlayerData.boosterTokens == -1);
			break;
		case ShopElement.ElementType.buyAccessories:
                OpenedWindow = ShopWindow.accessories;
                unlimitedTokensTextObject.SetActive(false);
			break;
		// Any other type closes the whole shop and skips the layout switch below.
		default:
			ShowMainShopWindow(false);
			return;
		}

        SelectCategotyIcons(elementsType);

		mainIconsObject.SetActive (false);
        categoryIconsObject.SetActive (true);
		windowObject.SetActive (true);
    }

    private void SelectCategotyIcons(ShopElement.ElementType eType)
    {
        // Accessories use the scrolling layout, and the category icons are left as they were.
        if (eType == ShopElement.ElementType.buyAccessories)
        {
            basicLayoutObject.SetActive(false);
            scrollingLayoutObject.SetActive(true);
            return;
        }
        //else...
        basicLayoutObject.SetActive(true);
        scrollingLayoutObject.SetActive(false);

        for (int i = 0; i < categoryIcons.Length; i++)
        {
            // Within the basic layout, only icons of the chosen type are shown.
            categoryIcons[i].SetActive(categoryIcons[i].elementType == eType);
        }
    }

    void InitShopElements(){
		int coinsCount = 0;
		int tokensCount = 0;
		int convertersCount = 0;

		// Each category icon is initialized with the ShopInfo list for its type; icons of other
		// types are left uninitialized.
		for (int i = 0; i < categoryIcons.Length; i++) {
			switch (categoryIcons[i].elementType) {
			case ShopElement.ElementType.buyCoins:
				categoryIcons[i].Init (ShopInfo.Coins);
				coinsCount++;
				break;
			case ShopElement.ElementType.buyTokens:
				categoryIcons[i].Init (ShopInfo.Tokens);
				tokensCount++;
				break;
			case ShopElement.ElementType.convertCoins:
				categoryIcons[i].Init (ShopInfo.Converters);
				convertersCount++;
				break;
			}
		}

        for (int k = 0; k < accessoryIcons.Length; k++)
        {
            // Accessory icons are matched to ShopInfo entries by shop id against bundle id. The
            // first match's price is used, and icons with no match are left untouched.
            for(int l = 0; l < ShopInfo.Accessories.Count; l++)
            {
                if(accessoryIcons[k].shopId == ShopInfo.Accessories[l].bundleId)
                {
                    accessoryIcons[k].Init(ShopInfo.Accessories[l].price);
                    break;
                }
            }
        }
    }

	void OnDisable(){
		Unibiller.onBillerReady -= BillerReady;
	}
}
