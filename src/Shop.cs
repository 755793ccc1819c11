/*
 * LastPurchase must be set before either buy call. BuyConsumable only asks Unibiller to charge for
 * a store id; PurchaseCompleted, reached through the event subscribed in OnEnable, then credits
 * coins or tokens from LastPurchase, not from the event. BuyLocalProduct pays in coins at once.
 * Both paths end by raising onPurchaseWasConfirmed, while onAccessoriesWereChanged listeners hear
 * only when UpdateAccessories is called.
 */
using System;
using UnityEngine;

/// <summary>
/// Buys coins and tokens from the store, and tokens and accessories for coins. LastPurchase says
/// what is being bought.
/// </summary>
public class Shop : MonoBehaviour
{
	/// <summary>
	/// value is the coins or tokens given (-1 for unlimited tokens); price is in store currency or
	/// in coins, depending on elementType.
	/// </summary>
	public class Purchase
	{
		public ShopElement.ElementType elementType;
		public string shopId;
		public int value;
		public float price;
		public string name;
		public int number;

		public Purchase(ShopElement.ElementType elementType, string shopId, int value, float price, string name, int number)
		{
			this.elementType = elementType;
			this.shopId = shopId;
			this.value = value;
			this.price = price;
			this.name = name;
			this.number = number;
		}
	}

	public static Shop Instance;
	public static Action onPurchaseWasConfirmed;
	public static Action onAccessoriesWereChanged;
	public static Purchase LastPurchase;

	void Awake()
	{
		Instance = this;
	}

	void OnEnable()
	{
		// Subscribed only while enabled, so a purchase completing while the shop is disabled
		// credits nothing here.
		Unibiller.onPurchaseCompleteEvent += PurchaseCompleted;
	}

	void Start()
	{
		// Runs after OnEnable, so the completion handler is already attached when the store
		// starts.
		Unibiller.Initialise();
	}

	public void BuyConsumable(string shopId)
	{
		Unibiller.initiatePurchase(shopId);
	}

	/// <summary>
	/// Coins or tokens are given only once the store was paid.
	/// </summary>
	void PurchaseCompleted(PurchaseEvent purchaseEvent)
	{
		// Any type other than buyCoins is credited as tokens.
		if (LastPurchase.elementType == ShopElement.ElementType.buyCoins)
		{
			UserInfo.PlayerData.coins += LastPurchase.value;
		}
		else
		{
			AddTokens(LastPurchase.value);
		}

		PurchaseWasConfirmed();
	}

	public void BuyLocalProduct(string shopId)
	{
		// With too few coins this returns silently, and no confirmation event is raised.
		if (UserInfo.PlayerData.coins < LastPurchase.price)
			return;

		UserInfo.PlayerData.coins -= (int)LastPurchase.price;

		if (LastPurchase.elementType == ShopElement.ElementType.convertCoins)
		{
			AddTokens(LastPurchase.value);
		}
		else
		{
			// The shopId argument is what gets recorded, not LastPurchase.shopId; buying the same
			// accessory twice appends it twice.
			UserInfo.AccessoriesString += shopId + ";";
		}

		PurchaseWasConfirmed();
	}

	/// <summary>
	/// Unlimited tokens (-1) stay unlimited.
	/// </summary>
	void AddTokens(int tokens)
	{
		// For example, 20 tokens plus 5 gives 25, while adding -1 to 25, or 5 to -1, gives -1.
		if (tokens == -1 || UserInfo.PlayerData.boosterTokens == -1)
		{
			UserInfo.PlayerData.boosterTokens = -1;
		}
		else
		{
			UserInfo.PlayerData.boosterTokens += tokens;
		}
	}

	void PurchaseWasConfirmed()
	{
		if (onPurchaseWasConfirmed != null)
		{
			onPurchaseWasConfirmed();
		}
	}

	public void UpdateAccessories()
	{
		if (onAccessoriesWereChanged != null)
		{
			onAccessoriesWereChanged();
		}
	}

	void OnDisable()
	{
		Unibiller.onPurchaseCompleteEvent -= PurchaseCompleted;
	}
}
