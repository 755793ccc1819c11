/*
 * Covers the main menu shop. Each test first opens the menu and runs 0.04 s so the shop tiles
 * exist. Tiles are looked up by shopId and their price text is read by field name. Purchases
 * change UserInfo.PlayerData directly, and the ball test follows a bought skin into a
 * single-player level and back.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests : GameTest
{
	public ShopTests()
	{
		Application.LoadLevel(SceneInfo.MainMenuSceneIndex);
		Scenes.Run(0.04f);
	}

	static ShopElement Tile(string shopId)
	{
		return Host.FindAll<ShopElement>().First(e => e.shopId == shopId);
	}

	static string Price(string shopId)
	{
		return Scenes.TextOf(Tile(shopId), "priceText");
	}

	[Fact]
	public void CoinsShowTheStorePricesAndAreGivenOnlyWhenPaid()
	{
		Host.Find<ShopPanel>().ShowShopCategory(ShopElement.ElementType.buyCoins);
		Assert.Equal("Price: $0.99", Price("golf.gm.coins100"));
		// Token tiles are hidden while the coins category is shown.
		Assert.False(Tile("golf.gm.tokens5").gameObject.activeSelf);
		Tile("golf.gm.coins100").ButtonPressed();
		// With the store answering unpaid, coins stay at 500. Once a payment is answered, the
		// 100-coin pack brings them to 600.
		Assert.Equal(500, UserInfo.PlayerData.coins);

		Unibiller.AnswerPaidForTests = true;
		Tile("golf.gm.coins100").ButtonPressed();
		Assert.Equal(600, UserInfo.PlayerData.coins);
	}

	[Fact]
	public void ConvertingCoinsGivesTokensAndUnlimitedTokensShowTheirText()
	{
		ShopPanel panel = Host.Find<ShopPanel>();
		panel.ShowShopCategory(ShopElement.ElementType.convertCoins);
		Assert.Equal("Price: 100<sprite=0>", Price("golf.gm.convert5"));
		Tile("golf.gm.convert5").ButtonPressed();
		// Converting costs 100 coins and gives 5 tokens: 500 becomes 400 coins, and 2 becomes 7
		// tokens. At 400 coins the unlimited tile is disabled.
		Assert.Equal(400, UserInfo.PlayerData.coins);
		Assert.Equal(7, UserInfo.PlayerData.boosterTokens);
		Assert.False(Host.Get<CanvasGroup>(Tile("golf.gm.convertUnlimited"), "canvasGroup").interactable);

		UserInfo.PlayerData.coins = 2000;
		Tile("golf.gm.convertUnlimited").ButtonPressed();
		// An unlimited purchase stores -1 tokens. The tokens category then shows the unlimited
		// text and disables buying more tokens.
		Assert.Equal(-1, UserInfo.PlayerData.boosterTokens);
		panel.ShowShopCategory(ShopElement.ElementType.buyTokens);
		Assert.True(Host.Get<GameObject>(panel, "unlimitedTokensTextObject").activeSelf);
		Assert.False(Interactable(Tile("golf.gm.tokens5")));
	}

	[Fact]
	public void ABoughtBallIsOwnedThenUsedInTheNextMatchAndPressedAgainPutAway()
	{
		Host.Find<ShopPanel>().ShowShopCategory(ShopElement.ElementType.buyAccessories);
		Tile("golf.gm.ball1").ButtonPressed();
		// The ball costs 200 coins (500 down to 300), and the 300 left is not enough for ball3.
		Assert.Equal(300, UserInfo.PlayerData.coins);
		Assert.Equal("Owned", Price("golf.gm.ball1"));
		Assert.False(Interactable(Tile("golf.gm.ball3")));
		// Pressing an owned ball equips it, and pressing it again after the level unequips it,
		// returning the skin to 0.
		Tile("golf.gm.ball1").ButtonPressed();
		Assert.Equal("Used", Price("golf.gm.ball1"));

		StartLevel();
		Assert.Equal("Ball ball1", BallsManager.MyBall.name);

		Application.LoadLevel(SceneInfo.MainMenuSceneIndex);
		Host.Find<ShopPanel>().ShowShopCategory(ShopElement.ElementType.buyAccessories);
		Tile("golf.gm.ball1").ButtonPressed();
		Assert.Equal(0, UserInfo.CurrentBallSkin);
		Assert.Equal("Owned", Price("golf.gm.ball1"));
	}
}
