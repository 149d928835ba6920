/*
 * Fills a reusable notification popup from one GameEnginePlayerAccountNotification and then
 * carries out the notification's action when the player responds. ShowNotification must run before
 * the popup's buttons are used, because OnBackClicked, OnActionClicked and PerformAction all read
 * the notification field it stores. Each call resets the optional panels and then writes the
 * labels, icons, image and sound in a fixed order, so a later step can overwrite an earlier one.
 * PerformAction picks a branch from the notification's Action string, and nearly every branch
 * closes the popup and records a completion result on the notification.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class MenuNotificationPopup : Menu {

	private MenuManager menuManager;

	public Text labelAction;
	public Text labelTopHeader;
	public Text labelHeader;
	public Text labelDescription;

	public Image imageCoins;
	public Image imageCash;

	public List<MenuTitleNewsImages> images;
	public List<MenuTitleNewsSounds> sounds;

	public Image image;

	public RectTransform panelCollect;
	public GameEnginePlayerAccountNotification notification;

	public RectTransform panelActionDesc;
	public Text labelActionDesc;
	public Image imageActionDescCoins;
	public Image imageActionDescCash;
	public Image imageActionDescStrikeThrough;

	public RectTransform panelBundle;
	public Text labelBundle;
	public Image imageBundleCoins;
	public Image imageBundleCash;

	public DialogItemPurchased prefabDialogItemPurchased;

	public VerticalLayoutGroup layoutContent;
	/// <summary>
	/// Copy of the content padding taken in Awake. ShowNotification sets top and bottom to zero on
	/// the live padding, and this copy is the only way to put the original spacing back.
	/// </summary>
	private RectOffset layoutContentRectOffset;

	override public void Awake() {

		base.Awake();

		menuManager = GameObject.Find("MenuManager").GetComponent<MenuManager>();

		RectOffset padding = layoutContent.padding;
		// A new RectOffset is built so that later changes to layoutContent.padding do not also
		// change the saved values.
		layoutContentRectOffset = new RectOffset(padding.left, padding.right, padding.top, padding.bottom);

	}

	public void ShowNotification(GameEnginePlayerAccountNotification notification_) {

		notification = notification_;
		// The notification is marked read as soon as it is shown, before the player chooses
		// anything.
		notification.MarkRead();

		// The popup is reused between notifications, so optional panels left on by an earlier call
		// are switched off here first.
		panelBundle.gameObject.SetActive(false);
		panelActionDesc.gameObject.SetActive(false);
		imageActionDescStrikeThrough.gameObject.SetActive(false);
		imageActionDescCash.gameObject.SetActive(false);
		imageActionDescCoins.gameObject.SetActive(false);

		labelTopHeader.text = "NOTIFICATION";
		if(!string.IsNullOrEmpty(notification.TopHeader)) {
			labelTopHeader.text = notification.TopHeader;
		}

		labelHeader.text = notification.Title;
		// With no title, the header is hidden and the top padding is dropped, so the body does not
		// start below an empty gap.
		if(string.IsNullOrEmpty(labelHeader.text)) {
			labelHeader.gameObject.SetActive(false);
			layoutContent.padding.top = 0;
		}
		else {
			labelHeader.gameObject.SetActive(true);
			layoutContent.padding.top = layoutContentRectOffset.top;
		}

		labelDescription.text = notification.Message;
		// The same rule applies to the message and the bottom padding.
		if(string.IsNullOrEmpty(labelDescription.text)) {
			labelDescription.gameObject.SetActive(false);
			layoutContent.padding.bottom = 0;
		}
		else {
			labelDescription.gameObject.SetActive(true);
			layoutContent.padding.bottom = layoutContentRectOffset.bottom;
		}

		labelAction.text = notification.ActionLabel;
		image.gameObject.SetActive(false);

		// item to display
		if(notification.ItemDefinition != null) {

			image.sprite = notification.ItemDefinition.itemSprite;
			image.gameObject.SetActive(true);

		}

		imageCoins.gameObject.SetActive(false);
		imageCash.gameObject.SetActive(false);
		// The code pairs "CN" with the coin icon and "CA" with the cash icon. Both checks run, but
		// only one can match. For example, ActionLabel "Collect" with a value of 1500 gives
		// "Collect 1,500" under a culture that groups digits with commas.
		if(!string.IsNullOrEmpty(notification.RewardCurrency) && notification.RewardCurrency == "CN") {
			labelAction.text = notification.ActionLabel + " " + notification.RewardCurrencyValue.ToString("N0");
			imageCoins.gameObject.SetActive(true);
		}
		if(!string.IsNullOrEmpty(notification.RewardCurrency) && notification.RewardCurrency == "CA") {
			labelAction.text = notification.ActionLabel + " " + notification.RewardCurrencyValue.ToString("N0");
			imageCash.gameObject.SetActive(true);
		}

		// store item to display
		if(notification.StoreItem != null) {
			
			// A store item replaces any reward icon and label set above. A coin or cash price is
			// shown only when it is greater than zero.
			imageCoins.gameObject.SetActive(false);
			imageCash.gameObject.SetActive(false);
			if(notification.StoreItem.prices.purchaseCurrencyID == "CN" && notification.StoreItem.prices.purchasePrice > 0) {
				labelAction.text = notification.ActionLabel + " " + notification.StoreItem.prices.purchasePrice.ToString("N0");
				imageCoins.gameObject.SetActive(true);
			}
			else if(notification.StoreItem.prices.purchaseCurrencyID == "CA" && notification.StoreItem.prices.purchasePrice > 0) {
				labelAction.text = notification.ActionLabel + " " + notification.StoreItem.prices.purchasePrice.ToString("N0");
				imageCash.gameObject.SetActive(true);
			}
			else if(notification.StoreItem.prices.purchaseWithRealCurrency && notification.StoreItem.prices.purchasePrice > 0) {
				// For a real-money price, the text comes from the in-app purchase product. If no
				// product is found, the label keeps the text set by the reward step.
				GameEngineInAppPurchaseProduct product = GameEngineSingleton<GameEngineInAppPurchase>.Instance.GetProductByIdentifier(notification.StoreItem.itemDefinition.itemID);
				if(product != null) {
					labelAction.text = notification.ActionLabel + " " + product.formattedPrice;
				}
			}
			else {
				labelAction.text = notification.ActionLabel;
			}

			image.gameObject.SetActive(true);
			// Image priority so far is item definition, then store item, then original store item.
			// Each later source that applies overwrites the sprite.
			image.sprite = notification.StoreItem.itemDefinition.itemSprite;

			// Shows the pre-discount price with a strike-through. The original item's sprite
			// replaces the store item's sprite.
			if(notification.ShowOriginalPrice && notification.StoreItemOriginal != null) {

				panelActionDesc.gameObject.SetActive(true);
				labelActionDesc.gameObject.SetActive(true);

				labelActionDesc.text = notification.StoreItemOriginal.prices.purchasePrice.ToString("N0");

				if(notification.StoreItemOriginal.prices.purchaseCurrencyID == "CN")
					imageActionDescCoins.gameObject.SetActive(true);

				if(notification.StoreItemOriginal.prices.purchaseCurrencyID == "CA")
					imageActionDescCash.gameObject.SetActive(true);

				// For a real-money original, the product's formatted price replaces the numeric
				// text. If the product is missing, the price label is hidden, but the
				// strike-through still shows.
				if(notification.StoreItemOriginal.prices.purchaseWithRealCurrency) {
					GameEngineInAppPurchaseProduct product = GameEngineSingleton<GameEngineInAppPurchase>.Instance.GetProductByIdentifier(notification.StoreItemOriginal.itemDefinition.itemID);
					if(product != null) {
						labelActionDesc.text = product.formattedPrice;
					}
					else {
						labelActionDesc.gameObject.SetActive(false);
					}
				}

				imageActionDescStrikeThrough.gameObject.SetActive(true);

				image.gameObject.SetActive(true);
				image.sprite = notification.StoreItemOriginal.itemDefinition.itemSprite;

			}

			if(notification.ShowBundleContents) {

				imageBundleCoins.gameObject.SetActive(false);
				imageBundleCash.gameObject.SetActive(false);

				// Bundle contents come from the original item when there is one, and from the
				// store item otherwise.
				GameEngineStoreItem item = notification.StoreItemOriginal;
				if(item == null)
					item = notification.StoreItem;

				if(item != null && item.itemDefinition.bundledVirtualCurrencies != null && item.itemDefinition.bundledVirtualCurrencies.Count > 0) {

					panelBundle.gameObject.SetActive(true);

					// "CA" is checked before "CN", so a bundle holding both shows only the "CA"
					// amount.
					if(item.itemDefinition.bundledVirtualCurrencies.ContainsKey("CA")) {
						labelBundle.text = item.itemDefinition.bundledVirtualCurrencies["CA"].ToString("N0");
						imageBundleCash.gameObject.SetActive(true);
					}
					else if(item.itemDefinition.bundledVirtualCurrencies.ContainsKey("CN")) {
						labelBundle.text = item.itemDefinition.bundledVirtualCurrencies["CN"].ToString("N0");
						imageBundleCoins.gameObject.SetActive(true);
					}

				}

			}

		}

		// Image
		if(!string.IsNullOrEmpty(notification.Image)) {
			// Uses the first entry in the inspector list whose name matches. A match overrides
			// every sprite chosen above.
			foreach(MenuTitleNewsImages found in images) {
				if(found.name == notification.Image) {
					image.sprite = found.sprite;
					image.gameObject.SetActive(true);
					break;
				}
			}
		}

		// Texture
		if(notification.texture != null){

			// The sprite covers the whole texture with a centred pivot. This is the last image
			// step, so it wins over any named image.
			try {

				// If the sprite cannot be made, the catch swallows the error and the sprite set by
				// earlier steps stays.
				image.sprite = Sprite.Create(
					notification.texture,
					new Rect(0, 0, notification.texture.width, notification.texture.height),
					new Vector2(0.5f, 0.5f)
				);

			}
			catch(Exception){}

			// Checked after the try so the image is only shown when some sprite is set, whether
			// from this step or an earlier one.
			if(image.sprite != null) {
				image.gameObject.SetActive(true);
			}

		}

		// Sound
		if(!string.IsNullOrEmpty(notification.Sound)) {
			// Plays the first sound in the list whose name matches. If no name matches, nothing
			// plays.
			foreach(MenuTitleNewsSounds found in sounds) {
				if(found.name == notification.Sound) {
					GameEngineSingleton<GameEngineAudio>.Instance.PlayOneShot(found.audioClip, true);
					break;
				}
			}
		}

	}

	override public void OnMenuOpen () {
		
		base.OnMenuOpen();
		
	}

	override public void OnMenuOpened () {
		
		base.OnMenuOpened();

		// In auto-play, the popup dismisses itself after a random 0.5 to 2 seconds. Invoke finds
		// the method by its name, so this string must match OnBackClicked.
		if(GameEngineSingleton<PlayerProfile>.Instance.autoPlay) {
			Invoke("OnBackClicked", UnityEngine.Random.Range(0.5f, 2f));
		}
		
	}

	override public void OnMenuClosed () {

		base.OnMenuClosed();

	}

	public void OnBackClicked() {
			
		// Reward notifications cannot be dismissed without claiming them. Going back runs the same
		// action as the action button, but without the click sound.
		if(notification.Type == GameEnginePlayerAccountNotification.NotificationType.Reward) {
			PerformAction();
		}
		else {
			GameEngineSingleton<GameEngineAudio>.Instance.Click(false);
			// Other notification types are recorded as not completed when dismissed.
			notification.MarkComplete(false);
			menuManager.PopMenu(false);
		}

	}

	public void PerformAction() {

		// This local hides the field. It looks up the MenuManagerMainScene component, which
		// exposes menuItems and the login menu used by the branches below.
		MenuManagerMainScene menuManager = GameObject.Find("MenuManager").GetComponent<MenuManagerMainScene>();

		// Reward Analytics
		if(!string.IsNullOrEmpty(notification.RewardCurrency) && !string.IsNullOrEmpty(notification.AnalyticsName)) {
			// Analytics is sent only when both a reward currency and an analytics name are set,
			// and it is sent before any action runs.
			GameEngineSingleton<GameEngineAnalytics>.Instance.VirtualCurrencyChanged(notification.RewardCurrencyValue, notification.RewardCurrency, null, notification.Type.ToString(), notification.AnalyticsName);
		}

		if(notification.Action == "StoreCoin") {

			// Closes the popup, opens the items menu and then selects its coin tab. The tab can
			// only be chosen after the menu has been shown.
			menuManager.PopMenu(true);
			menuManager.ShowMenu(menuManager.menuItems, null, null, null, null);
			menuManager.menuItems.ShowCurrency("CN", null);

			notification.MarkComplete(true);

		}
		else if(notification.Action == "StoreCash") {

			menuManager.PopMenu(true);
			menuManager.ShowMenu(menuManager.menuItems, null, null, null, null);
			menuManager.menuItems.ShowCurrency("CA", null);

			notification.MarkComplete(true);

		}
		else if(notification.Action == "StoreItems") {

			menuManager.PopMenu(true);
			menuManager.ShowMenu(menuManager.menuItems, null, null, null, null);
			menuManager.menuItems.ShowItems();

			notification.MarkComplete(true);

		}
		else if(notification.Action == "OpenURL") {

			Application.OpenURL(GameEngineSingleton<GameEngine>.Instance.MakeAffiliateLink(notification.ActionParam));
			menuManager.PopMenu(false);

			notification.MarkComplete(true);

		}
		else if(notification.Action == "WatchVideo") {

			// ShowRewardedVideo returns false when no video can be shown. In that case the popup
			// closes straight away with the notification marked not completed. The delegate runs
			// only after the video finishes.
			if(!GameEngineSingleton<GameEngineAds>.Instance.ShowRewardedVideo(delegate() {
				
				menuManager.PopMenu(true);
				notification.MarkComplete(true);

				// store item was free and required a video to continue
				// forced purchase
				if(notification.RewardItem == null && notification.StoreItem != null && notification.StoreItem.prices.purchasePrice == 0) {
					
					ShowSpinner(null, -1);
					GameEngineSingleton<PlayerAccount>.Instance.PurchaseItem(notification.StoreItem, delegate(GameEnginePurchaseItemResult result) {
						HideSpinner();
					}, delegate(GameEnginePlayerAccountErrorPurchase error) {
						HideSpinner();
					});

				}

			})) {

				menuManager.PopMenu(true);
				notification.MarkComplete(false);

			}

		}
		else if(notification.Action == "LoginUser") {

			menuManager.PopMenu(true);
			menuManager.PushMenu(menuManager.menuLoginZendator, null, null, null, null);

			notification.MarkComplete(true);

		}
		else if(notification.Action == "PurchaseItem") {

			// Only these three store ids open the shop. Any other value, including an empty one,
			// falls through to a direct purchase.
			if(!string.IsNullOrEmpty(notification.PurchaseOpenStoreId) && (
				notification.PurchaseOpenStoreId == "Items" ||
				notification.PurchaseOpenStoreId == "Coins" ||
				notification.PurchaseOpenStoreId == "Cash"
			)) {

				menuManager.PopMenu(true);
				// The purchase starts inside the callback passed to ShowMenu, after the items menu
				// is shown and the matching panel is selected.
				menuManager.ShowMenu(menuManager.menuItems, null, delegate() {

					if(notification.PurchaseOpenStoreId == "Items") {
						
						menuManager.menuItems.ShowItems();
						menuManager.menuItems.PurchaseItem(menuManager.menuItems.showPanelItems, notification.StoreItem, notification.StoreItemOriginal);
						
					}
					else if(notification.PurchaseOpenStoreId == "Coins") {

						menuManager.menuItems.ShowCurrency("CN", null);
						menuManager.menuItems.PurchaseItem(menuManager.menuItems.shopPanelCurrency, notification.StoreItem, notification.StoreItemOriginal);
						
					}
					else if(notification.PurchaseOpenStoreId == "Cash") {

						menuManager.menuItems.ShowCurrency("CA", null);
						menuManager.menuItems.PurchaseItem(menuManager.menuItems.shopPanelCurrency, notification.StoreItem, notification.StoreItemOriginal);
						
					}
					
				}, null, null);

				// The notification is marked complete at once, before the purchase started in the
				// callback has any result.
				notification.MarkComplete(true);

			}
			else {

				// A direct purchase marks the notification complete once it succeeds, and not done
				// when it fails.
				ShowSpinner(null, -1);
				GameEngineSingleton<PlayerAccount>.Instance.PurchaseItem(notification.StoreItem, delegate(GameEnginePurchaseItemResult result) {

					HideSpinner();
					menuManager.PopMenu(true);
					notification.MarkComplete(true);

					DialogItemPurchased dialog = Instantiate(prefabDialogItemPurchased.gameObject).GetComponent<DialogItemPurchased>();

					// The dialog shows the original item when there is one, so a discounted offer
					// shows the item it stands for.
					if(notification.StoreItemOriginal != null) {
						dialog.ShowPurchasedItem(notification.StoreItemOriginal);
					}
					else {
						dialog.ShowPurchasedItem(notification.StoreItem);
					}

					menuManager.PushMenu(dialog, null, null, null, null);

				}, delegate(GameEnginePlayerAccountErrorPurchase error) {

					menuManager.PopMenu(true);
					HideSpinner();
					notification.MarkComplete(false);

				});

			}

		}
		else if(notification.Action == "LinkToFacebook") {

			menuManager.PopMenu(true);
			// After the popup closes, the login menu is pushed, and the callback starts the
			// Facebook login flow on it.
			menuManager.PushMenu(menuManager.menuLoginZendator, null, delegate() {
				menuManager.menuLoginZendator.OnLoginFacebook();
			}, null, delegate() {

			});

			notification.MarkComplete(true);

		}
		else {
			// Any Action value not matched above just completes the notification and closes the
			// popup.
			notification.MarkComplete(true);
			menuManager.PopMenu(false);
		}

	}

	public void OnActionClicked() {
		// Plays the click sound, then runs the same action that going back uses for reward
		// notifications.
		GameEngineSingleton<GameEngineAudio>.Instance.Click(false);
		PerformAction();
	}

}
