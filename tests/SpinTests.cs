/*
 * Drives the spin wheel through Account and checks which configuration is spinnable. It covers how
 * a premium purchase and a watched video change that, and when CheckNotifications refreshes the
 * configurations.
 */
using PlayFab;
using Xunit;

public class SpinTests : Fixture
{
	[Fact]
	public void LoginPurchaseAndVideoRefreshSpinsPremiumFirst()
	{
		LoadMenu();
		PlayerAccountSpinConfiguration free = Account.spinConfigurations.Free;
		Assert.True(Account.SpinCanSpin());
		Assert.Same(free, Account.SpinGetSpinnable());
		Assert.Equal(6, free.Pies.Count);
		Assert.Equal("CN", free.Pies[0].Type);
		Assert.Equal(50, free.Pies[0].Value);
		Assert.True(free.VideoSpinAvailable);

		Account.UpdateStores();
		// After buying SpinPremium, Premium is returned as spinnable even though Free can still
		// spin.
		Account.PurchaseItem(Account.GetStore("Items").GetItem("SpinPremium"), null, null);
		Assert.True(Account.spinConfigurations.Premium.Premium);
		Assert.Same(Account.spinConfigurations.Premium, Account.SpinGetSpinnable());

		// The video uses up the free wheel's video spin and leaves an "SF" balance of 2.
		Account.SpinWatchedVideo();
		Assert.False(Account.spinConfigurations.Free.VideoSpinAvailable);
		Assert.Equal(2, Account.GetVirtualCurrencyBalance("SF", null));
	}

	[Fact]
	public void NotificationsRefreshSpinsOnlyWhenNoneCanSpinAndSpinsAreOwned()
	{
		LoadMenu();
		// An empty configuration leaves nothing spinnable. CheckNotifications restores a spin only
		// while "SF" is owned; at 0 it keeps the same configurations instance.
		Account.SpinGotConfiguration("");
		Assert.False(Account.SpinCanSpin());
		Assert.Null(Account.SpinGetSpinnable());
		Assert.True(Account.spinConfigurations.Premium.Premium);
		Account.CheckNotifications();
		Assert.True(Account.SpinCanSpin());

		PlayFabServer.SetCurrency(Account.userProfile.userPlayerAccountID, "SF", 0);
		Account.SpinUpdateConfigurations();
		PlayerAccountSpinConfigurations none = Account.spinConfigurations;
		Assert.False(Account.SpinCanSpin());
		Account.CheckNotifications();
		Assert.Same(none, Account.spinConfigurations);
	}
}
