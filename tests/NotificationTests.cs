/*
 * Checks the notification popup: title news shown in turn after opening a menu, and the way each
 * action label, price and button leads to rewards, purchases or the shop. Show gives each
 * notification an id taken from its action and pushes the popup with a callback that fills it.
 * Actions use Account's currency and store singletons, so the balances and owned items are
 * asserted after each click.
 */
using System.Collections.Generic;
using PlayFab;
using UnityEngine;
using Xunit;

public class NotificationTests : Fixture
{
	static void Show(MenuManagerMainScene menuManager, GameEnginePlayerAccountNotification notification)
	{
		// Using the action as the news id gives each notification a distinct id without extra
		// setup.
		notification.NewsId = notification.Action;
		menuManager.PushMenu(menuManager.menuNotificationPopup, () => menuManager.menuNotificationPopup.ShowNotification(notification));
	}

	[Fact]
	public void TitleNewsShowOneByOneAndPerformTheirActions()
	{
		MenuManagerMainScene menuManager = LoadMenu();
		MenuNotificationPopup popup = menuManager.menuNotificationPopup;
		popup.layoutContent.padding.top = 10;
		popup.layoutContent.padding.bottom = 20;
		// Awake runs again after the padding change so the popup records the new values as its
		// defaults.
		popup.Awake();
		Assert.Equal(3, Account.notifications.Count);
		Assert.True(Account.HasUnreadMessageCenterNotifications());
		menuManager.ShowMenu(Menu<MenuGameModeFreeRide>(menuManager));

		// Pending news opens one frame after a menu is shown, one notification at a time.
		UnityHost.Step();
		Assert.Equal("WELCOME", popup.labelTopHeader.text);
		Assert.Equal("COLLECT 250", popup.labelAction.text);
		Assert.Equal("Welcome", popup.image.sprite.name);
		Assert.Contains(popup.sounds[0].audioClip, GameEngineSingleton<GameEngineAudio>.Instance.playedClips);
		// A notification with a description keeps the bottom padding of 20; the third one hides
		// its description and the padding drops to 0.
		Assert.Equal(20, popup.layoutContent.padding.bottom);
		popup.OnActionClicked();
		// Collecting 250 on top of the starting 500 gives 750.
		Assert.Equal(750, Account.userProfile.coins);

		UnityHost.Step();
		Assert.Equal("BUY 750", popup.labelAction.text);
		// The list price of 1500 is shown struck through next to the 750 offer.
		Assert.Equal(1500.ToString("N0"), popup.labelActionDesc.text);
		Assert.True(popup.imageActionDescStrikeThrough.gameObject.activeSelf);
		popup.OnActionClicked();
		DialogItemPurchased dialog = (DialogItemPurchased)menuManager.CurrentMenu;
		Assert.Equal("ITEM PURCHASED", dialog.labelHeader.text);
		Assert.Equal("Flame board", dialog.labelTitle.text);
		Assert.True(Account.HasItem("SkateboardFlame"));
		// Buying at 750 spends the whole 750 balance.
		Assert.Equal(0, Account.userProfile.coins);
		dialog.OnLeftButtonClicked();

		UnityHost.Step();
		Assert.Equal("Skate with your friends", popup.labelHeader.text);
		Assert.False(popup.labelDescription.gameObject.activeSelf);
		Assert.Equal(0, popup.layoutContent.padding.bottom);
		popup.OnBackClicked();
		Assert.False(popup.IsOpen);
		Assert.True(menuManager.menuMain.menuHeader.IsInvoking("UpdateOffers"));
		// Closing the third popup with Back does not complete its action but does mark the news
		// read.
		Assert.False(Account.notifications[2].actionCompleted);
		Assert.False(Account.HasUnreadMessageCenterNotifications());
	}

	[Fact]
	public void PricesAndActionsReachTheShop()
	{
		MenuManagerMainScene menuManager = LoadMenu();
		MenuNotificationPopup popup = menuManager.menuNotificationPopup;
		MenuShop shop = menuManager.menuItems;
		GameEngineItemDefinition video = GameEngineSingleton<Items>.Instance.GetItem("FreeCoinsVideo");
		GameEngineSingleton<GameEngineInAppPurchase>.Instance.products.Add(new GameEngineInAppPurchaseProduct { identifier = video.itemID, formattedPrice = "$0.99" });
		GameEngineStoreItem realMoney = new GameEngineStoreItem { itemID = video.itemID, itemDefinition = video, prices = new GameEngineStoreItemPrices(new Dictionary<string, uint> { { "RM", 99 } }) };
		Show(menuManager, new GameEnginePlayerAccountNotification { Action = "StoreCash", ActionLabel = "GET", StoreItem = realMoney, ShowBundleContents = true });
		// An RM price is shown with the store product's formatted price, not a number.
		Assert.Equal("GET $0.99", popup.labelAction.text);
		Assert.Equal("50", popup.labelBundle.text);
		popup.OnActionClicked();
		Assert.Equal("Cash", shop.shopPanelCurrency.storeID);

		GameEnginePlayerAccountNotification reward = new GameEnginePlayerAccountNotification { Action = "StoreItems", ActionLabel = "GET", RewardCurrency = "CA", RewardCurrencyValue = 3, Type = GameEnginePlayerAccountNotification.NotificationType.Reward };
		Show(menuManager, reward);
		Assert.Equal("GET 3", popup.labelAction.text);
		// For a reward notification, Back still completes the action and opens the store named by
		// the action.
		popup.OnBackClicked();
		Assert.Equal("Items", shop.showPanelItems.storeID);
		Assert.True(reward.actionCompleted);

		PlayFabServer.SetCurrency(Account.userProfile.userPlayerAccountID, "CA", 0);
		GameEnginePlayerAccountNotification buy = new GameEnginePlayerAccountNotification { Action = "PurchaseItem", StoreItem = Account.GetStore("Items").GetItem("ChatPackTaunts") };
		Show(menuManager, buy);
		popup.OnActionClicked();
		// With no CA the purchase fails and the notification stays incomplete.
		Assert.False(buy.actionCompleted);
		// When PurchaseOpenStoreId is set, a failed purchase opens that store with a funds
		// message.
		Show(menuManager, new GameEnginePlayerAccountNotification { Action = "PurchaseItem", PurchaseOpenStoreId = "Items", StoreItem = Account.GetStore("Items").GetItem("ChatPackTaunts") });
		popup.OnActionClicked();
		Assert.Equal("Insufficient funds", shop.shopPanelCurrency.labelMessage.text);
	}
}
