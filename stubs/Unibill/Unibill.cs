// Stand-in for Unibill, the in-app billing plug-in: a fixed product listing, and purchases that
// are always unpaid, so they complete nothing, unless a test sets AnswerPaidForTests.
using System;
using System.Linq;

public enum UnibillState
{
	SUCCESS
}

public class PurchasableItem
{
	internal PurchasableItem(string id, decimal price)
	{
		Id = id;
		priceInLocalCurrency = price;
	}

	public string Id { get; }
	public string isoCurrencySymbol { get; } = "USD";
	public decimal priceInLocalCurrency { get; }
}

public class PurchaseEvent
{
}

public static class Unibiller
{
	static readonly PurchasableItem[] items =
	{
		new PurchasableItem("golf.gm.coins100", 0.99m),
		new PurchasableItem("golf.gm.coins500", 3.99m),
		new PurchasableItem("golf.gm.coins1200", 7.99m),
		new PurchasableItem("golf.gm.tokens5", 0.99m),
		new PurchasableItem("golf.gm.tokens20", 2.99m),
		new PurchasableItem("golf.gm.tokensUnlimited", 9.99m)
	};

	/// <summary>Only a test sets this; then purchases are answered paid.</summary>
	public static bool AnswerPaidForTests;

	public static event Action<UnibillState> onBillerReady;
	public static event Action<PurchaseEvent> onPurchaseCompleteEvent;

	public static void Initialise()
	{
		onBillerReady?.Invoke(UnibillState.SUCCESS);
	}

	public static PurchasableItem GetPurchasableItemById(string id)
	{
		return items.FirstOrDefault(i => i.Id == id);
	}

	public static void initiatePurchase(string id)
	{
		if (AnswerPaidForTests)
			onPurchaseCompleteEvent?.Invoke(new PurchaseEvent());
	}
}
