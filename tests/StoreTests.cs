/*
 * Drives the store and the in-app billing helper through clicks and scripted billing answers, then
 * checks labels, stock, coin balance and stored purchases. The constructor clears the product
 * answer before each test. Tests that need the coin pack set a JSON answer before opening the
 * store, and call AnswerPaid before the buy click it pays for.
 */
using System;
using System.Reflection;
using Android;
using UnityEngine;
using Xunit;

public class StoreTests : GameTest
{
	/// <summary>The coin pack's product identifier, as the store asks for it.</summary>
	private static readonly string CoinPack = (string)typeof(Store).GetField("kAppStoreItemID", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

	public StoreTests()
	{
		// xUnit creates a new instance for each test, so every test starts with no product answer,
		// which the store reports as "App store products not available."
		InAppBillingHelper.AnswerProducts(null);
	}

	private static Store OpenStore()
	{
		Click("StoreButton");
		return Find<Store>();
	}

	private static void AnswerCoinPack(params double[] prices)
	{
		// Adds one coin-pack entry per price, joined by commas, and ends the list with an "other"
		// product at 0.5; AnswerCoinPack(1.99) lists the coin pack at 1.99, then "other".
		string products = "";
		foreach (double price in prices)
			products += (products.Length > 0 ? "," : "") + "{\"ProductIdentifier\":\"" + CoinPack + "\",\"Price\":" + price + "}";
		InAppBillingHelper.AnswerProducts("{\"IsSuccess\":true,\"AvailableProducts\":[" + products + ",{\"ProductIdentifier\":\"other\",\"Price\":0.5}]}");
	}

	[Fact]
	public void BuyingInTheStoreTakesCoinsAndFillsTheStock()
	{
		StartLevel();
		Rat rat = FirstRat();
		Store store = OpenStore();
		Assert.False(HUD.Instance.HUDComponent.activeSelf);
		Assert.True(store.UIGroup.activeSelf);
		// Dismisses the no-products notice shown on opening.
		Click(Message.Button1GameObject.transform);
		StoreItemStatus spring = store.StoreItems[0];
		Click(spring.PlusButton);
		Click(spring.PlusButton);
		// Plus, plus, minus leaves a quantity of 2, and the total of 80 means 40 coins each.
		Click(spring.MinusButton);
		Assert.Equal("2", spring.QuantityLabel.text);
		Assert.Equal("80", spring.TotalCostLabel.text);
		Click(spring.BuyButton);
		Assert.Equal("Purchase Successful!", Message.Message.text);
		Assert.False(store.NextButton.enabled);
		Click(Message.Button1GameObject.transform);
		Assert.Equal("420", store.CurrencyCollected.text);
		// After buying, the quantity resets to 1, the balance is 420 after spending 80, and the
		// stock rises by the 2 bought.
		Assert.Equal("1", spring.QuantityLabel.text);
		Assert.Equal((CommonData.DefaultItemStock + 2).ToString(), spring.InStockLabel.text);

		StoreItemStatus mp3 = store.StoreItems[5];
		// Four plus clicks raise the quantity to 5, which 420 coins cannot pay for, so the stock
		// and the balance stay unchanged.
		for (int i = 0; i < 4; i++)
			Click(mp3.PlusButton);
		Click(mp3.BuyButton);
		Assert.Equal("Win or get more coins...", Message.Message.text);
		Click(Message.Button1GameObject.transform);
		Assert.Equal(CommonData.DefaultItemStock, GameData.CommonData.MP3s);
		Assert.Equal(420, GameData.CommonData.CurrencyBalance);

		Vector3 where = rat.transform.position;
		Click(store.BackToGameButton);
		Assert.False(store.UIGroup.activeSelf);
		Assert.True(HUD.Instance.HUDComponent.activeSelf);
		Assert.Equal((CommonData.DefaultItemStock + 2).ToString(), HUD.Instance.SpringTrapLabel.text);
		Run(0.5f);
		Assert.NotEqual(where, rat.transform.position);
	}

	[Fact]
	public void NextAndBackPageThroughTheStore()
	{
		StartLevel();
		Store store = OpenStore();
		Assert.False(store.PreviousButton.enabled);
		Click(Message.Button1GameObject.transform);
		for (int page = 1; page <= 5; page++)
			Click(store.NextButton);
		// Five Next clicks reach -6000, which is 1200 per page, and disable Next; Previous steps
		// back to -4800.
		Assert.Equal(-6000f, store.ScrollPanel.clipOffset.x);
		Assert.False(store.NextButton.enabled);
		Click(store.PreviousButton);
		Assert.Equal(-4800f, store.ScrollPanel.clipOffset.x);
		Assert.True(store.NextButton.enabled);

		Click(store.BackToGameButton);
		Assert.Equal(0f, store.ScrollPanel.clipOffset.x);
	}

	[Fact]
	public void TheCoinPackIsOfferedOnlyWhenTheAppStoreHasIt()
	{
		StartLevel();
		Store store = OpenStore();
		Assert.Equal("App store products not available.", Message.Message.text);
		Assert.False(store.appStoreBuyButton.collider.enabled);
		Click(Message.Button1GameObject.transform);
		Click(store.BackToGameButton);

		AnswerCoinPack(1.99);
		OpenStore();
		Assert.Equal("Buy", store.appStoreBuyLabel.text);
		Assert.Equal("buy_more", store.appStoreProduct.spriteName);
		Assert.True(store.appStoreBuyButton.collider.enabled);
	}

	[Fact]
	public void AnUnpaidPurchaseOrNoInternetLeavesTheCoinsAlone()
	{
		StartLevel();
		AnswerCoinPack(1.99);
		Store store = OpenStore();
		Click(store.appStoreBuyButton);
		Assert.Equal("Buy", store.appStoreBuyLabel.text);
		Assert.True(store.appStoreBuyButton.collider.enabled);
		// With no AnswerPaid set, the click ends unpaid: no coins are added and the button stays
		// usable.
		Assert.Equal(CommonData.DefaultCurrencyBalance, GameData.CommonData.CurrencyBalance);

		Application.internetReachability = NetworkReachability.NotReachable;
		Click(store.appStoreBuyButton);
		Assert.Equal("Internet connection not found.", Message.Message.text);
		Assert.True(store.appStoreBuyButton.collider.enabled);
		Assert.Equal(CommonData.DefaultCurrencyBalance, GameData.CommonData.CurrencyBalance);
	}

	[Fact]
	public void APaidCoinPackAdds2000CoinsAndIsRecordedOncePerOrder()
	{
		StartLevel();
		AnswerCoinPack(1.99);
		Store store = OpenStore();
		string order = "GPA." + Guid.NewGuid();
		InAppBillingHelper.AnswerPaid(order);
		Click(store.appStoreBuyButton);
		Assert.Equal((CommonData.DefaultCurrencyBalance + 2000).ToString(), store.CurrencyCollected.text);
		Assert.Equal("Buy", store.appStoreBuyLabel.text);
		InAppBillingHelper.AnswerPaid(order);
		Click(store.appStoreBuyButton);

		// Both clicks on the same order credit 2000 coins, but the order is stored as one
		// transaction, with its payment status kept under the lower-cased identifier. The balance
		// that survives Restart is the default plus 4000.
		Assert.Single(Array.FindAll(PersistenceManager.GetAllInAppTransactions(), t => t.OrderIdentifier == order));
		Assert.Contains(PersistenceManager.GetInAppPaymentStatusList(), s => s.ProductIdentifier == CoinPack.ToLower() && !s.PaymentInProgress);
		Restart();
		Assert.Equal(CommonData.DefaultCurrencyBalance + 4000, GameData.CommonData.CurrencyBalance);
	}

	[Fact]
	public void TheProductListKeepsSupportedProductsByPrice()
	{
		StartMenu();
		AnswerCoinPack(4.99, 0.99, 1.99);
		GetAvailableInAppProductsEventArgs answer = null;
		InAppPurchaseHelper helper = Find<InAppPurchaseHelper>();
		helper.AddGetAvailableInAppProductsCompletedEventHandler((sender, args) => answer = args);
		// The handler runs before the call returns. "other" is dropped, and 4.99, 0.99, 1.99 come
		// back as 0.99, 1.99, 4.99.
		helper.GetAvailableInAppProducts();
		Assert.Equal(InAppPurchaseCallStatus.Success, answer.Result);
		Assert.Equal(new[] { 0.99f, 1.99f, 4.99f }, Array.ConvertAll(answer.InAppProducts, p => p.Price));
	}

	[Fact]
	public void RestoringPurchasesAnswersThatNothingIsRestored()
	{
		StartMenu();
		AllPurchasesRestoredEventArgs answer = null;
		InAppPurchaseHelper helper = Find<InAppPurchaseHelper>();
		helper.AddAllPurchasesRestoredEventHandler((sender, args) => answer = args);
		helper.RestoreAllPurchases();
		Assert.True(answer.Success);
		Assert.Empty(answer.RestoredProducts);
	}
}
