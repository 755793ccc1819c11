using System.Collections.Generic;

/// <summary>
/// The shop's catalogue. Coins and tokens are sold by the store, which lists their prices; the
/// converters (tokens) and accessories are paid in coins. A value of -1 is unlimited tokens.
/// </summary>
public static class ShopInfo
{
	public class ShopElement
	{
		public string bundleId;
		public int value;
		public float price;

		public ShopElement(string bundleId, int value, float price)
		{
			this.bundleId = bundleId;
			this.value = value;
			this.price = price;
		}
	}

	public static List<ShopElement> Coins = new List<ShopElement>
	{
		new ShopElement("golf.gm.coins100", 100, 0.99f),
		new ShopElement("golf.gm.coins500", 500, 3.99f),
		new ShopElement("golf.gm.coins1200", 1200, 7.99f),
	};

	public static List<ShopElement> Tokens = new List<ShopElement>
	{
		new ShopElement("golf.gm.tokens5", 5, 0.99f),
		new ShopElement("golf.gm.tokens20", 20, 2.99f),
		new ShopElement("golf.gm.tokensUnlimited", -1, 9.99f),
	};

	public static List<ShopElement> Converters = new List<ShopElement>
	{
		new ShopElement("golf.gm.convert5", 5, 100),
		new ShopElement("golf.gm.convert25", 25, 400),
		new ShopElement("golf.gm.convertUnlimited", -1, 2000),
	};

	public static List<ShopElement> Accessories = new List<ShopElement>
	{
		new ShopElement("golf.gm.ball1", 0, 200),
		new ShopElement("golf.gm.ball2", 0, 300),
		new ShopElement("golf.gm.ball3", 0, 500),
		new ShopElement("golf.gm.laser1", 0, 150),
		new ShopElement("golf.gm.laser2", 0, 250),
		new ShopElement("golf.gm.slowBar", 0, 300),
	};
}
