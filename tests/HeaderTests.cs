/*
 * Checks what the main-menu header shows once the profile has loaded, online and offline. The
 * online test sets XP, the video cooldown and the offline-disabled button list before
 * Account.Login, because login is what fills the header. It then goes through offer badges, the
 * rewarded video, panel fades, the no-ads purchase dialog and shop routing. The offline test seeds
 * the plist and makes the server call fail so that the header reads storage.
 */
using PlayFab;
using UnityEngine;
using Xunit;

public class HeaderTests : Fixture
{
	[Fact]
	public void OnlineHeaderShowsAccountOffersRewardsAndRoutes()
	{
		MenuManagerMainScene menuManager = LoadMenu();
		MenuHeader header = menuManager.menuMain.menuHeader;
		string id = Account.userProfile.userPlayerAccountID;
		PlayFabServer.SetStatistic(id, "XP", 175);
		// A one-hour cooldown keeps the free-video offer from becoming available again during the
		// test.
		header.itemFreeCoinsVideo.cooldownSeconds = 3600;
		// The friends button is listed as offline-only-disabled, so online it must stay
		// interactable.
		header.buttonsHeaderDisabledOfflineMode = new[] { header.buttonFriends };
		Account.Login();
		Assert.Equal(Account.userProfile.userDisplayName, header.labelUserName.text);
		Assert.Equal("500", header.labelCoins.text);
		Assert.Equal("10", header.labelCash.text);
		// With 175 XP the expected fill width is 48.
		Assert.Equal(48f, header.xpBarFill.sizeDelta.x);
		Assert.Equal(1f, header.canvasHeaderPanelTop.alpha);
		Assert.True(header.buttonFriends.interactable);
		// The shop button stays off until the tutorial reward is granted at the end of the test.
		Assert.False(header.buttonShop.interactable);
		// Badge panels update on a timer, so a second passes before they are checked.
		UnityHost.Step(1f);
		Assert.True(header.panelCoinOfferAvailable.gameObject.activeSelf && header.panelSpinAvailable.gameObject.activeSelf);
		Assert.True(header.panelMessageAvailable.gameObject.activeSelf && header.panelShopItemAvailable.gameObject.activeSelf);

		// The CA balance is set to 4 before the video, and after the next timer tick the test
		// expects the coin-offer and shop-item badges to be hidden.
		PlayFabServer.SetCurrency(id, "CA", 4);
		header.OnWatchVideo();
		// Watching the video adds 50 to the 500 coins.
		Assert.Equal("550", header.labelCoins.text);
		UnityHost.Step(1f);
		Assert.False(header.panelCoinOfferAvailable.gameObject.activeSelf || header.panelShopItemAvailable.gameObject.activeSelf);

		header.FadeOutPanel();
		UnityHost.Steps(10);
		Assert.InRange(header.canvasHeaderPanel.alpha, 0.1f, 0.9f);
		header.FadeInPanel();
		// FadeInPanel starts from fully transparent at once and only rises over the following
		// frames.
		Assert.Equal(0f, header.canvasHeaderPanel.alpha);
		UnityHost.Steps(10);
		Assert.InRange(header.canvasHeaderPanel.alpha, 0.1f, 0.9f);

		header.OnNoAdsClicked();
		Dialog dialog = (Dialog)menuManager.CurrentMenu;
		Assert.Equal("BECOME A PRO", dialog.labelHeader.text);
		Assert.EndsWith(" and remove all Ads permanently", dialog.labelTitle.text);
		dialog.OnRightButtonClicked();
		// The dialog's right button asks the purchase singleton for product index 0.
		Assert.Equal(new[] { 0 }, GameEngineSingleton<GameEngineInAppPurchase>.Instance.requestedProducts);

		header.OnAddCashClicked();
		Assert.Equal("Cash", menuManager.menuItems.shopPanelCurrency.storeID);
		header.OnCoinOfferClicked();
		Assert.Equal("Coins", menuManager.menuItems.shopPanelCurrency.storeID);
		header.OnShopClicked();
		Assert.Equal("Items", menuManager.menuItems.showPanelItems.storeID);
		Assert.Same(menuManager.menuItems, menuManager.CurrentMenu);
		// Routing to the shop leaves the header's offer refresh scheduled.
		Assert.True(header.IsInvoking("UpdateOffers"));
		Account.GrantItem(header.rewardPlayedTutorial);
		Assert.True(header.buttonShop.interactable);
	}

	[Fact]
	public void OfflineHeaderReadsStorageAndDimsTheTopPanel()
	{
		PlayFabServer.failNextCall = true;
		GameEnginePlist plist = GameEngineSingleton<GameEngineStorage>.Instance.plist;
		plist.setString("OfflineUserDisplayName", "RollerAnn");
		plist.setInt("OfflineCurrency_CN", 120);
		plist.setInt("OfflineCurrency_CA", 3);
		MenuHeader header = LoadMenu().menuMain.menuHeader;
		header.buttonsHeaderDisabledOfflineMode = new[] { header.buttonFriends };
		// Offline coin use subtracts from the stored CN value: 120 minus 20 shows 100.
		Account.OfflineCoinUsage("CN", 20);
		Assert.Equal("RollerAnn", header.labelUserName.text);
		Assert.Equal("100", header.labelCoins.text);
		Assert.Equal("3", header.labelCash.text);
		// Offline the top panel is dimmed to 0.3 alpha and the listed buttons are turned off.
		Assert.Equal(0.3f, header.canvasHeaderPanelTop.alpha);
		Assert.False(header.buttonFriends.interactable);
		UnityHost.Step(1f);
		// The spin and message badges stay hidden offline even after the refresh tick.
		Assert.False(header.panelSpinAvailable.gameObject.activeSelf || header.panelMessageAvailable.gameObject.activeSelf);
	}
}
