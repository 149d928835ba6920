using System.Collections.Generic;
using ExitGames.Client.Photon;
using PlayFab;
using UnityEngine;
using Xunit;

public class AccountSessionTests : Fixture
{
	[Fact]
	public void GuestLoginAppliesTitleDataAndAnalytics()
	{
		PlayFabServer.titleData["Network"] = "{\"ReLoginTimeout\":600,\"PhotonCloudRegionCode\":\"eu\",\"PhotonProtocol\":[{\"App\":\"" + GameEngine.buildConfiguration.appName + "\",\"Value\":\"Tcp\"}]}";
		MenuManagerMainScene menuManager = LoadMenu();

		Assert.True(Account.IsUserLoggedIn());
		Assert.Equal(600, Account.loginSessionDurationInSeconds);
		Assert.Equal(CloudRegionCode.eu, GameEngineSingleton<NetworkManager>.Instance.connectRegionCode);
		Assert.Equal(ConnectionProtocol.Tcp, GameEngineSingleton<NetworkManager>.Instance.connectProtocol);
		Assert.Equal("Guest", GameEngineSingleton<GameEngineAnalytics>.Instance.dimensions[1]);
		Assert.Equal("Bronze", GameEngineSingleton<GameEngineAnalytics>.Instance.dimensions[2]);
		Assert.Equal(Account.userProfile.userDisplayName, menuManager.menuMain.menuHeader.labelUserName.text);

		Assert.False(Account.IsReLoginRequired(false));
		UnityHost.Step(601f);
		Assert.True(Account.IsReLoginRequired(false));
	}

	[Fact]
	public void ProtocolFallsBackToUdpWithoutAnEntryForThisApp()
	{
		PlayFabServer.titleData["Network"] = "{\"ReLoginTimeout\":600,\"PhotonCloudRegionCode\":\"eu\",\"PhotonProtocol\":[{\"App\":\"OtherApp\",\"Value\":\"Tcp\"}]}";
		LoadMenu();

		Assert.Equal(ConnectionProtocol.Udp, GameEngineSingleton<NetworkManager>.Instance.connectProtocol);
	}

	[Fact]
	public void OnlyConcurrentEditErrorIsAnInvalidVersion()
	{
		LoadMenu();

		Assert.True(new GameEnginePlayerAccountLoginResult(new PlayFabError { Error = PlayFabErrorCode.ConcurrentEditError }).IsInvalidVersion());
		Assert.False(new GameEnginePlayerAccountLoginResult(new PlayFabError { Error = PlayFabErrorCode.ServiceUnavailable }).IsInvalidVersion());
		Assert.False(new GameEnginePlayerAccountLoginResult().IsInvalidVersion());
	}
}
